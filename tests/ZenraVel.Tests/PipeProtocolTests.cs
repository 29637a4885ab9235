using System.IO.Pipes;
using ZenraVel.Shared;
using Xunit;

namespace ZenraVel.Tests;

public class PipeProtocolTests
{
    [Fact]
    public void RequestAndResponseParseBack()
    {
        PipeProtocol.ParseMessage(PipeProtocol.CreateRequest(PipeCommand.StartKillSwitchCommand, "12"), out var command, out var param);
        Assert.Equal(("StartKillSwitch", "12"), (command, param));

        PipeProtocol.ParseMessage(PipeProtocol.CreateResponse("connected"), out command, out param);
        Assert.Equal(("Response", "connected"), (command, param));
    }

    [Theory]
    [InlineData("Hello")]
    [InlineData("Error: a:b")]
    public void MessageWithoutExactlyOneColonParsesEmpty(string message)
    {
        PipeProtocol.ParseMessage(message, out var command, out var param);
        Assert.Equal((string.Empty, string.Empty), (command, param));
    }

    [Fact]
    public async Task WriteAndReadOverPipeUntilEndOfStream()
    {
        using var server = new AnonymousPipeServerStream(PipeDirection.Out);
        using var client = new AnonymousPipeClientStream(PipeDirection.In, server.ClientSafePipeHandle);
        var writer = new StreamWriter(server);
        var reader = new StreamReader(client);

        await PipeProtocol.WriteMessageAsync(writer, "Status:");
        await PipeProtocol.WriteMessageAsync(writer, "Hello:x");
        Assert.Equal("Status:", await PipeProtocol.ReadMessageAsync(reader));
        Assert.Equal("Hello:x", await PipeProtocol.ReadMessageAsync(reader));

        writer.Dispose();
        Assert.Null(await PipeProtocol.ReadMessageAsync(reader));
        Assert.Null(await PipeProtocol.ReadMessageAsync(null));
    }
}
