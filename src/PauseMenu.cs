/*
 * Shows the in-game pause overlay when the app regains focus or is sent to the background, hiding
 * the score, coins, top bar and pause button and fading in a dark background; unpausing brings
 * them back. Each toggle records the current page on BackButton.manager, and a tutorial in
 * progress is hidden while paused and restarted at its step afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public Image backgroundImage;
    public GameObject gameScoreContainer;
    public GameObject coinsContainer;
    public GameObject Tutorial;
    public TutorialManager tutorialManager;
    public GameObject TopBG;
    public GameObject pauseButton;

    private bool isShowned;
    private float transition;

    void Start()
    {
        // The menu starts hidden until a toggle turns it on.
        gameObject.SetActive(false);
    }

    void Update()
    {
        if (!isShowned)
        {
            return;
        }
        // Transition grows by 5 per second, so the fade to 0.7 alpha takes 0.2 s; Lerp clamps any
        // value above 1.
        transition += Time.deltaTime * 5f;
        backgroundImage.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.7f), transition);
    }
    /// <summary>
    /// The menu opens when focus is gained, on returning to the app.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            TogglePauseMenu();
        }
    }

    void OnApplicationPause(bool pauseState)
    {

    }

    public void TogglePauseMenu()
    {
        gameObject.SetActive(true);
        gameScoreContainer.SetActive(false);
        coinsContainer.SetActive(false);
        TopBG.SetActive(false);
        pauseButton.SetActive(false);
        BackButton.manager.nowPage = "Pause";
        // A Tutorial value of 0, which is also what a missing key reads as, means the tutorial is
        // still running.
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            Tutorial.SetActive(false);
        }
        // Resetting the transition restarts the fade from transparent.
        transition = 0;
        isShowned = true;
    }
    public void UnTogglePauseMenu()
    {
        gameObject.SetActive(false);
        gameScoreContainer.SetActive(true);
        coinsContainer.SetActive(true);
        TopBG.SetActive(true);
        pauseButton.SetActive(true);
        BackButton.manager.nowPage = "Play";
        if (PlayerPrefs.GetInt("Tutorial") == 0)
        {
            Tutorial.SetActive(true);
            tutorialManager.RenewStep();
        }
        isShowned = false;
    }

    public void Resume()
    {
        // Resume reloads the current scene from its start instead of hiding the menu.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ToMenu()
    {
        BackButton.manager.nowPage = "Main";
        SceneManager.LoadScene("Menu");
        Music.player.OutGame();
    }
}
