using UnityEngine;

/* The arrow that the bow shoots:
 * -Flies with its rigidbody at the velocity it is shot with, facing its flight
 * -Sticks in the first Target that comes within (detectionRadius) and scores its points and coins
 * -Marks a miss once it leaves the screen without a hit
 */
public class ArrowManager : MonoBehaviour
{
    [SerializeField] private float detectionRadius = .25f;//Radius in which the arrow will detect targets
    [SerializeField] private LayerMask layerToDetect;
    private LimitedShotGameManager gameManager;
    private Rigidbody2D rigidB;
    private bool hasHitTarget = false;

    //Called by the bow, which provides the velocity to send the arrow in
    public void ShootArrow(Vector2 velocity)
    {
        rigidB.velocity = velocity;
        transform.right = velocity;
    }

    private void Awake()
    {
        rigidB = GetComponent<Rigidbody2D>();
        GetComponent<DestroyOnBecameInvisible>().OnDestroy += Miss;
    }

    private void OnEnable()
    {
        gameManager = FindObjectOfType<LimitedShotGameManager>();
    }

    private void Update()
    {
        if (hasHitTarget) return;

        foreach (Collider2D col in Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect))
        {
            if (col.GetComponent<Target>())
            {
                HitTarget(col.GetComponent<Target>());
                break;
            }
        }
    }

    /* Stop, stick in the target, and score it as a ring that lands on it does
     */
    private void HitTarget(Target target)
    {
        hasHitTarget = true;
        rigidB.velocity = Vector2.zero;
        transform.parent = target.transform;
        gameManager.AddPoints(target.PointValue);
        CoinManager.AddCoins(target.CoinValue);
        MiniGameManager.Instance.currentShotMiniGame.currentGold += target.CoinValue;
        gameManager.MarkShotImage(true);
    }

    /* Called once the arrow leaves the screen: if it hit nothing, mark the miss
     */
    private void Miss()
    {
        if (hasHitTarget) return;
        gameManager.MarkShotImage(false);
        Destroy(gameObject);
    }
}
