/*
 * Handles the Android back key on each frame, choosing the action by the page name in nowPage,
 * which other code sets. On Main the key quits the app. On Settings and Shop it returns to the
 * Menu scene and saves to the cloud. On Pause and Death it returns to Menu and restores the music
 * through Music.player, and Death also saves. The object persists across scenes, and any later
 * copy destroys itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BackButton : MonoBehaviour
{
    public string nowPage;
    public static BackButton manager;
    public AdLoad AdLoad;

    private void MakeThisTheOnlyBackManager()
    {
        if (manager == null)
        {
            DontDestroyOnLoad(gameObject);
            manager = this;
        }
        else if (manager != this)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start()
    {
        MakeThisTheOnlyBackManager();
    }

    // Update is called once per frame
    void Update()
    {
        // On other platforms the key is never read and nowPage has no effect.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (nowPage == "Main")
            {

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    Application.Quit();
                }
            }
            if (nowPage == "Settings")
            {

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // The Main check comes earlier in this method, so switching to Main here
                    // cannot quit the app in the same frame, and the later page checks no longer
                    // match.
                    nowPage = "Main";
                    SceneManager.LoadScene("Menu");
                    GameManager.Instance.SaveCloud();
                }
            }
            if (nowPage == "Shop")
            {

                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    nowPage = "Main";
                    SceneManager.LoadScene("Menu");
                    GameManager.Instance.SaveCloud();
                }
            }
            if (nowPage == "Pause")
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    nowPage = "Main";
                    SceneManager.LoadScene("Menu");
                    Music.player.OutGame();
                    Music.player.SoundUp();
                }
            }
            if (nowPage == "Death")
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    nowPage = "Main";
                    SceneManager.LoadScene("Menu");
                    Music.player.OutGame();
                    Music.player.SoundUp();
                    GameManager.Instance.SaveCloud();
                }
            }
        }
    }
}
