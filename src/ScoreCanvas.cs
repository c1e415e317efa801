using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles displaying the game score and the wait to unlock within the planet scene
/// </summary>
public class ScoreCanvas : MonoBehaviour
{
    /// <summary>
    /// Instance reference for planet score canvas
    /// </summary>
    public static ScoreCanvas Instance;

    public Text scoreText;
    public Text goldText;
    public Text waitTimeText;

    /// <summary>
    /// Sets the instance reference if none is set yet
    /// </summary>
    private void Awake()
    {
        if (Instance == null) { Instance = this; }
    }
}
