using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Handles the animations will be found within the titles scene. 
/// The animations include clouds moving, the stars and data dots sparkling, and animations for the title scene etc.
/// Idle and zoom animations are used to move the background starfield depending on the title pages parameters
/// </summary>
public class CanvasAnimManager : MonoBehaviour
{
    /// <summary>
    /// Must sit on the same object; the parameters "Idle" and "Zoom" must exist on its controller.
    /// </summary>
    private Animator anim;

    [SerializeField] private UnityEvent onZoomInUnityEvent = null;
    [SerializeField] private UnityEvent onZoomOutUnityEvent = null;

    void Awake()
    {
        anim = GetComponent<Animator>();
        // Zoom starts at zero on every load, whatever the controller's default value is.
        SetZoomFloat(0);
    }

    public void InvokeOnZoomIn()
    {
        onZoomInUnityEvent.Invoke();
    }

    public void InvokeOnZoomOut()
    {
        onZoomOutUnityEvent.Invoke();
    }

    /// <summary>
    /// Sets the idle animation
    /// </summary>
    public void SetIdle(bool isIdle)
    {
        anim.SetBool("Idle", isIdle);
    }

    /// <summary>
    /// Sets the zoom animation based on a parameter assigned to the animator
    /// </summary>
    public void SetZoomFloat(float newValue)
    {
        anim.SetFloat("Zoom", newValue);
    }

    /// <summary>
    /// Toggling the animator off and on restarts it from its default state.
    /// </summary>
    public void RestartAnim()
    {
        anim.enabled = false;
        anim.enabled = true;
    }
}
