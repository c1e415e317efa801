using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Invokes a unity event whenever this gameobject is disabled
/// </summary>
public class OnDisableInvokeUnityEvent : MonoBehaviour
{
    [SerializeField] private UnityEvent unityEvent = null;

    private void OnDisable()
    {
        // Also fires when the object is destroyed or its scene unloads.
        unityEvent.Invoke();
    }
}
