using UnityEngine;

/// <summary>
/// Holds functions used to check if a specified time has passed
/// </summary>
public class TimeStampUnlock : MonoBehaviour
{
    /// <summary>
    /// Checks if a passed in time from playerpref has passed or not
    /// </summary>
    public bool CheckIfTimeStampHasPassed(string unlockTimeStampString)
    {
        // An empty string means no timestamp was stored, which counts as not yet passed.
        if(unlockTimeStampString.Length == 0)
            return false;

        // Parsed with the current culture, matching DateTime.ToString when the timestamp was
        // written.
        System.DateTime targetUnlockTime = System.Convert.ToDateTime(unlockTimeStampString);
        return System.DateTime.Now >= targetUnlockTime;
    }

    /// <summary>
    /// Return the time left before the wait timer is over
    /// </summary>
    public System.TimeSpan GetTimeSpanLeft(string unlockTimeStampString)
    {
        // Needs a parseable timestamp; an empty string throws a FormatException.
        System.DateTime targetUnlockTime = System.Convert.ToDateTime(unlockTimeStampString);        
        // Clamped so that a time already passed reports zero instead of a negative span.
        return (targetUnlockTime - System.DateTime.Now > System.TimeSpan.Zero) ? targetUnlockTime - System.DateTime.Now : System.TimeSpan.Zero;
    }

}
