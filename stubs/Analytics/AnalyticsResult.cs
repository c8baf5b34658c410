// Stand-in for UnityEngine.Analytics.AnalyticsResult (Unity Analytics service, not available here).
namespace UnityEngine.Analytics
{
    public enum AnalyticsResult
    {
        Ok
    }
}
