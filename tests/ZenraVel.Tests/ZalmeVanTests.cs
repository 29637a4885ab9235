using System.Diagnostics;
using System.IO.Compression;
using System.Security.Cryptography;
using ZalmeVan.Models;
using ZalmeVan.Services;
using Xunit;

namespace ZenraVel.Tests;

public class ZalmeVanTests : IDisposable
{
    private readonly LocalFileServer _server = new();
    private readonly string _work = Directory.CreateTempSubdirectory("zv-upd").FullName;

    public void Dispose()
    {
        _server.Dispose();
        Directory.Delete(_work, true);
    }

    private static (int code, string output) Run(params string[] args) => RunFrom(AppContext.BaseDirectory, args);

    private static (int code, string output) RunFrom(string folder, params string[] args)
    {
        var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true };
        psi.ArgumentList.Add(Path.Combine(folder, "zalmevan.dll"));
        foreach (var a in args) psi.ArgumentList.Add(a);
        using var p = Process.Start(psi)!;
        var output = p.StandardOutput.ReadToEndAsync();
        var error = p.StandardError.ReadToEndAsync();
        p.WaitForExit();
        return (p.ExitCode, output.Result + error.Result);
    }

    /// <summary>Writes a release list with one stable release of "app" at 2.0.0 whose package is served beside it.</summary>
    private string ServeRelease(string packageHash, string channel = null)
    {
        File.WriteAllText(Path.Combine(_server.Folder, "pkg.bin"), "package-bytes");
        var channelJson = channel == null ? "" : $"\"channel\": \"{channel}\",";
        File.WriteAllText(Path.Combine(_server.Folder, "app.json"),
            $"{{\"apps\": [{{\"appId\": \"app\", {channelJson} \"latestVersion\": \"2.0.0\", \"packageUri\": \"{_server.BaseUrl}pkg.bin\", " +
            $"\"packageHash\": \"{packageHash}\", \"mandatory\": true, \"releaseNotes\": \"Fixes\"}}]}}");
        return _server.BaseUrl + "app.json";
    }

    private static string Sha256Hex(string text) =>
        Convert.ToHexString(SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(text)));

    [Fact]
    public void HelpUnknownAndMissingArguments()
    {
        var help = Run("--help");
        Assert.Equal(0, help.code);
        Assert.Contains("Usage:", help.output);

        var unknown = Run("frobnicate");
        Assert.Equal(1, unknown.code);
        Assert.Contains("Unknown command.", unknown.output);

        Assert.Equal(1, Run("check", "http://127.0.0.1:1/app.json").code);
    }

    [Fact]
    public void StartsWhenTheLogFolderCannotBeCreated()
    {
        var app = Directory.CreateDirectory(Path.Combine(_work, "app")).FullName;
        foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, "zalmevan.*"))
            File.Copy(file, Path.Combine(app, Path.GetFileName(file)));
        File.WriteAllText(Path.Combine(app, "logs"), "a file where the logs folder would go");

        var help = RunFrom(app, "--help");
        Assert.Equal(0, help.code);
        Assert.Contains("Usage:", help.output);
    }

    [Fact]
    public void CheckReportsUpdateWithNotesAndReasons()
    {
        var url = ServeRelease("");
        var update = Run("check", url, "app", "1.0.0");
        Assert.Equal(0, update.code);
        Assert.Contains("Update available: 2.0.0 (Current 1.0.0) Mandatory=True", update.output);
        Assert.Contains("Fixes", update.output);

        Assert.Contains("Already up to date", Run("check", url, "app", "2.0.0").output);
        Assert.Contains("No release for app/channel.", Run("check", url, "other", "1.0.0").output);
        Assert.Contains("Manifest download failed.", Run("check", _server.BaseUrl + "missing.json", "app", "1.0.0").output);
        Assert.Equal(1, Run("check", url, "app", "not-a-version").code);
    }

    [Fact]
    public void DownloadSavesPackageWhenHashMatches()
    {
        var url = ServeRelease(Sha256Hex("package-bytes"));
        var dest = Path.Combine(_work, "dl");
        var result = Run("download", url, "app", "1.0.0", dest);
        Assert.Equal(0, result.code);
        Assert.Equal("package-bytes", File.ReadAllText(Path.Combine(dest, "pkg.bin")));
    }

    [Fact]
    public void DownloadDeletesPackageOnHashMismatch()
    {
        var url = ServeRelease(Sha256Hex("other"));
        var dest = Path.Combine(_work, "dl");
        var result = Run("download", url, "app", "1.0.0", dest);
        Assert.Equal(1, result.code);
        Assert.Contains("Download failed.", result.output);
        Assert.False(File.Exists(Path.Combine(dest, "pkg.bin")));
    }

    private string MakeZip(params string[] names)
    {
        var zip = Path.Combine(_work, "update.zip");
        using var archive = ZipFile.Open(zip, ZipArchiveMode.Create);
        foreach (var name in names)
        {
            using var w = new StreamWriter(archive.CreateEntry(name).Open());
            w.Write("new " + name);
        }
        return zip;
    }

    [Fact]
    public void PreflightAndApplyThroughTheProgram()
    {
        var zip = MakeZip("a.txt", "sub/b.txt");
        var target = Path.Combine(_work, "target");
        var marker = Path.Combine(_work, "pre-ran");

        var pre = Run("preflight", zip, target, "--pre", "touch", marker);
        Assert.Equal(0, pre.code);
        Assert.Contains("Preflight OK", pre.output);
        Assert.True(File.Exists(marker));

        var apply = Run("apply", zip, target);
        Assert.Equal(0, apply.code);
        Assert.Contains("Apply succeeded. 2 files copied.", apply.output);
        Assert.Equal("new sub/b.txt", File.ReadAllText(Path.Combine(target, "sub", "b.txt")));

        var conflict = Run("apply", zip, target, "false");
        Assert.Equal(2, conflict.code);
        Assert.Contains("Target exists and overwrite=false", conflict.output);
    }

    [Fact]
    public void RunCommandEchoesOutputAndReturnsExitCode()
    {
        var result = Run("run_command", "sh", "-c", "echo hello-from-child; exit 3");
        Assert.Equal(3, result.code);
        Assert.Contains("hello-from-child", result.output);

        var path = Run("run_command", "echo", @"C:\Program Files\App\");
        Assert.Contains(@"C:\Program Files\App\", path.output.Split(Environment.NewLine));
    }

    private sealed class FixedSource(UpdateManifest manifest) : IUpdateSource
    {
        public Task<UpdateManifest> GetManifestAsync(CancellationToken ct = default) => Task.FromResult(manifest);
    }

    [Fact]
    public async Task UpdaterMatchesChannelAndComparesVersions()
    {
        var manifest = new UpdateManifest
        {
            Apps =
            {
                new AppRelease { AppId = "App", LatestVersion = "1.10.0" },
                new AppRelease { AppId = "app", Channel = "Beta", LatestVersion = "3.0.0" },
                new AppRelease { AppId = "bad", LatestVersion = "x.y" },
            }
        };
        var stable = await new Updater(new FixedSource(manifest), "app").CheckForUpdateAsync(new Version(1, 9));
        Assert.True(stable.IsUpdateAvailable);
        Assert.Equal(new Version(1, 10, 0), stable.LatestVersion);
        Assert.False(stable.IsMandatory);

        var beta = await new Updater(new FixedSource(manifest), "APP", "beta").CheckForUpdateAsync(new Version(3, 0, 0));
        Assert.False(beta.IsUpdateAvailable);
        Assert.Equal("Already up to date", beta.Reason);

        Assert.Equal("No release for app/channel.", (await new Updater(new FixedSource(manifest), "app", "nightly").CheckForUpdateAsync(new Version(1, 0))).Reason);
        Assert.Equal("LatestVersion invalid.", (await new Updater(new FixedSource(manifest), "bad").CheckForUpdateAsync(new Version(1, 0))).Reason);
    }

    [Fact]
    public async Task DownloadAcceptsBase64Hash()
    {
        var url = ServeRelease("");
        var release = new AppRelease { PackageUri = _server.BaseUrl + "pkg.bin",
            PackageHash = Convert.ToBase64String(SHA256.HashData("package-bytes"u8.ToArray())) };
        var saved = await new Updater(new HttpUpdateSource(url), "app").DownloadUpdateAsync(release, _work);
        Assert.Equal(Path.Combine(_work, "pkg.bin"), saved);
    }

    [Fact]
    public void PreflightIssues()
    {
        var applier = new UpdateApplier();
        var target = Path.Combine(_work, "t");
        Directory.CreateDirectory(target);

        var missing = applier.Preflight(Path.Combine(_work, "none.zip"), target);
        Assert.Equal(new[] { "Package file does not exist." }, missing.Issues);

        var single = Path.Combine(_work, "tool.exe");
        File.WriteAllText(single, "v2");
        File.WriteAllText(Path.Combine(target, "tool.exe"), "v1");
        var conflict = applier.Preflight(single, target, overwrite: false);
        Assert.False(conflict.CanProceed);
        Assert.StartsWith("Target exists and overwrite=false", conflict.Issues.Single());

        using (new FileStream(Path.Combine(target, "tool.exe"), FileMode.Open, FileAccess.ReadWrite, FileShare.None))
        {
            var locked = applier.Preflight(single, target, overwrite: true);
            Assert.False(locked.CanProceed);
            Assert.StartsWith("Target file in use or locked", locked.Issues.Single());
        }
    }

    [Fact]
    public void ApplyWithoutOverwriteSkipsExistingFiles()
    {
        var zip = MakeZip("keep.txt", "add.txt");
        var target = Path.Combine(_work, "t");
        Directory.CreateDirectory(target);
        File.WriteAllText(Path.Combine(target, "keep.txt"), "old");

        var result = new UpdateApplier().ApplyUpdate(zip, target, overwrite: false);
        Assert.True(result.Success);
        Assert.Single(result.CopiedFiles);
        Assert.Equal("old", File.ReadAllText(Path.Combine(target, "keep.txt")));
        Assert.Equal("new add.txt", File.ReadAllText(Path.Combine(target, "add.txt")));
    }
}
