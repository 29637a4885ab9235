/*
 * Checks and copies an update package into a target directory. A package ending in .zip is
 * extracted entry by entry; any other file is copied under its own name. Preflight only inspects
 * and collects every blocking issue. ApplyUpdate checks the package and write access again, stops
 * at the first failing file and records the error in UpdateApplyResult instead of throwing. Both
 * rely on CanWriteToTarget and IsFileLocked, and both create the target directory as a side effect
 * of the write test.
 */
using System.IO.Compression;
using ZalmeVan.Logging;

namespace ZalmeVan.Services;

/// <summary>
/// Success is true only when no Error was recorded. CopiedFiles lists destination paths in copy
/// order, including files copied before a failure.
/// </summary>
public sealed class UpdateApplyResult
{
    public bool Success { get; set; }
    public string? Error { get; set; }
    public List<string> CopiedFiles { get; set; } = new();
}

/// <summary>
/// CanProceed starts true and is cleared by any issue; Issues can hold several entries.
/// </summary>
public sealed class UpdatePreflightResult
{
    public bool CanProceed { get; set; }
    public List<string> Issues { get; set; } = new();
}

public sealed class UpdateApplier
{
    // Try to create a temp file in target directory to validate write permission
    public bool CanWriteToTarget(string targetDirectory, out string? reason)
    {
        // reason stays null on success. Because the directory is created first, a missing target
        // counts as writable when it can be created, and it is left in place.
        reason = null;
        try
        {
            Directory.CreateDirectory(targetDirectory);
            // A GUID in N format (32 hex digits) makes the probe name unique, so no existing file
            // is overwritten or deleted.
            var test = Path.Combine(targetDirectory, ".__perm_test__" + Guid.NewGuid().ToString("N"));
            File.WriteAllText(test, "test");
            File.Delete(test);
            return true;
        }
        catch (UnauthorizedAccessException ex)
        {
            // UnauthorizedAccessException is reported as access denied; any other failure, such as
            // an invalid path, gets a generic prefix.
            reason = "Access denied: " + ex.Message;
            return false;
        }
        catch (Exception ex)
        {
            reason = "Write check failed: " + ex.Message;
            return false;
        }
    }

