/*
 * Waits each frame until GameManager has finished loading the save, then switches to the Menu
 * scene.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;

public class GPSEnable : MonoBehaviour {
    int splash;

    void Update()
    {
        if(GameManager.Instance.SaveLoaded)
        {
            SceneManager.LoadScene("Menu");
        }
    }
}
