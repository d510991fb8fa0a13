/*
 * Opens one leaderboard on a button press after a click sound; an unsigned player is asked to sign
 * in and sees the board only if that succeeds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GPSLeaderBoard : MonoBehaviour {
    public void Open()
    {
        Music.player.ButtonClick();
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success) PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
            });
        }
    }
}
