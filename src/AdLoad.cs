/*
 * Keeps one ad loader alive across scenes, reached through the static Loader. On Start the
 * surviving instance builds an interstitial, takes the shared rewarded-video object, subscribes to
 * its close and reward events and loads both ads. Each close handler loads a fresh ad of that kind
 * so the next show has one ready. A reward event finds the object tagged AdDisplay in the current
 * scene and calls RewardPlayer, which pays only while that display has marked a video as showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using UnityEngine.UI;
using System;

public class AdLoad : MonoBehaviour
{

    private InterstitialAd interstitial;
    public RewardBasedVideoAd rewardBasedVideo;
    private AdRequest request;
    private AdRequest requestReward;
    private string adUnitIdRevard;
    private Text coinsDisplay;
    public Sprite videoGreen;
    public Sprite videoRed;
    private Image videoBTN;
    private Text Debugger;
    private Text coinsMult;
    private AdDisplay AdDisplay;


    public static AdLoad Loader;
    /// <summary>
    /// The first instance survives scene loads and becomes Loader; any later copy destroys its own
    /// game object.
    /// </summary>
    private void MakeThisTheOnlyAdLoader()
    {
        if (Loader == null)
        {
            DontDestroyOnLoad(gameObject);
            Loader = this;
        }
        else if (Loader != this)
        {
            Destroy(gameObject);
        }
    }


    // Use this for initialization
    void Start()
    {
        MakeThisTheOnlyAdLoader();
        // A copy that destroys itself subscribes nothing to the shared rewarded video.
        if (Loader != this) return;
        RequestInterstitial();
    }

    private void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        adUnitIdRevard = "YOUR_REWARDED_VIDEO_AD_UNIT_ID";

        interstitial = new InterstitialAd(adUnitId);
        request = new AdRequest.Builder().Build();

        rewardBasedVideo = RewardBasedVideoAd.Instance;
        requestReward = new AdRequest.Builder().Build();
        interstitial.OnAdClosed += HandleOnAdClosed;
        // RewardBasedVideoAd.Instance is one shared object, so every run of this method would add
        // another set of handlers.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        interstitial.LoadAd(request);
        rewardBasedVideo.LoadAd(requestReward, adUnitIdRevard);


    }
    public void HandleOnAdClosed(object sender, EventArgs args)
    {
        interstitial.LoadAd(request);
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        rewardBasedVideo.LoadAd(requestReward, adUnitIdRevard);
    }

    /// <summary>
    /// When no interstitial has loaded yet, the call does nothing and no ad appears that time.
    /// </summary>
    public void ShowInterstitial()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void HandleRewardBasedVideoRewarded(object sender, EventArgs args)
    {
        // The display is looked up on each reward because it belongs to the scene, not to this
        // persistent loader.
        AdDisplay = GameObject.FindGameObjectWithTag("AdDisplay").GetComponent<AdDisplay>();
        AdDisplay.RewardPlayer();
    }

}
