// Stand-in for GameAnalyticsSDK.GAProgressionStatus (GameAnalytics Unity SDK, not available here).
namespace GameAnalyticsSDK
{
    /// <summary>
    /// This stub has only Start and Complete; the SDK also has Undefined and Fail.
    /// </summary>
    public enum GAProgressionStatus
    {
        Start = 1,
        Complete = 2
    }
}
