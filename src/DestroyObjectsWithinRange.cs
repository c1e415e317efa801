using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class DestroyObjectsWithinRange : MonoBehaviour {
    private bool canDestroy;
    [SerializeField]private float detectionRadius=.5f;//The radius to detect objects that will be destroyed
    [SerializeField] private LayerMask layerToDetect;//Layer of objects to detect
    [SerializeField] private UnityEvent onDestroy;//Method/s to be invoked after an object is destroyed
	
	void Update () {
        // Does nothing until EnableDestroyAfterTime's delay has passed. After that it stays on for
        // good.
        if (!canDestroy) return;

        Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, detectionRadius, layerToDetect);

        foreach (Collider2D col in cols)
        {
            Destroy(col.gameObject);
            // Fires once per collider found, so an object with two colliders in range triggers it
            // twice.
            onDestroy.Invoke();
        }
	}


    /* Enable destroy after delay
     */
    public void EnableDestroyAfterTime(float startDelay)
    {
        StartCoroutine(EnableDestroyCo(startDelay));
    }


    //Delay
    IEnumerator EnableDestroyCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        canDestroy = true;
    }
}
