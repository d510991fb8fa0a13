/*
 * Counts the distance its object moves forward along z as the score and writes it, truncated, to
 * the HUD label every frame until death. On death it stores a new high score, calls Music's
 * SoundDown, hands the score and the record flag to the death menu, then tells the tagged ad
 * display.
 */
using UnityEngine;
using UnityEngine.UI;

public class Score : MonoBehaviour
{
    public Text scoreText;
    public DeathMenu deathMenu;

    private float score = 0.0f;
    private float lastPositionZ;
    private bool isDead = false;

    void Start()
    {
        lastPositionZ = transform.position.z;
    }

    // Update is called once per frame
    void Update()
    {
        if (isDead)
            return;

        // Only forward movement counts, so being put back after a revive takes nothing away.
        float positionZ = transform.position.z;
        if (positionZ > lastPositionZ)
        {
            score += positionZ - lastPositionZ;
        }
        lastPositionZ = positionZ;
        scoreText.text = ((int)score).ToString();
    }

    public float GetScore()
    {
        return score;
    }

    public void OnDeath()
    {
        isDead = true;
        int newRecord = 0;
        // The comparison uses the truncated score: a run of 12.9 against a record of 12 truncates
        // to 12, so it is no new record.
        if ((int)score > GameManager.Instance.HighScore)
        {
            GameManager.Instance.HighScore = (int)score;
            newRecord = 1;
        }
        Music.player.SoundDown();
        deathMenu.ToggleEndMenu(score, newRecord);
        GameObject.FindGameObjectWithTag("AdDisplay").GetComponent<AdDisplay>().OnDeath();
    }
}
