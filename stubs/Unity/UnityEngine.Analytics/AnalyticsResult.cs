// Stand-in for Unity: the result of an analytics call.
namespace UnityEngine.Analytics
{
    /// <summary>
    /// Unity's enum also has values such as TooManyItems and UnsupportedPlatform; only these four
    /// exist here.
    /// </summary>
    public enum AnalyticsResult
    {
        Ok,
        NotInitialized,
        AnalyticsDisabled,
        InvalidData
    }
}
