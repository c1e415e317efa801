using UnityEngine;

/// <summary>
/// Reads the single touch each frame (mouse button 0, which Unity also feeds from a touch) and tells its listeners
/// when the touch starts, each frame it is dragged from where it began, and when it is released after a drag
/// </summary>
public class TouchInputManager : MonoBehaviour
{
    public delegate void SingleTouch();
    public static event SingleTouch OnSingleTouchStart;
    public static event SingleTouch OnSingleTouchDrag;
    public static event SingleTouch OnSingleTouchDragRelease;

    public static Vector2 CurrentTouchPositionWorldSpace;
    public static Vector2 CurrentTouchPositionViewportSpace;
    public static Vector2 CurrentDragDirection;//The current world position less the world position where the touch began
    public static float CurrentDragAmountWorldSpace;

    private Vector2 touchStartPositionWorldSpace;
    private bool hasDragged;

    private void Update()
    {
        if (!Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0) && !Input.GetMouseButtonUp(0)) return;

        CurrentTouchPositionWorldSpace = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        CurrentTouchPositionViewportSpace = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            touchStartPositionWorldSpace = CurrentTouchPositionWorldSpace;
            hasDragged = false;
            if (OnSingleTouchStart != null) OnSingleTouchStart();
        }
        else if (Input.GetMouseButton(0) && CurrentTouchPositionWorldSpace != touchStartPositionWorldSpace)
        {
            CurrentDragDirection = CurrentTouchPositionWorldSpace - touchStartPositionWorldSpace;
            CurrentDragAmountWorldSpace = CurrentDragDirection.magnitude;
            hasDragged = true;
            if (OnSingleTouchDrag != null) OnSingleTouchDrag();
        }

        if (Input.GetMouseButtonUp(0) && hasDragged)
        {
            hasDragged = false;
            if (OnSingleTouchDragRelease != null) OnSingleTouchDragRelease();
        }
    }
}
