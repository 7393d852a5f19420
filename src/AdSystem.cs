/*
 * Wraps Unity Ads with two placements: "video" (skippable) and "rewardedVideo". Showing either one
 * publishes VideoAdDisplayEvent, and the result callback then publishes a matching completion
 * event. For rewarded videos, the requesting object is stored and echoed back in the event, so
 * listeners can check whether the ad was theirs. The static methods go through _instance, which is
 * set in the first AdSystem's Start.
 */
using UnityEngine;
using Bloop;
using UnityEngine.Advertisements;

public class VideoAdDisplayEvent
{
}

public class VideoAdSkippableCompleteEvent
{
	public bool m_complete;

	public VideoAdSkippableCompleteEvent(bool p_complete)
	{
		m_complete = p_complete;
	}
}

public class VideoAdCompleteEvent
{
	public bool m_complete;
	/// <summary>
	/// This is the object passed to DisplayAdVideo. Listeners compare it with themselves to decide
	/// whether to react.
	/// </summary>
	public Object m_sender;
	public string m_sourceAd;

	public VideoAdCompleteEvent(bool p_complete, Object p_sender, string p_sourceAd)
	{
		m_complete = p_complete;
		m_sender = p_sender;
		m_sourceAd = p_sourceAd;
	}
}

public class AdSystem : MonoBehaviour
{
	/// <summary>
	/// Set from a rewarded show until its callback, to block overlapping rewarded requests. The
	/// skippable path never touches it.
	/// </summary>
	static bool _watching;
	static AdSystem _instance;

	/// <summary>
	/// Only one sender is kept at a time; a new rewarded request overwrites it.
	/// </summary>
	private Object _sender;

	void Start()
	{
		if (_instance == null)
		{
			_instance = this;

			Advertisement.Initialize(Game.Data.m_unityAdsAndroid);

			NotificationSystem.Subscribe(this);
		}
	}

	public static bool IsWatching()
	{
		return _watching;
	}

	public static bool IsReadyAdVideo()
	{
		return Advertisement.IsReady("rewardedVideo");
	}

	public static bool IsReadySkippableVideo()
	{
		return Advertisement.IsReady("video");
	}

	public static void DisplayAdSkippableVideo()
	{
		if (Advertisement.IsReady("video"))
		{
			// Showing a skippable ad resets both forced-ad counters on the user.
			Game.User.m_forcedAd = 0;
			Game.User.m_forcedAdGameCount = 0;

            var options = new ShowOptions { resultCallback = _instance.HandleShowResultSkippable };
            Advertisement.Show("video", options);
			NotificationSystem.Publish(new VideoAdDisplayEvent());
		}
    }

    /// <summary>
    /// If a rewarded ad is already running or the placement is not ready, this does nothing and
    /// publishes no event, so the caller never hears back.
    /// </summary>
    public static void DisplayAdVideo(Object p_sender)
    {
		if (!_watching && Advertisement.IsReady("rewardedVideo"))
		{
			// The sender is stored before Show so that HandleShowResult can attach it to the
			// completion event.
			_instance._sender = p_sender;

			var options = new ShowOptions { resultCallback = _instance.HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
			NotificationSystem.Publish(new VideoAdDisplayEvent());
			_watching = true;
		}
    }

    void HandleShowResultSkippable(ShowResult result)
    {
		switch (result)
		{
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                NotificationSystem.Publish(new VideoAdSkippableCompleteEvent(true));
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
				NotificationSystem.Publish(new VideoAdSkippableCompleteEvent(false));
				break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
				NotificationSystem.Publish(new VideoAdSkippableCompleteEvent(false));
				break;
        }
    }

    void HandleShowResult(ShowResult result)
    {
		// Cleared before the switch, so a finished, skipped or failed result alike allows the next
		// rewarded request.
		_watching = false;
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                // Only fully watched ads increase the user's watch count.
                Game.User.m_adWatchCount++;
                NotificationSystem.Publish(new VideoAdCompleteEvent(true, _sender, "UnityAds"));
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                NotificationSystem.Publish(new VideoAdCompleteEvent(false, _sender, "UnityAds"));
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                NotificationSystem.Publish(new VideoAdCompleteEvent(false, _sender, "UnityAds"));
                break;
        }
    }
}
