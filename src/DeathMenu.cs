/*
 * The end-of-run panel hides itself at Start and is shown by ToggleEndMenu, which hides the
 * in-game HUD, writes the score and collected coins, and sometimes offers the rewarded video. Once
 * it is shown, Update fades the backdrop to 70% black. The coins field counts IncrementCoins calls
 * made during the run. Restart reloads the current scene and clears the AdDisplay flags, while
 * ToMenu returns to Menu and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;

public class DeathMenu : MonoBehaviour
{
    public Text scoreText;
    public Text coinsText;
    public Text newRecordText;
    public Image backgroundImage;
    public GameObject gameScoreContainer;
    public GameObject coinsContainer;
    public GameObject TopBG;
    public GameObject pauseButton;
    public GameObject videoAd;
    public AdLoad AdLoad;
    private AdDisplay adDisplay;
    private bool isShowned = false;
    private float transition = 0.0f;

    private int coins;

    void Start()
    {
        // This is found while the panel is still active; after this the panel stays hidden until
        // ToggleEndMenu.
        adDisplay = GameObject.FindGameObjectWithTag("AdDisplay").GetComponent<AdDisplay>();
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isShowned)
            return;

        // transition grows by 5 per second and Lerp clamps it at 1, so the fade reaches 0.7 alpha
        // after 0.2 seconds.
        transition += Time.deltaTime * 5;

        backgroundImage.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.7f), transition);
    }

    public void ToggleEndMenu(float score, int newRecord)
    {
        adDisplay.CheckVideo();
        gameObject.SetActive(true);
        gameScoreContainer.SetActive(false);
        coinsContainer.SetActive(false);
        TopBG.SetActive(false);
        pauseButton.SetActive(false);
        // The cast truncates, so a score of 12.9 shows "12".
        scoreText.text = ((int)score).ToString();
        coinsText.text = "+" + coins.ToString();

        // Only a value of 1 writes the label; any other value leaves its text unchanged.
        if (newRecord == 1)
        {
            newRecordText.text = "New record!";
        }
        // Flooring a value from 0 to 3 gives mostly 0, 1 or 2, so the video offer appears roughly
        // one time in three.
        float point = UnityEngine.Random.Range(0f, 3f);
        float pointInt = Mathf.Floor(point);
        if (pointInt == 1)
        {
            videoAd.SetActive(true);
        }
        isShowned = true;
    }

    public void Restart()
    {
        Music.player.ButtonClick();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        adDisplay.SetViewedToFalse();
        Music.player.SoundUp();
    }
    public void ToMenu()
    {
        Music.player.ButtonClick();
        BackButton.manager.nowPage = "Main";
        SceneManager.LoadScene("Menu");
        Music.player.OutGame();
        Music.player.SoundUp();
        GameManager.Instance.SaveCloud();
    }
    public void IncrementCoins()
    {
        coins = coins + 1;
    }
}
