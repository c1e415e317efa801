using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Keeps track of the currently destuyed/cleaned up objects. When a certain amount is reached, it
/// trigger the OnRoundFinish event and outputs the percentage cleaned done.
/// </summary>
public class TrackObjectsDestroyed : MonoBehaviour
{
    [SerializeField] private GameObject objectsToDestroy = null;
    [SerializeField] private float maxObjects = 60;

    private float currentNumberDestroyed;

    GameObject currentObjects;
    public event Round OnRoundFinish;

    /// <summary>
    /// Tells cleanup script when a round is finished, passing the percentage cleaned.
    /// </summary>
    public delegate void Round(float percentage);

    /// <summary>
    /// Add one to the number of objects destroyed.
    /// </summary>
    public void AddToNumberDestroyed()
    {
        currentNumberDestroyed++;
    }

    private void OnEnable()
    {
        // Each enable resets the count and spawns a fresh copy of the objects.
        currentNumberDestroyed = 0;
        currentObjects = Instantiate(objectsToDestroy, transform.position, objectsToDestroy.transform.rotation);
    }

    private void OnDisable()
    {
        // Destroys the spawned copy, not the prefab.
        Destroy(currentObjects);
    }

    private void Update()
    {
        //if all objects are destroyed, finish the round
        if(currentNumberDestroyed == maxObjects && OnRoundFinish != null)
        {
            // Exact float match; this fires on every frame while the count equals maxObjects.
            OnRoundFinish(100f);
        }   
    }

    /// <summary>
    /// Calculates the percentage of a boss area cleaned, and then fires an event to let the BossCleanup script know.
    /// </summary>
    public void CalculatePercentageDestroyed()
    {
        // 45 of 60 destroyed gives 75.
        float percentage = (currentNumberDestroyed / maxObjects) * 100;

        //returns the percentage the player cleaned up to the cleanup script
        if (OnRoundFinish != null)
        {
            OnRoundFinish(percentage);
        }

        print("PERCENTAGE CLEANED: " + percentage);
    }


}
