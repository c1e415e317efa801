using UnityEngine.Events;

/// <summary>
/// An event to invoke once a certain number of shots has been taken
/// </summary>
[System.Serializable]
public class ShotNumberEvent
{
    public int ShotNumber;
    public UnityEvent ShotUnityEvent;
}
