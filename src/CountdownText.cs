using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// A simple countdown text. When this gameobject is enabled, it begins counting down
/// in seconds. When the countdown reaches 0, a UnityEvent is triggered, and the countdown
/// stops.
/// </summary>
public class CountdownText : MonoBehaviour
{
    [Tooltip("Time in seconds")]
    [SerializeField] private float startTime = 0;
    [SerializeField] private UnityEvent onTimeEnd = null;
    /// <summary>
    /// Needs a Text component on this object.
    /// </summary>
    Text timeText;
    float currentTime;
    bool canCountdown = false;

    public void StartCountdown()
    {
        canCountdown = true;
    }

    private void Awake()
    {
        timeText = GetComponent<Text>();
    }

    private void OnEnable()
    {
        // Enabling only resets the time; StartCountdown must be called before it ticks.
        canCountdown = false;
        currentTime = startTime;
    }

    private void Update()
    {
        if (!canCountdown)
        {
            return;
        }

        currentTime -= Time.deltaTime;
        if (currentTime <= 0)
        {
            canCountdown = false;
            // Clearing the flag first makes the event fire exactly once per countdown.
            onTimeEnd.Invoke();
        }

        // Minutes and zero-padded seconds; 75.2 seconds left shows "1:15".
        timeText.text = string.Format("{0:0}:{1:00}", (int)currentTime / 60, currentTime % 60);
    }
}
