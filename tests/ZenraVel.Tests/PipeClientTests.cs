using System.IO.Pipes;
using ZenraVel.Lib;
using Xunit;

namespace ZenraVel.Tests;

/// <summary>
/// The kill switch pipes have fixed names; this class's pipes live in a private temp folder so that
/// the service host tests, which serve the same names, can run at the same time.
/// </summary>
public class PipeClientTests
{
    static PipeClientTests()
    {
        Environment.SetEnvironmentVariable("TMPDIR", Directory.CreateTempSubdirectory("zv-pipes").FullName);
        KillSwitchManager.logger = NLog.LogManager.GetLogger("tests");
    }

    /// <summary>Accepts clients one after another, answers each of their lines with reply(line), and records the lines.</summary>
    private static (Task task, List<string> received) Serve(string name, int clients, int linesPerClient, Func<string, string> reply)
    {
        var received = new List<string>();
        var task = Task.Run(async () =>
        {
            for (int i = 0; i < clients; i++)
            {
                using var server = new NamedPipeServerStream(name, PipeDirection.InOut, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                await server.WaitForConnectionAsync();
                var reader = new StreamReader(server);
                var writer = new StreamWriter(server) { AutoFlush = true };
                for (int n = 0; n < linesPerClient; n++)
                {
                    var line = await reader.ReadLineAsync();
                    received.Add(line);
                    await writer.WriteLineAsync(reply(line));
                }
            }
        });
        return (task, received);
    }

    [Fact]
    public async Task VPNServiceHostReadsStatusOverThePipe()
    {
        var name = "zv-status-" + Guid.NewGuid().ToString("N");
        var connected = true;
        var (_, received) = Serve(name, 1, 2, _ => connected ? "Response:connected" : "Response:disconnected");

        var pipe = new NorvoLixServicePipe();
        Assert.True(await pipe.ConnectToServiceAsync(name, false));
        Assert.True(await new VPNServiceHost(pipe).IsVPNRunningAsync());
        connected = false;
        Assert.False(await new VPNServiceHost(pipe).IsVPNRunningAsync());
        Assert.Equal("Status:", received[0]);
        pipe.DisconnectFromService();
    }

    [Fact]
    public async Task PipeClientReportsFailuresAsErrorText()
    {
        var pipe = new NorvoLixServicePipe();
        Assert.False(await pipe.ConnectToServiceAsync("zv-nobody-" + Guid.NewGuid().ToString("N"), false));
        Assert.StartsWith("Error", await pipe.SendMessageAsync("Status:"));
        Assert.False(await new VPNServiceHost(pipe).IsVPNRunningAsync());
    }

    [Theory]
    [InlineData("Response:OK", true)]
    [InlineData("OK", false)]
    public async Task StartKillswitchNeedsResponseOK(string answer, bool expected)
    {
        var (task, received) = Serve("ZenraVelPipe_Killswitch", 1, 1, _ => answer);
        Assert.Equal(expected, await KillSwitchManager.StartKillswitch("a.exe", 7));
        await task;
        Assert.Equal("StartKillSwitch:7", received.Single());
    }

    [Fact]
    public async Task ActivateAndDeactivateTalkToTheNetfilterPipe()
    {
        var (task, received) = Serve("zenravel_killswitch_pipe", 3, 1, line => line.StartsWith("deactivate") ? "NOPE" : "OK activated");
        Assert.True(await KillSwitchManager.Activate("a.exe,b.exe"));
        Assert.False(await KillSwitchManager.Deactivate());
        Assert.True(await KillSwitchManager.Activate("c.exe"));
        await task;
        Assert.Equal(new[] { "activate: a.exe,b.exe", "deactivate: none", "activate: c.exe" }, received);
    }
}
