/*
 * Keeps one persistent object that activates Google Play Games as Unity's Social backend and signs
 * the local user in at start; later copies destroy themselves. Static helpers report scores and
 * open the leaderboard only while the user is authenticated, and otherwise do nothing.
 */
using UnityEngine;

using UnityEngine.SocialPlatforms; // Required to work with Leaderboard.
using UnityEngine.SocialPlatforms.GameCenter;
using GooglePlayGames; // Required to activate Google Play Services.

public class SocialGameSystem : MonoBehaviour {
    private static SocialGameSystem _instance;
    
    private void Start()
    {
        // The first instance wins and survives scene loads.
        if (_instance == null) 
        {
            _instance = this;
            PlayGamesPlatform.Activate();
            Social.localUser.Authenticate(ProcessAuthentication);
            DontDestroyOnLoad(gameObject); 
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void ProcessAuthentication(bool success)
    {
        if (!success)
        {
            Debug.Log("Failed to authenticate");
        }
    }

    public static void ReportScore(int p_score, string p_leaderboard)
    {
        if (string.IsNullOrEmpty(p_leaderboard))
        {
            // A null or empty leaderboard id falls back to the Android id from game data.
            p_leaderboard = Bloop.Game.Data.m_leaderboardAndroid;
        }
        // Rechecks for null, since the fallback id may itself be null.
        if (Social.localUser.authenticated && p_leaderboard != null) {
            Social.ReportScore(p_score, p_leaderboard, (bool success) => {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
        }
    }

    public static void ShowLeaderboard()
    {
        if (Social.localUser.authenticated) {
            Social.ShowLeaderboardUI();
        }
    }
}
