/*
 * Raises OnDestroy when this object's renderer stops being visible to any camera.
 */
using UnityEngine;

public class DestroyOnBecameInvisible : MonoBehaviour {
    public delegate void Destroy();
    public event Destroy OnDestroy;

    public void OnBecameInvisible()
    {
        if(OnDestroy!=null)OnDestroy();
    }
}
