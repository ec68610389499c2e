/*
 * Shows the user's coin total and counts the label toward the live value from EkInitManager a step
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EkWordCoin : MonoBehaviour 
{
	public Text coinText;
	
	// Use this for initialization
	void Awake ()
	{
         coinText.text = EkInitManager.Instance.UserActivity.Coin.ToString();
	}
	
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
        // Commas are stripped because the rising branch writes invariant thousands separators,
        // such as 1,234.
        int currentCoin = int.Parse(coinText.text.Replace(",", ""));
        int newCoin = EkInitManager.Instance.UserActivity.Coin;
        if (currentCoin < newCoin)
        {
            // Rising closes a quarter of the gap per frame, and at least 1: going from 0 to 100
            // shows 25, 43, 57 and so on.
            int differ = (newCoin - currentCoin) / 4;
            if (differ <= 0)
            {
                differ = 1;
            }
            
            currentCoin = currentCoin + differ;
            if (currentCoin > newCoin)
            {
                currentCoin = newCoin;
            }
            coinText.text = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:n0}", currentCoin);
        }
        else if (currentCoin > newCoin)
        {
            // Falling moves exactly one coin per frame and writes digits without separators.
            currentCoin = currentCoin - 1;
            if (currentCoin < newCoin)
            {
                currentCoin = newCoin;
            }
            coinText.text = currentCoin.ToString();
        }
	}
}
