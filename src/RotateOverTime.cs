/*
 * Spins the chosen axes at rotationMultiplier degrees per second until each reaches maxRotation,
 * leaving the other axes untouched.
 */
using UnityEngine;
using UnityEngine.Events;

public class RotateOverTime : MonoBehaviour
{
    [SerializeField] private bool rotateAboutX;
    [SerializeField] private bool rotateAboutY;
    [SerializeField] private bool rotateAboutZ;
    [Tooltip("The amount to mulitply Time.DeltaTime by to get rotation")]
    [SerializeField] private float rotationMultiplier=50;
    [SerializeField] private float minRotation=-180;
    [SerializeField] private float maxRotation=50;
    // Update is called once per frame
    void Update ()
    {
        // DeltaAngle(0, a) maps an Euler angle into the -180..180 range so the clamp can use
        // negative bounds; e.g. 350 reads as -10, and at multiplier 50 it climbs to 50 after about
        // 1.2 seconds, then stays there.
        transform.eulerAngles = new Vector3(rotateAboutX? (Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.x) + Time.deltaTime * rotationMultiplier, minRotation, maxRotation)) : transform.eulerAngles.x,
            rotateAboutY ? (Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.y) + Time.deltaTime * rotationMultiplier, minRotation, maxRotation)) : transform.eulerAngles.y,
             rotateAboutZ ? (Mathf.Clamp(Mathf.DeltaAngle(0, transform.eulerAngles.z) + Time.deltaTime * rotationMultiplier, minRotation, maxRotation)) : transform.eulerAngles.z);
    }
}
