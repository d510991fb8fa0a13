/*
 * Opens the achievements screen on a button press, asking an unsigned player to sign in first and
 * showing the screen only if sign-in succeeds.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;

public class GPSAchievementsBoard : MonoBehaviour {

    public void Open()
    {
        Music.player.ButtonClick();
        if (PlayGamesPlatform.Instance.IsAuthenticated())
        {
            Social.ShowAchievementsUI();
        }
        else
        {
            Social.localUser.Authenticate((bool success) =>
            {
                if (success) Social.ShowAchievementsUI();
            });
        }
    }

}
