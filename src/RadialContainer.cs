using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

/// <summary>
/// This script handles all the calculations for the orbital title screen layout.
/// 
/// It holds a container of transform objects, which can be populated evenly in a radial formation around a given parent transform. 
/// 
/// It carries out most of the animating functionality of the title screen, including rotating the orbit around the center of the world, and scaling objects.
/// 
/// </summary>
public class RadialContainer : MonoBehaviour
{
    [Tooltip("Angle to use if transforms are not spaced evenly")]
    [SerializeField] private float angleTheta = 20; // used if not evenly space transfors is enabled
    [SerializeField] private float radius = 500;
    [SerializeField] private bool spaceTransformsEvenly = true;
    [SerializeField] private Vector2 directionToStartPopulating = Vector2.left;

    [Tooltip("After spreading out the rects, what direction should the parent transform face?")]
    [SerializeField] private Vector2 directionToFaceAfterPopulating = Vector2.left;

    [SerializeField] private TransformNode[] transforms = null;
    
    [Header("Scaling")]
    [SerializeField] private bool scalesUpFocusedTransform = true;
    [SerializeField] private Vector2 focusedScale;

    [Header("Rotating")]
    [SerializeField] private float minViewportYToRotate = 0.5f;
    [SerializeField] private float maxViewportYToRotate = 0.5f;
    [SerializeField] private TransformNode currrentFocusedNode = null;
    [SerializeField] private float spinSpeed = 2;
    [SerializeField] private bool rotatesWithInputSwipe = false;

    private Coroutine spinCo = null;
    
    /// <summary>
    /// Keeps the layout, focus and facing from the first enable when the object is enabled again.
    /// </summary>
    private bool hasCreated = false; //do not populate transforms more than once

    private void OnEnable()
    {
        // Subscribed on every enable and removed in OnDisable, so there is only one subscription
        // while active.
        if(rotatesWithInputSwipe)
            TouchInputManager.OnSingleTouchDragRelease += Rotate;

        if(hasCreated)
            return;

        //populate the radial container
        transform.eulerAngles = Vector3.zero;
        // Nodes must be active here, because ScaleToTarget ignores inactive objects.
        EnableAllTransforms();
        Vector2 dirToPopulate = directionToStartPopulating;

        foreach(TransformNode transformNode in transforms)
        {
            transformNode.transform.localPosition = dirToPopulate.normalized * radius;
            // Evenly spaced, 5 nodes sit 72 degrees apart; otherwise each step is angleTheta.
            dirToPopulate = Quaternion.AngleAxis(spaceTransformsEvenly ? 360f / transforms.Length : angleTheta, Vector3.forward) * dirToPopulate;
        }

        // currrentFocusedNode must be assigned in the inspector before the first enable.
        currrentFocusedNode.Scaler.ScaleToTarget(focusedScale);
        currrentFocusedNode.InvokeOnBecameFocused();

        //point radial container right direction
        transform.right = directionToFaceAfterPopulating;

        hasCreated = true;
    }

    private void Rotate()
    {
        //ignore swipes outside the allowed vertical band of the screen
        if (TouchInputManager.CurrentTouchPositionViewportSpace.y < minViewportYToRotate ||
            TouchInputManager.CurrentTouchPositionViewportSpace.y > maxViewportYToRotate)
            return;

        // The drag's horizontal sign picks the direction.
        Rotate(TouchInputManager.CurrentDragDirection.x > 0); 
    }

    /// <summary>
    /// Rotate left or right based on a bool being true or false
    /// </summary>
    public void Rotate(bool rotatingRight)
    {
        // Only one spin at a time, and not while the focused node is still scaling.
        if (spinCo != null || !currrentFocusedNode.Scaler.DoneScaling)
        {
            return;
        }   

        // Shrinks the old node before focus moves away from it.
        currrentFocusedNode.Scaler.RevertToOriginalScale();

        // Rotating right moves focus to the node's LeftTransform, and left to its RightTransorm.
        currrentFocusedNode = rotatingRight ? currrentFocusedNode.LeftTransform : currrentFocusedNode.RightTransorm;

        currrentFocusedNode.Scaler.ScaleToTarget(focusedScale);

        spinCo = StartCoroutine(SpinToTarget(currrentFocusedNode.transform, rotatingRight));
    }

    private void OnDisable()
    {
        if(rotatesWithInputSwipe)
            TouchInputManager.OnSingleTouchDragRelease -= Rotate;

        if(spinCo != null)
        {
            // Stopping the spin also clears the handle; otherwise every later Rotate call would be
            // refused.
            StopCoroutine(spinCo);
            spinCo = null;
        }
    }

    private IEnumerator SpinToTarget(Transform targetToFocus, bool isSpinningRight)
    {
        Vector2 currentDirection = transform.right;

        //while the target position is not at the center of the screen, rotate toward the target
        while(Mathf.Abs(Camera.main.ScreenToViewportPoint(targetToFocus.position).x - .5f) > .02f 
            || Camera.main.ScreenToViewportPoint(targetToFocus.position).y < .5f)
        {
            // spinSpeed is in degrees per second; the default of 2 turns 2 degrees each second.
            currentDirection = Quaternion.AngleAxis(Time.deltaTime * spinSpeed, isSpinningRight ? Vector3.back : Vector3.forward) * currentDirection;
            transform.right = currentDirection;
            yield return null;
        }
        // Fires only after the target reaches the centre band, not when the spin starts.
        currrentFocusedNode.InvokeOnBecameFocused();

        // Clearing the handle lets the next Rotate call through.
        spinCo = null;
    }

    /// <summary>
    /// Tells all transforms contained in this radial container to reset their current scldd speed
    /// </summary>
    public void ResetTransformScaleSpeeds()
    {
        foreach(TransformNode transformNode in transforms)
        {
            transformNode.Scaler.ResetScaleSpeed();
        }
    }

    /// <summary>
    /// Disables all transforms in this radial container except the focused transform
    /// </summary>
    public void DisableTransformsExceptFocused()
    {
        foreach(TransformNode transformNode in transforms)
        {
            // The focused node stays active while all the others are hidden.
            if(transformNode != currrentFocusedNode)
            {
                transformNode.gameObject.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// Enable all transforms contained in this radial container
    /// </summary>
    public void EnableAllTransforms()
    {
        foreach(TransformNode transformNode in transforms)
        {
            transformNode.gameObject.SetActive(true);
        }
    }
}
