/*
 * Animates this object's local scale toward a target by lerping each frame at currentScaleSpeed
 * until it is within 0.05 of it, and exposes DoneScaling so callers can wait. Only one scaling
 * coroutine runs at a time: requests made while one is running, or while the object is inactive,
 * are dropped. Enabling and disabling the object reset the running state.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Scales gameobject to specified scale, at a specified speed
/// </summary>
public class ScaleToTargetScale : MonoBehaviour
{
    [SerializeField] private float originalScaleSpeed = 2;
    [SerializeField] private Vector2 originalScale = Vector2.one;

    public bool DoneScaling { get; private set; }
    private float currentScaleSpeed;

    Coroutine scaleCo = null;

    /// <summary>
    /// Scales the local scale of this transform to an amount
    /// </summary>
    public void ScaleToTarget(float scaleMultiplier)
    {
        // The multiplier applies to the scale at coroutine start, so 2 on a scale of 1.5 targets
        // 3.
        if (gameObject.activeInHierarchy && scaleCo == null)
        {
            scaleCo = StartCoroutine(ScaleToTargetCo(scaleMultiplier));
        }
    }

    public void ScaleToTarget(Vector2 targetScale)
    {
        if (gameObject.activeInHierarchy && scaleCo == null)
        {
            scaleCo = StartCoroutine(ScaleToTargetCo(targetScale));
        }
    }

    /// <summary>
    /// Reverts this transform back to its original scale
    /// </summary>
    public void RevertToOriginalScale()
    {
        ScaleToTarget(originalScale);
    }

    /// <summary>
    /// Change the scale speed
    /// </summary>
    public void SetScaleSpeed(float newSpeed)
    {
        currentScaleSpeed = newSpeed;
    }

    public void SetScaleImmidiate(float scale)
    {
        transform.localScale = new Vector2(scale, scale);
    }

    /// <summary>
    /// Revert to orignial scale speed
    /// </summary>
    public void ResetScaleSpeed()
    {
        currentScaleSpeed = originalScaleSpeed;
    }

    private IEnumerator ResetCo(float delay)
    {
        yield return new WaitForSeconds(delay);
        ResetScaleSpeed();
    }

    private void Start()
    {
        // The speed is zero until Start copies originalScaleSpeed; SetScaleSpeed then overrides it
        // until ResetScaleSpeed is called.
        ResetScaleSpeed();
    }

    private void OnEnable()
    {
        // Unity stops coroutines when the object deactivates, so the flags are cleared here to let
        // scaling start again.
        DoneScaling = true;
        scaleCo = null;
    }

    private void OnDisable()
    {
        if (scaleCo != null)
            StopCoroutine(scaleCo);
        DoneScaling = true;
        scaleCo = null;
    }
    private IEnumerator ScaleToTargetCo(float scaleMultiplier)
    {
        DoneScaling = false;
        Vector2 targetScale = transform.localScale * scaleMultiplier;

        while (((Vector2)transform.localScale - targetScale).magnitude > .05f)
        {
            // Lerp moves a fraction of the remaining gap each frame, easing out; at speed 2 and 60
            // fps it closes about 3.3% per frame.
            transform.localScale = Vector2.Lerp(transform.localScale, targetScale, Time.deltaTime * currentScaleSpeed);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }

    private IEnumerator ScaleToTargetCo(Vector2 targetScale)
    {
        DoneScaling = false;

        while (((Vector2)transform.localScale - targetScale).magnitude > .05f)
        {
            transform.localScale = Vector2.Lerp(transform.localScale, targetScale, Time.deltaTime * currentScaleSpeed);
            yield return null;
        }

        DoneScaling = true;
        scaleCo = null;
    }
}
