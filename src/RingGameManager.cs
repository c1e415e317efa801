/*
 * Exposes the first awakened instance through a static field; enabling it does nothing.
 */
using UnityEngine;

public class RingGameManager : MonoBehaviour {
    public static RingGameManager Instance;
    private float currentPoints;
    private void Awake()
    {
        if (Instance == null) Instance = this;
    }

    private void OnEnable()
    {
       
    }
}
