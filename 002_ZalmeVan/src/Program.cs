/*
 * Command-line entry point that sends the first argument to one of five commands and turns each
 * outcome into a process exit code. check and download build an HttpUpdateSource and an Updater to
 * read the manifest; download also saves the package. preflight and apply pass a package path to
 * UpdateApplier, after an optional --pre command run through ExecuteCommand. run_command and
 * ExecuteCommand start a child process, join its argument tokens with EscapeArg and echo its
 * output. Logger.Initialize is called before anything is logged.
 */
using ZalmeVan.Services;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace ZalmeVan;

using System.Text.Json;
using ZalmeVan.Logging;
internal class Program
{
    /// <summary>
    /// Exit codes are 0 for help or success, 1 for usage or input errors, and 2 for any exception a
    /// command lets escape. preflight and apply can also return 2 or 3, and run_command passes
    /// through the child process's own code.
    /// </summary>
    private static async Task<int> Main(string[] args)
    {
        Logger.Initialize();
        Logger.Info("Application start");

        // A help flag is recognized only in first position; elsewhere it is passed on to the
        // command.
        if (args.Length == 0 || args[0] is "-h" or "--help")
        {
            PrintHelp();
            Logger.Info("Displayed help");
            return 0;
        }

        try
        {
            var command = args[0];
            Logger.Info($"Command: {command}");

            // Command names match case-sensitively, so "Check" falls to the default branch and
            // returns 1.
            switch (command)
            {
                case "check":
                    return await RunCheck(args);

                case "download":
                    return await RunDownload(args);

                case "preflight":
                    return RunPreflight(args);

                case "apply":
                    return RunApply(args);

                case "run_command":
                    return await RunExternalCommand(args);

                default:
                    Console.WriteLine("Unknown command.");
                    Logger.Warn("Unknown command");
                    PrintHelp();
                    return 1;
            }
        }
        catch (Exception ex)
        {
            // Exceptions that escape a command end here, for example a network failure while
            // fetching the manifest, and give exit code 2.
            Console.Error.WriteLine("Error: " + ex.Message);
            Logger.Error(ex);
            return 2;
        }
        finally
        {
            // Runs on every return path, including after the catch, so each start entry in the log
            // has a matching end entry.
            Logger.Info("Application end");
        }
    }

    static void PrintHelp()
    {
        Console.WriteLine("Generic Updater CLI\n");
        Console.WriteLine("Usage:");
        Console.WriteLine("  zalmevan check <manifestUrl> <appId> <currentVersion> [channel]");
        Console.WriteLine("  zalmevan download <manifestUrl> <appId> <currentVersion> <destDir> [channel]");
        Console.WriteLine("  zalmevan preflight <packagePath> <targetDir> [overwrite=true|false] [--pre <exe> [args...]]");
        Console.WriteLine("  zalmevan apply <packagePath> <targetDir> [overwrite=true|false] [--pre <exe> [args...]]");
        Console.WriteLine("  zalmevan run_command <exe> [args..]");
        Console.WriteLine();
        Console.WriteLine("Examples:");
        Console.WriteLine("  zalmevan preflight update.zip C:\\Apps\\MyApp --pre sc stop MyService");
        Console.WriteLine("  zalmevan apply update.zip C:\\Apps\\MyApp false --pre sc stop MyService");
        Console.WriteLine("  zalmevan run_command sc delete MyService");
        Console.WriteLine("  zalmevan run_command certutil -addstore Root cert.cer");
    }

    /// <summary>
    /// Needs the command, manifest URL, app id and current version; the channel is optional. It
    /// returns 0 both when an update exists and when none does, so the exit code alone does not
    /// tell them apart.
    /// </summary>
    static async Task<int> RunCheck(string[] args)
    {
        if (args.Length < 4)
        {
            Console.WriteLine("Missing arguments.");
            Logger.Warn("RunCheck missing args");
            PrintHelp();
            return 1;
        }

        var manifestUrl = args[1];
        var appId = args[2];
        Version current;
        // Version.TryParse needs at least major.minor: "1.2" parses, but "1" fails and the command
        // returns 1.
        if (!Version.TryParse(args[3], out current))
        {
            Console.WriteLine("Invalid currentVersion.");
            Logger.Warn("Invalid currentVersion");
            return 1;
        }
        // A null channel is logged as stable below, and Updater's constructor turns it into
        // "stable".
        var channel = args.Length > 4 ? args[4] : null;

        var source = new HttpUpdateSource(manifestUrl);
        var updater = new Updater(source, appId, channel);

        Logger.Info($"Checking for updates appId={appId} channel={channel ?? "stable"} current={current}");
        var result = await updater.CheckForUpdateAsync(current);

        if (!result.IsUpdateAvailable)
        {
            // Reason can also describe a failure, such as "Manifest download failed.", and the
            // exit code is still 0.
            var noUpdateMsg = result.Reason ?? "No update.";
            Logger.Info("No update: " + noUpdateMsg);
            Console.WriteLine(noUpdateMsg);
            return 0;
        }

        Console.WriteLine($"Update available: {result.LatestVersion} (Current {result.CurrentVersion}) Mandatory={result.IsMandatory}");
        Logger.Info($"Update available latest={result.LatestVersion} mandatory={result.IsMandatory}");

        // Release is always set when IsUpdateAvailable is true, so the dereference below is
        // reached only with non-blank notes.
        if (!string.IsNullOrWhiteSpace(result.Release?.ReleaseNotes))
        {
            Console.WriteLine("Release Notes:\n" + result.Release.ReleaseNotes);
        }

        return 0;
    }