    /// <summary>
    /// Returns at once when the package is missing. Otherwise it keeps going past a permission
    /// issue so that all conflicts are listed together.
    /// </summary>
    public UpdatePreflightResult Preflight(string packagePath, string targetDirectory, bool overwrite = true)
    {
        var res = new UpdatePreflightResult { CanProceed = true };
        if (!File.Exists(packagePath))
        {
            res.CanProceed = false; res.Issues.Add("Package file does not exist."); return res;
        }

        // Validate we can write to target
        if (!CanWriteToTarget(targetDirectory, out var permReason))
        {
            res.CanProceed = false; res.Issues.Add(permReason ?? "Cannot write to target directory.");
        }

        try
        {
            if (Path.GetExtension(packagePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                using var archive = ZipFile.OpenRead(packagePath);
                foreach (var entry in archive.Entries)
                {
                    // Directory entries have an empty Name and a FullName ending in a slash; they
                    // cannot conflict with a file.
                    if (string.IsNullOrEmpty(entry.Name) && entry.FullName.EndsWith("/")) continue;

                    var dest = Path.Combine(targetDirectory, entry.FullName);
                    var parent = Path.GetDirectoryName(dest)!;
                    // When the destination folder does not exist yet, no file can be there, so the
                    // entry is treated as creatable.
                    if (!string.IsNullOrEmpty(parent) && !Directory.Exists(parent)) continue; // creatable

                    // An existing file blocks only when overwrite is false or when it cannot be
                    // opened exclusively. For example, with overwrite=true an unlocked existing
                    // file raises no issue.
                    if (File.Exists(dest))
                    {
                        if (!overwrite)
                        {
                            res.CanProceed = false;
                            res.Issues.Add("Target exists and overwrite=false: " + dest);
                        }
                        else if (IsFileLocked(dest))
                        {
                            res.CanProceed = false;
                            res.Issues.Add("Target file in use or locked: " + dest);
                        }
                    }
                }
            }
            else
            {
                // A non-zip package is checked as one file with the package's own name inside the
                // target directory.
                var dest = Path.Combine(targetDirectory, Path.GetFileName(packagePath));
                if (File.Exists(dest))
                {
                    if (!overwrite)
                    {
                        res.CanProceed = false;
                        res.Issues.Add("Target exists and overwrite=false: " + dest);
                    }
                    else if (IsFileLocked(dest))
                    {
                        res.CanProceed = false;
                        res.Issues.Add("Target file in use or locked: " + dest);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // A corrupt or unreadable zip, or an invalid entry path, becomes one issue instead of
            // an exception.
            res.CanProceed = false;
            res.Issues.Add("Preflight failed: " + ex.Message);
        }

        if (!res.CanProceed)
        {
            foreach (var issue in res.Issues)
                Logger.Warn("Preflight issue: " + issue);
        }
        else
        {
            Logger.Info("Preflight OK: no blocking issues detected");
        }

        return res;
    }

    // Apply package (zip or single file)
    public UpdateApplyResult ApplyUpdate(string packagePath, string targetDirectory, bool overwrite = true)
    {
        Logger.Info($"ApplyUpdate start packagePath={packagePath} targetDirectory={targetDirectory} overwrite={overwrite}");
        var result = new UpdateApplyResult();

        // Repeats Preflight's existence and write checks, so a direct call without Preflight still
        // fails early, with Success false.
        if (!File.Exists(packagePath))
        {
            result.Error = "Package file does not exist.";
            Logger.Error(result.Error);
            return result;
        }

        // Permission check
        if (!CanWriteToTarget(targetDirectory, out var permReason))
        {
            result.Error = permReason ?? "Cannot write to target directory.";
            Logger.Error(result.Error);
            return result;
        }

        try
        {
            if (Path.GetExtension(packagePath).Equals(".zip", StringComparison.OrdinalIgnoreCase))
            {
                ApplyZip(packagePath, targetDirectory, overwrite, result);
            }
            else
            {
                var dest = Path.Combine(targetDirectory, Path.GetFileName(packagePath));
                CopyFile(packagePath, dest, overwrite, result);
            }

            // The helpers report failures through result.Error instead of throwing, so Success is
            // derived from it.
            result.Success = result.Error == null;
            if (result.Success)
            {
                Logger.Info($"ApplyUpdate success copied={result.CopiedFiles.Count}");
            }
            else
            {
                Logger.Error("ApplyUpdate failed: " + result.Error);
            }
        }
        catch (Exception ex)
        {
            // Failures outside the helpers' own handling end here, such as ZipFile.OpenRead
            // failing or a folder that cannot be created; Success stays false.
            result.Error = ex.Message;
            Logger.Error(ex, "ApplyUpdate exception");
        }

        return result;
    }

    /// <summary>
    /// Extracts entries in archive order and stops at the first failure, leaving earlier files in
    /// place and listed in CopiedFiles.
    /// </summary>
    private static void ApplyZip(string zipPath, string targetDirectory, bool overwrite, UpdateApplyResult result)
    {
        using var archive = ZipFile.OpenRead(zipPath);
        foreach (var entry in archive.Entries)
        {
            var dest = Path.Combine(targetDirectory, entry.FullName);
            // Checked before any write, so an entry such as ../x cannot place a file outside
            // targetDirectory; such an entry ends the whole extraction.
            if (!IsInsideDirectory(targetDirectory, dest))
            {
                result.Error = "Package entry outside target directory: " + entry.FullName;
                Logger.Error(result.Error);
                return;
            }

            if (string.IsNullOrEmpty(entry.Name) && entry.FullName.EndsWith("/"))
            {
                Directory.CreateDirectory(dest);
                continue;
            }

            // Created outside the try, so a failure here reaches ApplyUpdate's catch with the raw
            // exception message.
            Directory.CreateDirectory(Path.GetDirectoryName(dest)!);
            try
            {
                // Skip if exists and not overwrite
                if (!overwrite && File.Exists(dest))
                {
                    Logger.Info("Skip existing file (overwrite=false) " + dest);
                    continue;
                }

                // If locked, deletion/copy will fail with UnauthorizedAccessException
                if (File.Exists(dest) && IsFileLocked(dest))
                {
                    throw new IOException("Target file is locked: " + dest);
                }

                // Whenever dest exists at this point, overwrite is true, because the false case
                // was skipped above.
                entry.ExtractToFile(dest, overwrite);
                result.CopiedFiles.Add(dest);
                Logger.Info("Copied: " + dest);
            }
            catch (UnauthorizedAccessException ex)
            {
                Logger.Error(ex, "Access denied copying " + dest);
                result.Error = "Access denied copying file: " + dest;
                return;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed copying " + dest);
                result.Error = "Failed copying file: " + dest + " | " + ex.Message;
                return;
            }
        }
    }

    /// <summary>
    /// Compares full paths after adding a trailing separator to the root, so a root of dir\App does
    /// not accept dir\AppOld\x. The comparison is ordinal and therefore case-sensitive.
    /// </summary>
    private static bool IsInsideDirectory(string root, string path)
    {
        var fullRoot = Path.GetFullPath(root);
        if (!fullRoot.EndsWith(Path.DirectorySeparatorChar)) fullRoot += Path.DirectorySeparatorChar;
        return Path.GetFullPath(path).StartsWith(fullRoot, StringComparison.Ordinal);
    }

    /// <summary>
    /// Copies a single-file package. With overwrite=false and an existing dest, File.Copy throws
    /// IOException, which is recorded as Error; the zip path skips such files instead.
    /// </summary>
    private static void CopyFile(string source, string dest, bool overwrite, UpdateApplyResult result)
    {
        try
        {
            Directory.CreateDirectory(Path.GetDirectoryName(dest)!);
            if (File.Exists(dest) && IsFileLocked(dest))
            {
                throw new IOException("Target file is locked: " + dest);
            }

            File.Copy(source, dest, overwrite);
            result.CopiedFiles.Add(dest);
            Logger.Info("Copied: " + dest);
        }
        catch (UnauthorizedAccessException ex)
        {
            Logger.Error(ex, "Access denied copying single file");
            result.Error = "Access denied copying file: " + dest;
        }
        catch (Exception ex)
        {
            Logger.Error(ex, "Failed copying single file");
            result.Error = "Failed copying file: " + dest + " | " + ex.Message;
        }
    }

    /// <summary>
    /// Opens the file for read and write with no sharing. Another open handle, or an access-denied
    /// file such as a read-only one, makes it report true. A missing file throws
    /// FileNotFoundException, which is an IOException, so callers check File.Exists first.
    /// </summary>
    private static bool IsFileLocked(string path)
    {
        try
        {
            using var fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            return false;
        }
        catch (IOException)
        {
            return true; // likely locked
        }
        catch (UnauthorizedAccessException)
        {
            return true; // permission issue indicates cannot access
        }
    }
}
