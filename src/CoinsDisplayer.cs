/*
 * Shows a coin count in a text and, on each change, tells the death menu to count one more coin.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsDisplayer : MonoBehaviour
{
    public Text coinsText;
    public DeathMenu deathMenu;

      void Start()
    {
        coinsText.text = GameManager.Instance.Coins.ToString();
    }

    public void ChangeCoinsValue(int value)
    {
        coinsText.text = value.ToString();
        deathMenu.IncrementCoins();
    }
}