    /// <summary>
    /// Does the same lookup as RunCheck, then saves the package into destDir. It returns 0 when
    /// there is nothing to download, and 1 when the download throws or returns null.
    /// </summary>
    static async Task<int> RunDownload(string[] args)
    {
        if (args.Length < 5)
        {
            Console.WriteLine("Missing arguments.");
            Logger.Warn("RunDownload missing args");
            PrintHelp();
            return 1;
        }

        var manifestUrl = args[1];
        var appId = args[2];
        Version current;
        if (!Version.TryParse(args[3], out current))
        {
            Console.WriteLine("Invalid currentVersion.");
            Logger.Warn("Invalid currentVersion");
            return 1;
        }
        string destDir = args[4];
        string? channel = args.Length > 5 ? args[5] : null;

        var source = new HttpUpdateSource(manifestUrl);
        var updater = new Updater(source, appId, channel);

        Logger.Info($"Download start appId={appId} channel={channel ?? "stable"} current={current} destDir={destDir}");
        var result = await updater.CheckForUpdateAsync(current);
        // The Release null check also protects the PackageUri access below.
        if (!result.IsUpdateAvailable || result.Release == null)
        {
            Logger.Info("No update to download: " + (result.Reason ?? "No update."));
            Console.WriteLine(result.Reason ?? "No update.");
            return 0;
        }

        Console.WriteLine("Downloading " + result.Release.PackageUri + " ...");
        Logger.Info("Downloading packageUri=" + result.Release.PackageUri);
        string? saved;
        // An invalid package URI or a hash mismatch throws from DownloadUpdateAsync; the user sees
        // only a plain failure, and the details go to the log.
        try
        {
            saved = await updater.DownloadUpdateAsync(result.Release, destDir);
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Download failed");
            Console.WriteLine("Download failed.");
            return 1;
        }
        // A null path means the package request got a non-success HTTP status.
        if (saved == null)
        {
            Logger.Error("Download returned null path");
            Console.WriteLine("Download failed.");
            return 1;
        }
        Console.WriteLine("Saved to " + saved);
        Logger.Info("Saved to " + saved);
        return 0;
    }

    /// <summary>
    /// Reads the package, target, an optional overwrite token and an optional --pre command, runs
    /// the pre-command, then asks UpdateApplier.Preflight whether copying can go ahead. When it
    /// cannot, it prints the issues and returns 2.
    /// </summary>
    static int RunPreflight(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("Missing arguments.");
            Logger.Warn("Preflight missing args");
            PrintHelp();
            return 1;
        }

        var package = args[1];
        var target = args[2];
        bool overwrite = true;
        // Position 3 is the overwrite flag unless it is --pre. Example: "preflight u.zip dir false
        // --pre sc stop Svc" gives overwrite=false, preExe=sc and preArgs=[stop, Svc].
        int idx = 3;
        if (idx < args.Length && args[idx] != "--pre")
        {
            // A token ParseBool does not recognize, such as "yes", still uses up this position and
            // leaves overwrite true.
            overwrite = ParseBool(args[idx], true);
            idx++;
        }

        string? preExe = null;
        string[] preArgs = Array.Empty<string>();
        if (idx < args.Length && args[idx] == "--pre")
        {
            // A trailing --pre with no command after it is reported, but the preflight still runs.
            if (idx + 1 >= args.Length)
            {
                Console.WriteLine("--pre specified but no command provided");
                Logger.Warn("--pre specified but no command provided");
            }
            else
            {
                preExe = args[idx + 1];
                // Every token after the executable goes to the pre-command, so no other option can
                // follow it.
                preArgs = args.Skip(idx + 2).ToArray();
            }
        }

