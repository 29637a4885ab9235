using ZenraVel.Lib;
using ZenraVel.Lib.Analytics;
using Xunit;

namespace ZenraVel.Tests;

public class AnalyticsAndLoggingTests
{
    public static TheoryData<GoogleAnalyticsConfig> UnusableConfigs => new()
    {
        null,
        new GoogleAnalyticsConfig { MeasurementId = "G-1", ApiSecret = "s", Enabled = false },
        new GoogleAnalyticsConfig { MeasurementId = "", ApiSecret = "s" },
    };

    [Theory]
    [MemberData(nameof(UnusableConfigs))]
    public async Task AnalyticsWithoutUsableConfigIsDisabledButConnectStillSucceeds(GoogleAnalyticsConfig config)
    {
        using var analytics = new AnalyticsManager(config, "client");
        Assert.False(analytics.IsEnabled);
        Assert.True(await analytics.TrackVPNConnectAsync("Berlin", "WireGuard", ""));
    }

    [Fact]
    public void BothProvidersInvalidLeavesAnalyticsDisabled()
    {
        using var analytics = new AnalyticsManager(new GoogleAnalyticsConfig(), new ApplicationInsightsConfig());
        Assert.False(analytics.IsEnabled);
    }

    [Fact]
    public void FileLoggingWritesIntoTheGivenFolder()
    {
        var dir = Directory.CreateTempSubdirectory("zv-log").FullName;
        LoggingManager.InitializeFileLogging("test.log", dir);
        LoggingManager.GetLogger("probe").Info("hello log");
        LoggingManager.Shutdown();
        Assert.Contains("|INFO|probe|hello log", File.ReadAllText(Path.Combine(dir, "test.log")));
    }
}
