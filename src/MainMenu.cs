/*
 * Sets up the main menu from the loaded progress: shows the high score and coins, places the
 * selected skin in the scene and hands it to PlayerBehaviour for idle animations. The buttons
 * record the next page on BackButton.manager, load the matching scene and play a click.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    public Text highScoreText;
    public Text coinsText;
    public GameObject[] controllers;
    private int ActiveSkin;
    public PlayerBehaviour playerBehaviour;
    void Start()
    {
        highScoreText.text = GameManager.Instance.HighScore.ToString();
        coinsText.text = GameManager.Instance.Coins.ToString();
        // On first launch skin 0 is stored, so later GetInt calls in other scenes find the key.
        if (PlayerPrefs.HasKey("ActiveSkin"))
        {
            ActiveSkin = PlayerPrefs.GetInt("ActiveSkin");
        }
        else
        {
            PlayerPrefs.SetInt("ActiveSkin", 0);
            ActiveSkin = 0;
        }
        Vector3 playerPos = new Vector3(0.91f, 0f, -1.76f);
        controllers[ActiveSkin].transform.position = playerPos;
        controllers[ActiveSkin].GetComponent<Animator>().enabled = true;
        controllers[ActiveSkin].GetComponent<CharacterController>().enabled = true;
        // Handing the skin over starts PlayerBehaviour's idle animation timer.
        playerBehaviour.Enable(controllers[ActiveSkin]);
    }

    public void ToGame()
    {
        BackButton.manager.nowPage = "Play";
        SceneManager.LoadScene("Game");
        // Game music starts only when the sound setting is 1.
        Music.player.EnterGame();
        Music.player.ButtonClick();
    }
    public void ToSettings()
    {
        BackButton.manager.nowPage = "Settings";
        SceneManager.LoadScene("Settings");
        Music.player.ButtonClick();
    }
    public void ToShop()
    {
        BackButton.manager.nowPage = "Shop";
        SceneManager.LoadScene("Shop");
        Music.player.ButtonClick();
    }
}
