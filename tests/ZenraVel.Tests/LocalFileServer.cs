using System.Net;
using System.Net.Sockets;

namespace ZenraVel.Tests;

/// <summary>Serves the files of a temp folder over HTTP on 127.0.0.1; a missing file answers 404.</summary>
public sealed class LocalFileServer : IDisposable
{
    private readonly HttpListener _listener = new();
    public string Folder { get; } = Directory.CreateTempSubdirectory("zv-http").FullName;
    public string BaseUrl { get; }

    public LocalFileServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = $"http://127.0.0.1:{port}/";
        _listener.Prefixes.Add(BaseUrl);
        _listener.Start();
        _ = Task.Run(ServeAsync);
    }

    private async Task ServeAsync()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            var path = Path.Combine(Folder, ctx.Request.Url!.AbsolutePath.TrimStart('/'));
            if (File.Exists(path))
            {
                var bytes = await File.ReadAllBytesAsync(path);
                await ctx.Response.OutputStream.WriteAsync(bytes);
            }
            else
            {
                ctx.Response.StatusCode = 404;
            }
            ctx.Response.Close();
        }
    }

    public void Dispose()
    {
        _listener.Close();
        Directory.Delete(Folder, true);
    }
}
