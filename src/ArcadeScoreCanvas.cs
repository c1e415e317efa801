using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Handles displaying the game score within the arcade scene
/// </summary>
public class ArcadeScoreCanvas : MonoBehaviour
{
    /// <summary>
    /// Instance reference for arcade score canvas
    /// </summary>
    public static ArcadeScoreCanvas Instance;

    /// <summary>
    /// Assigned in the inspector; this script never writes to either text.
    /// </summary>
    public Text scoreText;
    public Text goldText;

    /// <summary>
    /// Sets the instance reference if none is set yet
    /// </summary>
    private void Awake()
    {
        // The first instance to wake keeps the reference; any later instances are never assigned.
        if (Instance == null) { Instance = this; }
    }
}
