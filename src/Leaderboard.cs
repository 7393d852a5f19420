using UnityEngine;
using UnityEngine.SocialPlatforms; // Required to work with Leaderboard.
using GooglePlayGames; // Required to activate Google Play Services.

public class Leaderboard : MonoBehaviour {
	/// <summary>
	/// Does nothing unless the player is already signed in.
	/// </summary>
	public void Open()
    {
        SocialGameSystem.ShowLeaderboard();
    }
}
