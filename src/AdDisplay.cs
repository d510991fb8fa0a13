/*
 * Tracks the rewarded-video button and pays coins when the shared ad loader reports a reward.
 * ShowRewardedVideo starts a video only if none has paid yet and one is loaded, and sets the
 * showing flag that RewardPlayer needs before it pays. RewardPlayer is called from AdLoad's reward
 * handler, and SetViewedToFalse clears both flags so a new run can use a video again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdDisplay : MonoBehaviour
{

    public Sprite videoGreen;
    public Sprite videoRed;
    public Sprite videoGray;
    public Image videoBTN;
    public Image videoPayBTN;
    public Text Debugger;
    public AdLoad AdLoad;
    private Text coinsMult;
    private Text coinsDisplay;
    public bool IsRevardedVideoShown = false;
    public bool IsRevardedVideoPayShown = false;
    public bool RevardVideoShowing = false;
    public bool RevardVideoShowingPay = false;
    public ReviveMenu reviveMenu;

    public void OnDeath()
    {
        System.Random rnd = new System.Random();
        // Next(0, 8) returns 0 through 7, so the interstitial is tried on about one death in
        // eight.
        int point = rnd.Next(0, 8);
        if (point == 1)
        {
            AdLoad.Loader.ShowInterstitial();
        }
    }
    public void ShowRewardedVideo()
    {
        if (!IsRevardedVideoShown && AdLoad.Loader.rewardBasedVideo.IsLoaded())
        {
            AdLoad.Loader.rewardBasedVideo.Show();
            RevardVideoShowing = true;
        }
    }
    public void RewardPlayer()
    {
        if (RevardVideoShowing == true)
        {
            coinsDisplay = GameObject.FindGameObjectWithTag("CoinsDisplay").GetComponent<Text>();
            videoBTN = GameObject.FindGameObjectWithTag("VideoButton").GetComponent<Image>();
            coinsMult = GameObject.FindGameObjectWithTag("CoinsMult").GetComponent<Text>();
            // The shown amount is added once more to the stored coins and the label shows it
            // doubled; for example "5" adds 5 and shows "+10".
            int coinsToAdd = int.Parse(coinsDisplay.text);
            coinsMult.text = "x2";
            GameManager.Instance.Coins += coinsToAdd;
            coinsDisplay.text = "+" + coinsToAdd * 2;
            videoBTN.sprite = videoRed;
            IsRevardedVideoShown = true;
            // Pays once per video: a repeated reward event finds nothing showing.
            RevardVideoShowing = false;
        }
    }
    public void CheckVideo()
    {
        if (AdLoad.Loader.rewardBasedVideo.IsLoaded())
        {
            videoBTN.sprite = videoGreen;
        }

    }
    public void SetViewedToFalse()
    {
      IsRevardedVideoShown = false;
      RevardVideoShowing = false;
    }
}
