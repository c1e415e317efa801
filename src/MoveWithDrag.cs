/*
 * Drags this object to follow the touch point, but only during touches that began on its own
 * collider.
 */
using UnityEngine;
using UnityEngine.Events;


public class MoveWithDrag : MonoBehaviour {
    bool canMove = false;
    void OnEnable()
    {
        TouchInputManager.OnSingleTouchStart+=CheckIfTouchIsOnObject;
        TouchInputManager.OnSingleTouchDrag+=Move;
    }

    void OnDisable()
    {
        TouchInputManager.OnSingleTouchStart-=CheckIfTouchIsOnObject;
        TouchInputManager.OnSingleTouchDrag-=Move;
    }

    //The object can be moved only by a touch that starts on its collider
    void CheckIfTouchIsOnObject()
    {
        // Reset on every touch start, so a touch beginning off the object leaves it still; the
        // zero-radius overlap tests just the touch point.
        canMove = false;
        foreach (var col in Physics2D.OverlapCircleAll(TouchInputManager.CurrentTouchPositionWorldSpace, 0))
        {
            if (col == GetComponent<Collider2D>()) canMove = true;
        }
    }


    void Move()
    {
        if (canMove) transform.position = TouchInputManager.CurrentTouchPositionWorldSpace;
    }
}
