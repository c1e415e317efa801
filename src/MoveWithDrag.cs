using UnityEngine;
using UnityEngine.Events;


public class MoveWithDrag : MonoBehaviour {
    bool canMove = false;
    void OnEnable()
    {
        TouchInputManager.OnSingleTouchDrag+=Move;
    }


    void Move()
    {
    
    }
}
