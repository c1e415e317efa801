using UnityEngine;
using UnityEngine.Events;

public class FollowTouchPoint : MonoBehaviour {
    [SerializeField] private GameObject objectToActivate;
    [SerializeField] private UnityEvent onFirstTouch;

    private void OnEnable()
    {
        // Only touch starts are heard. Nothing here deactivates the object again.
        TouchInputManager.OnSingleTouchStart += ActivateObject;
    }

    //Move the object to the touch point once it has been activated from the OnSingleTouchStart
    private void Update()
    {
        // While active, the object follows the touch position every frame.
        if (objectToActivate.activeInHierarchy) objectToActivate.transform.position = TouchInputManager.CurrentTouchPositionWorldSpace;
    }


    /*Upon a touch, enable the object to activate and invoke (onFirstTouch)
     */
    private void ActivateObject()
    {
        objectToActivate.SetActive(true);
        // Fires on every touch start, not only the first.
        onFirstTouch.Invoke();

    }

    private void OnDisable()
    {
        TouchInputManager.OnSingleTouchStart -= ActivateObject;
    }
}
