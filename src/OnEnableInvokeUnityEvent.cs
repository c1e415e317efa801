using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Invokes a unity event whenever this gameobject is enabled
/// </summary>
public class OnEnableInvokeUnityEvent : MonoBehaviour
{
	[SerializeField] private UnityEvent unityEvent = null;
	
	private void OnEnable()
	{
		// Fires on every activation, including the first one after loading.
		unityEvent.Invoke();
	}
}
