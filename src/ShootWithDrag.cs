using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class ShootWithDrag : MonoBehaviour {
    [SerializeField] private GameObject objectToShoot;
    [SerializeField] private float moveSpeed;//Speed at which the object will travel upon INPUT-TOUCH-DRAG_RELEASE
    private List<GameObject> activeSpawns = new List<GameObject>();
    [Tooltip("The maximum drag amount allowed, will be used to determine the stop time of the rigidbody after being shot." +
        "The bigger the drag amount, the farther the object will go.")]
    [SerializeField] private float maxDragAmount=2;//The maximum amount the user can drag before the distance is cliped, otherwise the object 
                                              //will never stop as the distance the user drags will be immeasurable
    [Tooltip("Mimimum amount of time the rigidbody is allowed to move for")]
    [SerializeField] private float minMoveTime=.2f;//Min amount of time the object will the object's rigid body will stay LINEARLY 
                                            //active before being turned off
    [Tooltip("Maximum amount of time the rigidbody is allowed to move for")]
    [SerializeField] private float maxMoveTime=3;//Max amount of time the object will the object's rigid body will stay LINEARLY 
                                          //active before being turned off
    [SerializeField] private UnityEvent onShootUnityEvent;
    [SerializeField] private UnityEvent onEnableUnityEvent;//Used to display/tell the user to shoot
    /// <summary>
    /// Also set back to true on every enable.
    /// </summary>
    private bool canShoot=true;


    public void EnableShooting()
    {
        canShoot = true;
    }

    public void DisableShooting()
    {
        canShoot = false;
    }


    /* When the user RELEASES the INPUT-TOUCH-DRAG,
     * try to shoot the object at the direction (TouchInputManager.CurrentDragDirection) -The direction that the user dragged at 
     * and the amount (maxDragAmount) that the user dragged - The amount that the user dragged
     *  The object inherits the unit direction and times it by moveSpeed
     * Disregard the start and end point of the drag, as the TouchInputManager normalize the drag accorss the entirity of the screen 
     *for the user's convenience
     */
    void OnEnable()
    {
        // Any drag release shoots; nothing checks where the drag began.
        TouchInputManager.OnSingleTouchDragRelease += Shoot;
        canShoot = true;
        onEnableUnityEvent.Invoke();
    }
    private void Shoot()
    {
        if (!canShoot) return;
       
            // E.g. a drag of 1 with max 2 gives 0.5 s. Drags under 0.4 give 0.2 s and drags of 6
            // or more give 3 s.
            float xMoveTime = Mathf.Clamp(TouchInputManager.CurrentDragAmountWorldSpace / maxDragAmount, minMoveTime, maxMoveTime);
            // The prefab must carry a RingManager. It spawns here using the prefab's own rotation.
            var xObj = Instantiate(objectToShoot, transform.position, objectToShoot.transform.rotation).GetComponent<RingManager>();
            activeSpawns.Add(xObj.gameObject);
            // Speed is fixed, so distance grows only with the move time.
            xObj.Shoot( TouchInputManager.CurrentDragDirection.normalized * moveSpeed, xMoveTime);

        onShootUnityEvent.Invoke();
    }

    void OnDisable()
    {
        // Rings still tracked are removed together with the shooter.
        TouchInputManager.OnSingleTouchDragRelease -= Shoot;
        foreach(GameObject gObj in activeSpawns)
        {
            Destroy(gObj);
        }
        activeSpawns.Clear();
    }

   
}
