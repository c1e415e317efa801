using UnityEngine;

/// <summary>
/// Keeps the player's coin total in the playerprefs, where DisplayCoins reads it
/// </summary>
public static class CoinManager
{
    public static void AddCoins(int amount)
    {
        PlayerPrefs.SetInt("Coins", PlayerPrefs.GetInt("Coins", 0) + amount);
    }
}
