/*
 * Immutable outcome of an update check, set through init properties; Reason says why no update is
 * offered.
 */
namespace ZalmeVan.Models;

public sealed class UpdateCheckResult
{
    public bool IsUpdateAvailable { get; init; }
    public bool IsMandatory { get; init; }
    public Version? CurrentVersion { get; init; }
    public Version? LatestVersion { get; init; }
    public AppRelease? Release { get; init; }
    public string? Reason { get; init; }
}
