using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class RingManager : MonoBehaviour {
    private LimitedShotGameManager gameManager;
    [SerializeField] private float detectionRadius=2f;//Radius in which the ring will detect targets
    [SerializeField] private LayerMask layerToDetect;
    /* Variable used to adjust when  if the Ring is close enough to hit the target
     * -> Used for determining whether or not it is close enough to hit 
     * -> IF TRUE:
     *      ->Move it the rest of the way
     * */
    [SerializeField] private float distanceThresholdForHit = .2f;
    /* Variable used to adjust  if the target is close enough to DEFLECT the target
    * -> Used for determining how close the ring should be for deflection 
    * -> IF TRUE:
     *      ->Send it in an opposite direction 
    * */
    [SerializeField] private float distanceThresholdForRicochet = .5f;
    [SerializeField] private UnityEvent OnHitUnityEvent;
    [SerializeField] private UnityEvent OnRightRicochetUnityEvent;
    [SerializeField] private UnityEvent OnLeftRicochetUnityEvent;
    [SerializeField] private float ricochetMoveTime = .75f;//time the ring will travel in ricochet direction
    [SerializeField] private float ricochetMoveSpeed =5;//Speed at which the ring will travel in ricochet direction
    [SerializeField] private int targetSortOrder = 1;//the sort order that the target (that was hit), will be set to
    [SerializeField] private float lifeSpan=3;
    [Tooltip("Time.delta multiplier when lerping to target position once distance threshold has been reached")]
    [SerializeField] private float targetLerpSpeed=2;
    private Rigidbody2D rigidB;
    private SpriteRenderer targetSpriteRen;
    private RotateToFaceUIRect targetRotate;
    private Target targetHit;
    private bool hasHitTarget = false;

    //Called by the ring's toss mechanic, which provides the velocity to send the object in, with a stop time 
    public void Shoot(Vector2 velocity, float stopTime)
    {
        // Also used for ricochets. Each call starts a new Stop timer.
        rigidB.velocity = velocity;
        StartCoroutine(Stop(stopTime));
    }

    /* Sets the sort order of the (targetSpriteRen) to (targetSortOrder)
     */
    public void SetTargetSortOrder()
    {
        if(targetSpriteRen)
        targetSpriteRen.sortingOrder = targetSortOrder;
    }

    /* Called once the ring has reached the intiial target 
     */
    public void ActivateTarget()
    {
        if(targetRotate)
        targetRotate.Activate();
        if(targetHit)
        {
            gameManager.AddPoints(targetHit.PointValue);
            CoinManager.AddCoins(targetHit.CoinValue);
            // Also added to the running game's currentGold for the score canvas.
            MiniGameManager.Instance.currentShotMiniGame.currentGold += targetHit.CoinValue;
        }
        gameManager.FillSlider();
        gameManager.ResetRenderSortOrders();
        gameManager.ScaleTargetsDown();
        // MarkShotImage(true) starts the shot cycle. Destroy is deferred, so the calls above all
        // finish first.
        gameManager.MarkShotImage(true);
        Destroy(gameObject);
    }

    private void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
    }

    private void OnEnable()
    {
        // Uses the first LimitedShotGameManager found in the scene.
        gameManager =FindObjectOfType<LimitedShotGameManager>();
    }


    private void Update()
    {
        if(rigidB.velocity==Vector2.zero && !hasHitTarget)
        {
            StartCoroutine(DestroyAfterTime(1));
        }
    }


    /* Stops the ring's RigidBody velocity after (stopTime) seconds
     */
    IEnumerator Stop(float stopTime)
    {
        yield return new WaitForSeconds(stopTime);
        // Targets are only checked once the ring has been stopped.
        rigidB.velocity = Vector2.zero;
        DetectTargets();
    }


    /* Called in (Stop) after the ring stops,
     * detects targets in specified radius and either moves to the closest one or ricochets off it.
     */
    private void DetectTargets()
    {
        Collider2D[] hits = Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect);
        if (hits.Length > 0)
        {
            // Closest is measured centre to centre, not to the collider's edge.
            Collider2D closest = hits[0];
            float distance = (closest.transform.position - transform.position).magnitude;
            foreach (Collider2D col in hits)
            {
                if ((col.transform.position - transform.position).magnitude < distance)
                {
                    closest = col;
                    distance = (closest.transform.position - transform.position).magnitude;
                }
            }
            // With defaults, under 0.2 is a hit and 0.2 to 0.5 is a ricochet. Beyond that nothing
            // happens here.
            if ((closest.transform.position - transform.position).magnitude < distanceThresholdForHit)
            {
                if (closest.GetComponent<SpriteRenderer>())
                {
                    targetSpriteRen = closest.GetComponent<SpriteRenderer>();
                }
                // The collider's transform must have a parent.
                if (closest.transform.parent.GetComponentInChildren<RotateToFaceUIRect>())
                {
                    targetRotate = closest.transform.parent.GetComponentInChildren<RotateToFaceUIRect>();
                }
                if (closest.GetComponent<Target>())
                {
                    targetHit = closest.GetComponent<Target>();
                }
                OnHitUnityEvent.Invoke();
                StartCoroutine(LerpToTarget(closest.transform));
            } else if((closest.transform.position - transform.position).magnitude < distanceThresholdForRicochet)
            {
                // A target to the left gives the right ricochet. The ring is pushed straight away
                // from the target.
                if((closest.transform.position - transform.position).x < 0)
                {
                    OnRightRicochetUnityEvent.Invoke();
                } else
                {
                    OnLeftRicochetUnityEvent.Invoke();
                }
                // This calls Stop again, so DetectTargets reruns after ricochetMoveTime.
                Shoot((transform.position - closest.transform.position).normalized * ricochetMoveSpeed, ricochetMoveTime);
            }
        }
    }

    /* Lerp to the target's position and activate the target
     */
    IEnumerator LerpToTarget(Transform target)
    {
        // Set first, so Update no longer treats the ring as a miss.
        hasHitTarget = true;
        // Unity's Vector3 equality uses a small tolerance, which lets the lerp loop end.
        while(transform.position != target.position)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * targetLerpSpeed);
            yield return null;
        }
        ActivateTarget();
    }

    /* Destroy if no target has been hit in a certain amount of time
     */
    IEnumerator DestroyAfterTime(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameManager.ScaleTargetsDown();
        gameManager.MarkShotImage(hasHitTarget);
        // hasHitTarget is false here unless a hit began during the delay.
        if (gameObject) Destroy(gameObject);
    }
}
