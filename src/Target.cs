/*
 * Holds a collider reference plus point and coin values; RingManager reads PointValue and
 * CoinValue when a ring lands on this target, adding them to score and gold.
 */
using UnityEngine;

public class Target : MonoBehaviour {
    [SerializeField]private Collider2D collider;
    [SerializeField] private int pointValue;
    [SerializeField] private int coinValue;

    public Collider2D Collider
    {
        get
        {
            return collider;
        }

        set
        {
            collider = value;
        }
    }

    public int PointValue
    {
        get
        {
            return pointValue;
        }

        set
        {
            pointValue = value;
        }
    }

    public int CoinValue
    {
        get
        {
            return coinValue;
        }

        set
        {
            coinValue = value;
        }
    }
}
