/*
 * Keeps a running coin total and shows it in an optional text label whenever coins are added.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinUIManager : MonoBehaviour
{
    public Text coinText; // Reference to UI text
    private int coinCount = 0;

    public void AddCoin(int amount)
    {
        coinCount += amount;
        if (coinText != null)
            coinText.text = coinCount.ToString();
    }
}
