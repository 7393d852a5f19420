/*
 * Handles the app lifecycle. On pause it saves the user and schedules a local notification for
 * when the next gift is due. On resume it cancels that notification, and if the app stayed in the
 * background longer than m_thresholdBackgroundReboot it clears the pools and reloads the game
 * scene. The Escape key (the Android back button) sends the task to the background on Android and
 * quits elsewhere.
 */
using NotificationSamples;
using UnityEngine;

using Bloop;

public static class ClearNotificationWrapper
{
    public static void ClearAll()
    {
    }
}

public class LocalNotificationSystem : MonoBehaviour
{
    public static LocalNotificationSystem _instance;
    /// <summary>
    /// Measured in Utils.Timestamp units; a resume more than 600 after the pause restarts the
    /// scene.
    /// </summary>
    public static int m_thresholdBackgroundReboot = 600;

    /// <summary>
    /// Set at Awake and on every pause or resume; on resume, its difference from now is the time
    /// spent in the background.
    /// </summary>
    int _timeStamp;

    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
            _timeStamp = Utils.Timestamp();
            NotificationSystem.Subscribe(this);
        }
    }

    public static void RegisterPush()
    {
    }

    void OnApplicationPause(bool pauseStatus)
    {
        if (_instance != null)
        {
            if (!pauseStatus)
            {
                // For example, paused at 1000 and resumed at 1700 gives 700 > 600, so the scene
                // reloads.
                int elapsedTime = Utils.Timestamp() - _instance._timeStamp;
                bool userWaitedTooLong = elapsedTime > m_thresholdBackgroundReboot;
                if (userWaitedTooLong)
                {
                    PoolManager.ClearAll();
                    UnityEngine.SceneManagement.SceneManager.LoadScene("SceneGame");
                }
                _instance._timeStamp = Utils.Timestamp();

                ClearLocalNotification();
            }
            else
            {
                _instance._timeStamp = Utils.Timestamp();
                AddLocalNotification();
                Game.SaveUser();
            }
        }
    }

    void OnApplicationQuit()
    {
        Game.SaveUser();
    }

    void ClearLocalNotification()
    {
        // AddLocalNotification uses the same id 1, so at most one gift reminder is pending.
        LocalNotification.CancelNotification(1);
    }

    void AddLocalNotification()
    {
        ClearLocalNotification();

        if (GiftSystem.RemainingTime > 0)
        {
            // Fires once RemainingTime has passed, when the gift becomes claimable; nothing is
            // scheduled if the gift is already due.
            LocalNotification.SendNotification(1, System.TimeSpan.FromSeconds(GiftSystem.RemainingTime), string.Empty, LanguageManager.GetStringForKey("notification.gift"));
        }
    }

    // Update is called once per frame
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                // moveTaskToBack keeps the activity alive instead of ending it.
                activity.Call<bool>("moveTaskToBack", true);
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
