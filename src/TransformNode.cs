using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A node in the radial menu. Knows what its adjacent nodes are, and can scale itself
/// </summary>
public class TransformNode : MonoBehaviour
{
    public TransformNode LeftTransform;
    public TransformNode RightTransorm;
    public ScaleToTargetScale Scaler;

    /// <summary>
    /// Assigned in the inspector and invoked by RadialContainer when this node takes focus.
    /// </summary>
    [SerializeField] private UnityEvent onBecameFocused;
    [SerializeField] private bool staysUpright = true;

    public void InvokeOnBecameFocused()
    {
        onBecameFocused.Invoke();
    }

    private void Update()
    {
        // Cancels the parent's spin so the node keeps facing upright.
        if(staysUpright)
            transform.right = Vector3.right;
    }
}
