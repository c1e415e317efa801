using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds simple functions for the in-game options menu
/// </summary>
public class OptionsManager : MonoBehaviour
{
    /// <summary>
    /// Reloads the current scene
    /// </summary>
    public void Restart()
    {
        // Loading by name rebuilds the scene and discards its runtime state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
