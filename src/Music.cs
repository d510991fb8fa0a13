/*
 * Plays the menu music, the game music and the button click from one object kept across scene
 * loads, and starts sounds only when the saved Sound setting is 1. A later copy destroys itself,
 * so only the first one plays.
 */
using UnityEngine;

public class Music : MonoBehaviour {

    public AudioSource MainMenuSound;
    public AudioSource GameSound;
    public AudioSource ButtonClickSound;
    public static Music player;
    public void Play()
    {
        MainMenuSound.Play();
    }
    public void Stop()
    {
        MainMenuSound.Pause();
    }
    public void EnterGame()
    {
        // The game music plays over the menu music, which goes on under the game.
        if (GameManager.Instance.SettingsData[(int)GameManager.SettingsStaff.Sound] == 1)
        {
            GameSound.Play();
        }
    }
    public void OutGame()
    {
        GameSound.Stop();
    }
    /// <summary>
    /// The menu music drops to volume 0.08 here and returns to 0.2 in SoundUp.
    /// </summary>
    public void SoundDown()
    {
        MainMenuSound.volume = 0.08f;
    }
    public void SoundUp()
    {
        MainMenuSound.volume = 0.2f;
    }
    public void ButtonClick()
    {
        if (GameManager.Instance.SettingsData[(int)GameManager.SettingsStaff.Sound] == 1)
        {
            ButtonClickSound.Play();
        }
    }
    /// <summary>
    /// Keeps the first player alive across scene loads so the menu music is not cut off by a scene
    /// change.
    /// </summary>
    private void MakeThisTheOnlyPlayer()
    {
        if (player == null)
        {
            DontDestroyOnLoad(gameObject);
            player = this;
        }
        else if (player != this)
        {
            Destroy(gameObject);
        }
}
    // Use this for initialization
    void Start()
    {
        // Start reads GameManager.Instance.SettingsData, so GameManager has to have run its Start
        // first.
        MakeThisTheOnlyPlayer();
        // The setting is checked once here; menu music does not start later if sound is turned on
        // after this.
        if (GameManager.Instance.SettingsData[(int)GameManager.SettingsStaff.Sound] == 1)
        {
            Play();
        }
    }
}
