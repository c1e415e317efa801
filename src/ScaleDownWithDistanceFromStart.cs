/*
 * Shrinks the object as it moves away from where it was last enabled.
 */
using UnityEngine;

public class ScaleDownWithDistanceFromStart : MonoBehaviour {
    private Vector2 startingPosition;
    [SerializeField] private float scaleSpeed=1;//The speed at which the object will be scaled
    private Vector2 startingScale;
    private void OnEnable()
    {
        startingPosition = transform.position;
        startingScale = transform.localScale;
    }

    private void Update()
    {
        // Divides the starting scale by one plus the scaled distance; e.g. speed 1 and distance 1
        // gives half scale.
        transform.localScale = startingScale/(1+(((Vector2)transform.position - startingPosition)* scaleSpeed).magnitude);
    }
}