        // If pre command provided, run it first (useful for stopping services before preflight)
        if (!string.IsNullOrWhiteSpace(preExe))
        {
            Logger.Info("Running pre-command before preflight: " + preExe + " " + string.Join(' ', preArgs));
            var exit = ExecuteCommand(preExe!, preArgs);
            // A non-zero exit code is only reported; the preflight runs anyway.
            if (exit != 0)
            {
                Logger.Warn($"Pre-command exited with code {exit}");
                Console.WriteLine($"Pre-command exited with code {exit}");
            }
        }

        var applier = new UpdateApplier();
        Logger.Info($"Preflight package={package} targetDir={target} overwrite={overwrite}");
        var preflight = applier.Preflight(package, target, overwrite);
        if (!preflight.CanProceed)
        {
            Console.WriteLine("Preflight failed:");
            foreach (var i in preflight.Issues) Console.WriteLine(" - " + i);
            return 2;
        }
        Console.WriteLine("Preflight OK");
        return 0;
    }

    /// <summary>
    /// Uses the same argument layout as preflight. It runs the pre-command, repeats the preflight,
    /// and only then calls ApplyUpdate. It returns 2 for preflight issues and 3 for a copy failure.
    /// </summary>
    static int RunApply(string[] args)
    {
        if (args.Length < 3)
        {
            Console.WriteLine("Missing arguments.");
            Logger.Warn("Apply missing args");
            PrintHelp();
            return 1;
        }

        var package = args[1];
        var target = args[2];
        bool overwrite = true;
        int idx = 3;
        if (idx < args.Length && args[idx] != "--pre")
        {
            overwrite = ParseBool(args[idx], true);
            idx++;
        }

        string? preExe = null;
        string[] preArgs = Array.Empty<string>();
        if (idx < args.Length && args[idx] == "--pre")
        {
            if (idx + 1 >= args.Length)
            {
                Console.WriteLine("--pre specified but no command provided");
                Logger.Warn("--pre specified but no command provided");
            }
            else
            {
                preExe = args[idx + 1];
                preArgs = args.Skip(idx + 2).ToArray();
            }
        }

        var applier = new UpdateApplier();
        Logger.Info($"Apply package={package} targetDir={target} overwrite={overwrite}");

        // If pre command provided, run it first (useful for stopping services before preflight)
        if (!string.IsNullOrWhiteSpace(preExe))
        {
            Logger.Info("Running pre-command before preflight: " + preExe + " " + string.Join(' ', preArgs));
            var exit = ExecuteCommand(preExe!, preArgs);
            if (exit != 0)
            {
                Logger.Warn($"Pre-command exited with code {exit}");
                Console.WriteLine($"Pre-command exited with code {exit}");
            }
        }

        // Preflight runs after the pre-command, so files that the pre-command releases are no
        // longer found locked.
        var preflight = applier.Preflight(package, target, overwrite);
        if (!preflight.CanProceed)
        {
            Console.WriteLine("Preflight failed:");
            foreach (var i in preflight.Issues) Console.WriteLine(" - " + i);
            return 2;
        }

        // ApplyUpdate checks the package and write access again; files copied before a failure
        // stay in place.
        var result = applier.ApplyUpdate(package, target, overwrite);
        if (!result.Success)
        {
            Console.WriteLine("Apply failed: " + result.Error);
            return 3;
        }

        Console.WriteLine($"Apply succeeded. {result.CopiedFiles.Count} files copied.");
        return 0;
    }

    // Run an external command passed as a full tokenized argument list after 'run_command'.
    // Example: zalmevan run_command sc delete MyService
    static Task<int> RunExternalCommand(string[] args)
    {
        // Returns an already completed task because the process is waited for synchronously. The
        // result is 1 when the process cannot start; otherwise it is the child's own exit code.
        if (args.Length < 2)
        {
            Console.WriteLine("Missing command to run.");
            Logger.Warn("run_command missing exe");
            PrintHelp();
            return Task.FromResult(1);
        }

        // args[1] == exe, remaining are arguments
        var exe = args[1];
        // Tokens after the executable are joined again with EscapeArg so each one reaches the
        // child as a single argument. For example, [-addstore, Root, my cert.cer] becomes
        // -addstore Root "my cert.cer".
        var argTokens = args.Length > 2 ? args.Skip(2).ToArray() : Array.Empty<string>();
        var argString = argTokens.Length > 0 ? string.Join(' ', argTokens.Select(EscapeArg)) : string.Empty;

        Logger.Info("Executing external command exe=" + exe + " args=" + argString);

        // UseShellExecute must be false for the output to be redirected. No shell is involved, so
        // shell built-ins and pipes in the tokens are not interpreted.
        var psi = new ProcessStartInfo
        {
            FileName = exe,
            Arguments = argString, // already-escaped
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true
        };
        using var proc = new System.Diagnostics.Process { StartInfo = psi };
        try
        {
            // Start throws, for example a Win32Exception when the executable cannot be found; that
            // is reported as exit code 1.
            proc.Start();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Failed to start process");
            Console.Error.WriteLine("Failed to start process: " + ex.Message);
            return Task.FromResult(1);
        }

        Console.WriteLine(("Running: " + exe + " " + argString).Trim());
        // Reading begins only at BeginOutputReadLine, so handlers attached here see every line.
        proc.OutputDataReceived += (_, e) =>
        {
            if (e.Data != null)
            {
                Logger.Info("STDOUT: " + e.Data);
                Console.WriteLine(e.Data);
            }
        };
        proc.ErrorDataReceived += (_, e) =>
        {
            if (e.Data != null)
            {
                Logger.Error("STDERR: " + e.Data);
                Console.Error.WriteLine(e.Data);
            }
        };
        proc.BeginOutputReadLine();
        proc.BeginErrorReadLine();
        // The parameterless WaitForExit also waits for the asynchronous readers to reach end of
        // stream, so all output is printed before the exit-code line.
        proc.WaitForExit();
        Logger.Info("Process exit code=" + proc.ExitCode);
        Console.WriteLine($"Command exited with code {proc.ExitCode}");
        return Task.FromResult(proc.ExitCode);
    }

    /// <summary>
    /// Handles the process the same way as RunExternalCommand, but returns the exit code directly
    /// and prints no final line. For --pre commands, a result of 1 can mean either a start failure
    /// or the child's own code.
    /// </summary>
    static int ExecuteCommand(string exe, string[] argTokens)
    {
        var argString = argTokens.Length > 0 ? string.Join(' ', argTokens.Select(EscapeArg)) : string.Empty;
        Logger.Info("Executing pre/external command exe=" + exe + " args=" + argString);
        var psi = new ProcessStartInfo
        {
            FileName = exe,
            Arguments = argString,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
            CreateNoWindow = true
        };
        using var proc = new System.Diagnostics.Process { StartInfo = psi };
        try
        {
            proc.Start();
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Failed to start process");
            Console.Error.WriteLine("Failed to start process: " + ex.Message);
            return 1;
        }

        Console.WriteLine(("Running: " + exe + " " + argString).Trim());
        proc.OutputDataReceived += (_, e) =>
        {
            if (e.Data != null)
            {
                Logger.Info("STDOUT: " + e.Data);
                Console.WriteLine(e.Data);
            }
        };
        proc.ErrorDataReceived += (_, e) =>
        {
            if (e.Data != null)
            {
                Logger.Error("STDERR: " + e.Data);
                Console.Error.WriteLine(e.Data);
            }
        };
        proc.BeginOutputReadLine();
        proc.BeginErrorReadLine();
        proc.WaitForExit();
        Logger.Info("Process exit code=" + proc.ExitCode);
        return proc.ExitCode;
    }

    /// <summary>
    /// Quotes an argument using the usual Windows command-line convention. An empty string becomes
    /// "" so it is still passed. When a space or quote is present, the value is wrapped in quotes,
    /// backslashes before each quote are doubled and the quote is escaped, and trailing backslashes
    /// are doubled so they do not escape the closing quote. For example, say "hi" becomes "say
    /// \"hi\"" and dir a\ becomes "dir a\\". Anything else passes through unchanged.
    /// </summary>
    static string EscapeArg(string a)
    {
        if (string.IsNullOrEmpty(a)) return "\"\"";
        if (a.Contains(' ') || a.Contains('"'))
            return "\"" + Regex.Replace(Regex.Replace(a, @"(\\*)""", @"$1$1\"""), @"(\\+)$", "$1$1") + "\"";
        return a;
    }

    /// <summary>
    /// Accepts true or false in any letter case, plus 1 and 0; anything else returns defaultValue.
    /// </summary>
    static bool ParseBool(string s, bool defaultValue)
    {
        if (bool.TryParse(s, out var b)) return b;
        if (string.Equals(s, "1")) return true;
        if (string.Equals(s, "0")) return false;
        return defaultValue;
    }
}
