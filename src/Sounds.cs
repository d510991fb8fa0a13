/*
 * Plays the hit and coin sounds only while the game's sound setting reads 1; each call reads the
 * setting anew, so a change to it applies at once.
 */
using UnityEngine;

public class Sounds : MonoBehaviour
{
    public AudioSource HitSound;
    public AudioSource CoinCollectSound;

    public void PlayHit()
    {
        // Sound setting: 1 is on, as in Music.ButtonClick.
        if (GameManager.Instance.SettingsData[(int)GameManager.SettingsStaff.Sound] == 1)
        {
            HitSound.Play();
        }
    }
    public void PlayCoinCollect()
    {
        if (GameManager.Instance.SettingsData[(int)GameManager.SettingsStaff.Sound] == 1)
        {
            CoinCollectSound.Play();
        }
    }
}
