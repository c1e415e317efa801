/*
 * Each frame pins transformToRotate and every direct child onto transformToFollow, then turns
 * transformToRotate to face the UI rect; Activate only raises its event.
 */
using UnityEngine;
using UnityEngine.Events;

public class RotateToFaceUIRect : MonoBehaviour {
    [SerializeField] private Transform transformToFollow;
    [SerializeField] private RectTransform rectToFace;
    [SerializeField] private Transform transformToRotate;
    [SerializeField] private UnityEvent onActivateUnityEvent;
    [SerializeField] private float activeTime = 1;
	
	void Update () {
        transformToRotate.position = transformToFollow.position;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).position = transformToFollow.position;
        }
        // Only X and Y are used, so the forward vector lies in the XY plane with zero Z.
        transformToRotate.forward =((Vector2)rectToFace.position - (Vector2)transformToRotate.position).normalized;
	}

    public void Activate()
    {
        onActivateUnityEvent.Invoke();
    }
}
