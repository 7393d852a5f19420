// Stand-in for Unity Ads: ads are always ready; a shown ad is reported and calls back about a second later.
using System;

namespace UnityEngine.Advertisements;

public enum ShowResult
{
    Failed,
    Skipped,
    Finished
}

public class ShowOptions
{
    public Action<ShowResult> resultCallback { get; set; }
}

public static class Advertisement
{
    // Tests: the result that the next shown ads call back with (Finished unless a test asks otherwise).
    public static ShowResult NextResult { get; set; } = ShowResult.Finished;

    public static void Initialize(string p_gameId)
    {
    }

    public static bool IsReady(string p_placementId)
    {
        return true;
    }

    public static void Show(string p_placementId, ShowOptions p_options)
    {
        ShowResult result = NextResult;
        Engine.Report("ad: shown " + p_placementId);
        Engine.After(1f, () =>
        {
            if (p_options != null && p_options.resultCallback != null)
            {
                p_options.resultCallback(result);
            }
        });
    }
}
