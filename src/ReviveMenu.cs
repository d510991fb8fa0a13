/*
 * Shows a paid revive offer after the player fails: it fades in a dark backdrop, counts down about
 * four seconds and animates a progress bar toward the high score. ToggleReviveMenu opens it, or
 * reports failure at once when coins are short, and hides the game HUD. PayForRevive spends coins
 * and hands control back to the player motor through UnToggleReviveMenu. If the countdown runs
 * out, ReviveDeactive reports failure instead. Update does nothing until the menu is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReviveMenu : MonoBehaviour
{
    public Image backgroundImage;
    public GameObject gameScoreContainer;
    public GameObject coinsContainer;
    public GameObject TopBG;
    public GameObject pauseButton;
    public Lean.Touch.PlayerMotorTouch PlayerMotor;
    private bool isShowned;
    private float transition;
    public Text timerText;
    /// <summary>
    /// The text shows the truncated value, so it reads 3, 2, 1, 0 and the menu closes once the
    /// timer drops below zero.
    /// </summary>
    private float timer = 4;
    public Text Debugger;

    /// <summary>
    /// Rises by 100 after each paid revive, so revives cost 100, 200, 300 and so on.
    /// </summary>
    private int revivePrice = 100;
    public Text RevivePriceText;
    public Text GameCoins;
    private bool isPayed;

    public Text currentScore;
    public Text toNewRecord;
    public Image ProgressBar;
    public Image ProgressBarLight;
    public GameObject ToNewRecordMenu;
    public GameObject BeatRecordMenu;
    public Text scoreBeaten;
    private bool barAnimation;
    private float barDelta;
    private int progressBarMaxSize = 590;
    /// <summary>
    /// The bar fills over a count of Update calls rather than over time.
    /// </summary>
    private int barAnimationFrames = 20;
    private int barCounter;
    public Sprite greenButton;
    public Sprite grayButton;
    public Image PayButton;
    public Image WatchButton;

    public Text CoinsText;

    // Start is called before the first frame update
    void Start()
    {
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (!isShowned)
        {
            return;
        }
        // The rate of 5 per second reaches full 0.7 alpha after 0.2 s, and Lerp clamps anything
        // past 1.
        transition += Time.deltaTime * 5f;
        backgroundImage.color = Color.Lerp(new Color(0, 0, 0, 0), new Color(0, 0, 0, 0.7f), transition);

        timer -= Time.deltaTime;
        timerText.text = ((int)timer).ToString();
        if (timer < 0f)
        {
            ReviveDeactive();
        }

        if (barAnimation)
        {
            if (barCounter >= barAnimationFrames)
            {
                barAnimation = false;
            }
            // barCounter is checked before this write, so values run from step 0 through step 20
            // inclusive, ending exactly at barDelta.
            float val = (barDelta / barAnimationFrames) * barCounter;
            ProgressBar.fillAmount = val;
            ProgressBarLight.fillAmount = val;
            barCounter++;
        }
    }

    public void ReviveDeactive()
    {
        PlayerMotor.ReviveFailed();
        this.gameObject.SetActive(false); 
        isShowned = false;
        timer = 4;
    }

    public void ToggleReviveMenu(int score)
    {
        // Without enough coins, the run ends and the menu never appears.
        if (GameManager.Instance.Coins < revivePrice)
        {
            ReviveDeactive();
            return;
        }


        int record = GameManager.Instance.HighScore;

        this.gameObject.SetActive(true);

        RevivePriceText.text = "Pay " + revivePrice + " coins";
        if (GameManager.Instance.Coins >= revivePrice)
        {
            PayButton.sprite = greenButton;
        }

        // A score equal to the record takes the beaten branch and shows "Record beaten by 0".
        if(record > score)
        {
            ToNewRecordMenu.SetActive(true);
            BeatRecordMenu.SetActive(false);
            currentScore.text = score.ToString();
            int remaining = record - score;
            toNewRecord.text = remaining.ToString();
            // The score is taken as a percentage of the record, for example 300 of 1000 gives 30
            // and a barDelta of 0.3.
            float dif = score / (record / 100f);
            barDelta = dif / 100;
            ProgressBar.fillAmount = 0;
            ProgressBarLight.fillAmount = 0;
            barCounter = 0;
            barAnimation = true;
        }
        else
        {
            ToNewRecordMenu.SetActive(false);
            BeatRecordMenu.SetActive(true);
            int beaten = score - record;
            scoreBeaten.text = "Record beaten by " + beaten;
            ProgressBar.fillAmount = 1;
            ProgressBarLight.fillAmount = 1;
        }

        

        gameScoreContainer.SetActive(false);
        coinsContainer.SetActive(false);
        TopBG.SetActive(false);
        pauseButton.SetActive(false);

        CoinsText.text = GameManager.Instance.Coins.ToString();
        transition = 0;
        isShowned = true;
    }

    public void UnToggleReviveMenu()
    {
        this.gameObject.SetActive(false);
        PayButton.sprite = grayButton;
        isPayed = false;
        isShowned = false;
        timer = 4;

        gameScoreContainer.SetActive(true);
        coinsContainer.SetActive(true);
        TopBG.SetActive(true);
        pauseButton.SetActive(true);

        isShowned = false;
    }

    public void PayForRevive()
    {
        // Blocks repeated presses from charging twice; UnToggleReviveMenu clears the flag.
        if (isPayed)
            return;
        isPayed = true;
        if (GameManager.Instance.Coins >= revivePrice)
        {
            GameManager.Instance.Coins -= revivePrice;
            revivePrice += 100;
            UnToggleReviveMenu();
            PlayerMotor.ReviveToggle();
            GameCoins.text = GameManager.Instance.Coins.ToString();
            PlayerMotor.ResetPlayerPosition();
        }
    }
}
