/*
 * Plays runs in the Game scene by stepping frames until the runner reaches a given z or stops
 * moving. It then checks coins, score, camera, obstacles, the revive and death menus, ads, pause,
 * tutorial and the FPS label. A crash stops the runner, which ends RunTo; here the first crash
 * comes before z 70, with score 58 and 3 coins taken.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The run, crash and revive, death menu, ads, pause, tutorial, FPS overlay and the plain
/// motor, in the Game scene.</summary>
public class RunTests : GameTest
{
    [Fact]
    public void RunnerRunsTakesCoinsJumpsAndSwipesPastTheWall()
    {
        PlayerPrefs.SetInt("ActiveSkin", 1);
        StartGame();
        Assert.Equal("Character2", Runner.name);
        Transform camera = Find<CameraMotor>().transform;

        RunTo(20);
        Assert.Equal(3, GameManager.Instance.Coins);
        Assert.Equal("3", TextOf("Coins"));
        Assert.True(Named<AudioSource>("CoinCollectSound").isPlaying);
        // At z 20 the score reads 19 or 20, depending on where the last frame ended.
        Assert.InRange(int.Parse(TextOf("Score")), 19, 20);
        Assert.Equal(new Vector3(0, 6, Runner.transform.position.z - 6), camera.position);

        RunTo(30);
        Assert.Equal("JumpAway", Named<Animator>("JumpPad").state);
        Assert.True(Runner.transform.position.y > 2);

        RunTo(50);
        Assert.Equal(0, Runner.transform.position.y);
        // A 300-pixel swipe to the right moves the runner to x 2, past the wall, without a hit.
        PlayerLoop.Swipe(new Vector2(300, 0));
        RunTo(65);
        Assert.Equal(2, Runner.transform.position.x);
        Assert.Equal(65, Runner.transform.position.z, 0.2);
        Assert.False(Named<AudioSource>("HitSound").isPlaying);
    }

    [Fact]
    public void CrashOffersARevivePerPriceUntilCoinsOrTimeRunOut()
    {
        StartGame(coins: 250);
        GameManager.Instance.HighScore = 100;
        GameObject reviveMenu = Find<ReviveMenu>().gameObject;

        RunTo(70);
        Assert.True(reviveMenu.activeSelf);
        Assert.True(Named<AudioSource>("HitSound").isPlaying);
        // Coins are 250 plus the 3 taken, so 253. The record of 100 minus the score of 58 leaves
        // 42 to a new record.
        Assert.Equal("Pay 100 coins", TextOf("RevivePrice"));
        Assert.Equal("253", TextOf("ReviveCoins"));
        Assert.Equal("42", TextOf("ToNewRecord"));
        Frames(70);
        Assert.Equal("2", TextOf("Timer"));
        Assert.Equal(0.58f, Named<Image>("ProgressBar").fillAmount, 2);
        float deathZ = Runner.transform.position.z;

        // Paying takes 100 coins, 253 down to 153, and puts the runner 5 back from where it died.
        Find<ReviveMenu>().PayForRevive();
        Assert.Equal(153, GameManager.Instance.Coins);
        Assert.Equal(deathZ - 5, Runner.transform.position.z);
        Assert.Equal("Play", Page);
        Frames(1);
        Assert.True(Runner.transform.position.z > deathZ - 5);

        // A second crash in the same run goes straight to the death menu.
        RunTo(70);
        Assert.False(reviveMenu.activeSelf);
        Assert.True(Find<DeathMenu>().gameObject.activeSelf);

        Find<DeathMenu>().Restart();
        Frames(2);
        GameManager.Instance.HighScore = 10;
        RunTo(70);
        // With the record lowered to 10, the same score of 58 beats it by 48. The revive offer
        // then lapses within 240 frames and the death menu shows.
        Assert.Equal("Record beaten by 48", TextOf("ScoreBeaten"));
        Frames(240);
        Assert.False(Find<ReviveMenu>().gameObject.activeSelf);
        Assert.True(Find<DeathMenu>().gameObject.activeSelf);
    }

    [Fact]
    public void DeathMenuShowsTheRunAndLeadsOnward()
    {
        StartGame(coins: 40);
        RunTo(70);

        Assert.Equal("Death", Page);
        Assert.Equal("58", TextOf("DeathScore"));
        Assert.Equal("+3", TextOf("DeathCoins"));
        Assert.Equal("New record!", TextOf("NewRecord"));
        Assert.Equal(58, GameManager.Instance.HighScore);
        Assert.Equal(0.08f, Music.player.MainMenuSound.volume);

        DeathMenu death = Find<DeathMenu>();
        int shown = 0;
        // Whether the video offer shows is random, so 300 tries are counted against a wide range.
        for (int i = 0; i < 300; i++)
        {
            death.videoAd.SetActive(false);
            death.ToggleEndMenu(10, 0);
            if (death.videoAd.activeSelf) shown++;
        }
        Assert.InRange(shown, 60, 140);

        death.Restart();
        Frames(2);
        Assert.Equal("Game", Scene);
        Assert.Equal(0.2f, Music.player.MainMenuSound.volume);
        // Restart begins a new run near z 0 and restores the menu music volume to 0.2.
        Assert.True(Runner.transform.position.z < 1);

        RunTo(70);
        Assert.Equal("", TextOf("NewRecord"));
        Find<DeathMenu>().ToMenu();
        Frames(1);
        Assert.Equal("Menu", Scene);
        Assert.Equal("Main", Page);
        Assert.False(Music.player.GameSound.isPlaying);
        // The record of 58 comes from the first run; the coins are 40 plus 3 from each of the two
        // runs, so 46.
        Assert.EndsWith("%58%46|1%0%0%0%0%0|1", PlayerPrefs.GetString("SaveString"));
    }

    [Fact]
    public void RewardedVideoDoublesTheRunsCoinsOnceARound()
    {
        StartGame(coins: 40);
        AdDisplay ads = Find<AdDisplay>();
        // An early reward and an extra AdLoad leave the run's coins at 40 plus the 3 taken, 43.
        ads.RewardPlayer();
        new GameObject("AdLoad").AddComponent<AdLoad>();
        RunTo(70);
        Assert.Equal(43, GameManager.Instance.Coins);
        Assert.Equal("videoGreen", Named<Image>("VideoButton").sprite.name);

        Find<DeathMenu>().videoAd.SetActive(true);
        // Two requests with a frame between them show the video once. The reward then doubles the
        // run's 3 coins to 6, giving 40 + 6 = 46, and the button turns red.
        ads.ShowRewardedVideo();
        Frames(1);
        ads.ShowRewardedVideo();
        Frames(1);
        ads.RewardPlayer();

        Assert.Equal(46, GameManager.Instance.Coins);
        Assert.Equal("+6", TextOf("DeathCoins"));
        Assert.Equal("x2", TextOf("CoinsMult"));
        Assert.Equal("videoRed", Named<Image>("VideoButton").sprite.name);
        Assert.Single(Regex.Matches(Output, "rewarded video on screen"));
    }

    [Fact]
    public void InterstitialShowsOnSomeDeaths()
    {
        StartGame();
        // Interstitials are random per death, so 400 deaths must show between 20 and 90 of them.
        for (int i = 0; i < 400; i++)
        {
            Find<AdDisplay>().OnDeath();
            Frames(1);
        }

        Assert.InRange(Regex.Matches(Output, "interstitial ad on screen").Count, 20, 90);
    }

    [Fact]
    public void PauseHoldsTheRunAndHidesTheTutorial()
    {
        StartGame();
        Frames(30);

        // Pause sends OnApplicationPause(true) to every live behaviour. While paused, neither a
        // swipe nor 30 frames move the runner or change the score.
        PlayerLoop.Pause(true);
        Frames(1);
        float z = Runner.transform.position.z;
        string score = TextOf("Score");
        PauseMenu pause = Find<PauseMenu>();
        Assert.True(pause.gameObject.activeSelf);
        Assert.Equal("Pause", Page);
        Assert.False(pause.Tutorial.activeSelf);
        PlayerLoop.Swipe(new Vector2(-300, 0));
        Frames(30);
        Assert.Equal(new Vector3(0, 0, z), Runner.transform.position);
        Assert.Equal(score, TextOf("Score"));

        pause.UnTogglePauseMenu();
        Frames(1);
        Assert.Equal("Play", Page);
        Assert.True(pause.Tutorial.activeSelf);
        Assert.True(Runner.transform.position.z > z);

        // Resume restarts the run, so after the reload the runner is back near z 0.
        pause.TogglePauseMenu();
        pause.Resume();
        Frames(2);
        Assert.True(Runner.transform.position.z < 1);

        Find<PauseMenu>().TogglePauseMenu();
        PlayerLoop.PressKey(KeyCode.Escape);
        Frames(1);
        Assert.Equal("Menu", Scene);
        Assert.False(Music.player.GameSound.isPlaying);
    }

    [Fact]
    public void TutorialStepsEndInTheFirstGame()
    {
        StartGame();
        GameObject[] steps = Find<TutorialManager>().steps;
        // One step shows at a time, moving on near z 12 and z 32. By z 52 the tutorial closes and
        // stores Tutorial = 1, so a restarted run keeps it hidden.
        Assert.Equal(new[] { true, false, false }, steps.Select(s => s.activeInHierarchy));

        RunTo(12);
        Assert.Equal(new[] { false, true, false }, steps.Select(s => s.activeInHierarchy));
        RunTo(32);
        Assert.Equal(new[] { false, false, true }, steps.Select(s => s.activeInHierarchy));
        RunTo(52);
        Assert.False(Find<TutorialManager>().Tutorial.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));

        Find<PauseMenu>().Resume();
        Frames(2);
        Assert.False(Find<TutorialManager>().Tutorial.activeSelf);
    }

    [Fact]
    public void FpsOverlayShowsFrameTimeAndRate()
    {
        StartGame();
        Frames(120);

        // OnGUI labels are cleared at each frame's start and listed by DescribeScreen. After 120
        // frames the label reads 16.7 ms, 60 fps.
        Assert.Contains("label: 16.7 ms (60 fps)", PlayerLoop.DescribeScreen());
    }

    [Fact]
    public void PlainMotorRunsCountsCoinsInPlayerPrefsAndDiesThroughScore()
    {
        StartGame();
        // The touch motor is switched off and the plain motor is added at run time. The loop
        // starts it on the next frame, and it counts coins in PlayerPrefs under Coins.
        Find<PlayerMotorTouch>().enabled = false;
        PlayerMotor motor = Runner.AddComponent<PlayerMotor>();
        motor.coinsManager = Find<CoinsDisplayer>();

        RunTo(20);
        Assert.Equal(3, PlayerPrefs.GetInt("Coins"));
        RunTo(70);
        Assert.True(Find<DeathMenu>().gameObject.activeSelf);
        Assert.Equal("Idle", Runner.GetComponent<Animator>().state);
    }
}
