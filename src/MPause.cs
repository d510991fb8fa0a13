/*
 * Opens the pause menu whenever the application is sent to the background.
 */
using UnityEngine;

public class MPause : MonoBehaviour
{
    public PauseMenu pauseMenu;
    private void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            pauseMenu.TogglePauseMenu();
        }
    }
}
