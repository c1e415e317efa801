using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

/* Manages the bow mechanic by :
 * -This is done by getting each INPUT-TOUCH-DRAG-RELEASED, making sure the the first touch is 
 * over the arrow's collider on screen, moving the arrow accordingly.
 * -Instantiating the (arrowToShoot) on INPUT-TOUCH-DRAG-RELEASED
 */
public class BowManager : MonoBehaviour
{    
    [SerializeField] private GameObject arrowToPull;//Arrow that will be pulled when the user has INPUT-TOUCH-DRAG-PRESSED
    [SerializeField] private float minArrowHeight = -.25f; //Minimum amount the arrow can travel downwards possibly/ should be equal to the original position of the arrow minus movement distance
    [SerializeField] private float maxArrowHeight =1.5f;//Max amount the arrow can trave upwards possibly /should be equal to reality
    [SerializeField] private Vector2 originalPositionOfArrow;//The initial position in LOCAL space that the arrow is set to
    [SerializeField] private float minShootSpeed=10;//Minimum shoot speed
    [SerializeField] private float maxShootSpeed = 20;//Maximum shoot speed
    [SerializeField] private float bowTurnDamping = .2f;
    [SerializeField] private GameObject arrowToShoot;//Actual arrow prefab that will be shot. Tied to (arrowToPull)
    [SerializeField] private UnityEvent OnShootUnityEvent;
    [SerializeField] private UnityEvent OnNewArrowReturnUnityEvent;
    [SerializeField] private UnityEvent OnEnableUnityEvent;
    private List<GameObject> activeSpawns = new List<GameObject>();
    private bool movementEnabled;
    private Collider2D arrowCollider;
    private Transform arrowTransform;
    private Animator anim;
    public delegate void Shoot();
    /// <summary>
    /// Static, so every BowManager shares it; it fires before the arrow is spawned.
    /// </summary>
    public static event Shoot OnShoot;

    /// <summary>
    /// Wrapper so scene objects can raise OnNewArrowReturnUnityEvent, as the event itself is
    /// private.
    /// </summary>
    public void OnNewArrowInvoke()
    {
        OnNewArrowReturnUnityEvent.Invoke();
        
    }

    /* Upon enabling :
     * -Sets the arrows (localPosition) to the (originalPositionOfArrow)
     * -Subscribes to the following callbacks
     * TouchInputManager()->OnSingleTouchStart->CheckIfRectContainsPoint
     * TouchInputManager()->OnSingleTouchDrag->Move
     * TouchInputManager()->OnSingleTouchDragRelease->ShootArrow
     */
    void OnEnable()
    {        
        // References are fetched on each enable, before the touch callbacks below are added and
        // can use them.
        arrowTransform =arrowToPull.transform;
        arrowCollider=arrowToPull.GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
        // Each enable puts the pulled arrow back at its rest position.
        arrowTransform.localPosition = originalPositionOfArrow;
        TouchInputManager.OnSingleTouchStart += CheckIfRectContainsPoint;
        TouchInputManager.OnSingleTouchDrag += Move;
        TouchInputManager.OnSingleTouchDragRelease += ShootArrow;
        OnEnableUnityEvent.Invoke();
    }


    /* -Check if the arrow's collider contains the initial touch point at beginning of drag
     * -If the arrow's collider DOES contain the initial point, enable the movement bool
     * Conditions: checks the colliders overlapping the static CurrentTouchPositionWorldSpace(static reference from TouchInputManager).
     * If the arrow's collider is among them, the arrow can be moved
     */
    void CheckIfRectContainsPoint()
    {
        // A zero radius tests only the exact touch point. Every collider under it is returned, so
        // the loop must pick out the arrow's own collider.
        var collisions = Physics2D.OverlapCircleAll(TouchInputManager.CurrentTouchPositionWorldSpace, 0);
        foreach(var col in collisions)
        {
            if(col==arrowCollider)
            {
                // Only set here and only cleared in DisableMovement after a shot.
                movementEnabled = true;
                break;
            }
        }
        
    }


    /* -Move the arrow according the current drag direction/amount it has been displaced
     
    */
    void Move() {
        if (!movementEnabled) return;
        // The bow turns only while the drag points mostly downward, and it turns to face away from
        // the drag. At 60 fps with the 0.2 damping, each frame covers about 1/12 of the remaining
        // turn.
        if(TouchInputManager.CurrentDragDirection.y<-.5f)
        transform.right =Vector2.Lerp(transform.right,-TouchInputManager.CurrentDragDirection,Time.deltaTime/ bowTurnDamping);
        // Only local x changes and y is kept. The new x is original.x - up.x * dragY * amount,
        // e.g. 0 - 1 * -1 * 1.2 = 1.2.
        arrowTransform.localPosition =new Vector2( (originalPositionOfArrow - (Vector2)arrowTransform.up * TouchInputManager.CurrentDragDirection.normalized.y  // Set the transform's local position to the original position,
                                    * TouchInputManager.CurrentDragAmountWorldSpace).x,arrowTransform.localPosition.y);                                // -(xTransform.up* xDragdirection.normalized.y * xDragAmount)
        // Both bounds apply to the local x just set.
        if(arrowTransform.localPosition.x< minArrowHeight)                                         //The result is clamped between {minArrowHeight,maxArrowHeight}
            arrowTransform.localPosition = new Vector2( minArrowHeight, arrowTransform.localPosition.y);
            if (arrowTransform.localPosition.x> maxArrowHeight)
            arrowTransform.localPosition = new Vector2( maxArrowHeight, arrowTransform.localPosition.y);
        
    }


    /*On drag release
     * -Check if drag has been validated
     * -Instantiate the arrow to shoot at the position of the arrowToPull -AND give it the appropriate velocity
     * -Disable movement
     */
    void ShootArrow()
    {
        if (!movementEnabled) return;

        // Listeners run only for drags that began on the arrow, and they run before the arrow
        // exists.
        OnShootUnityEvent.Invoke();

        if(OnShoot!=null)
        OnShoot();

        ArrowManager xArrow = Instantiate(arrowToShoot, arrowToPull.transform.position, Quaternion.identity).GetComponent<ArrowManager>();
        // Speed is minShootSpeed * drag amount, clamped. With defaults, a drag of 1.5 gives 15, a
        // drag under 1 gives 10 and a drag over 2 gives 20.
        xArrow.ShootArrow(arrowToPull.transform.right * Mathf.Clamp(minShootSpeed * TouchInputManager.CurrentDragAmountWorldSpace, minShootSpeed,maxShootSpeed));
        // Tracked so OnDisable can remove arrows still in the scene.
        activeSpawns.Add(xArrow.gameObject);
        DisableMovement();
    }

   
    /*
     * Simple method to disable movement after Turn
     */
    private void DisableMovement()
    {
        movementEnabled = false;
    }

    void OnDisable()
    {
        // Must mirror OnEnable, since the static events would otherwise keep calling a disabled
        // bow.
        TouchInputManager.OnSingleTouchStart -= CheckIfRectContainsPoint;
        TouchInputManager.OnSingleTouchDrag -= Move;
        TouchInputManager.OnSingleTouchDragRelease -= ShootArrow;
        foreach(GameObject xSpawn in activeSpawns)
        {
            Destroy(xSpawn);
        }
        activeSpawns.Clear();
    }
}
