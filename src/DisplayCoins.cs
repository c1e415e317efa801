/*
 * Shows the PlayerPrefs coin count, default 0, in this object's Text every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisplayCoins : MonoBehaviour
{
    private Text coinText;

    void Awake()
    {
        coinText = GetComponent<Text>();    
    }

    void Update()
    {
        coinText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }
}
