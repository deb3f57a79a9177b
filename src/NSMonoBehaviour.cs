/*
 * Base component that gives subclasses a serialized Logger and helpers to restore a Rigidbody,
 * colliders and the local transform to default values.
 */
using ZenleVia.Loggers;
using UnityEngine;

public class NSMonoBehaviour : MonoBehaviour
{
    [field: SerializeField, Header("Logger")] protected ZenleVia.Loggers.Logger Logger { get; private set; }

    protected void ResetRigidbody()
    {
        if (TryGetComponent(out Rigidbody rb))
        {
            rb.isKinematic = false;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
        }
    }

    protected void ResetColliders()
    {
        // Runs only when this object has a Collider, then re-enables it and any colliders on
        // active children.
        if (TryGetComponent(out Collider col))
        {
            foreach (var childCol in col.GetComponentsInChildren<Collider>())
            {
                childCol.enabled = true;
            }
        }
    }

    protected void ResetTransform()
    {
        transform.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
        transform.localScale = Vector3.one;
    }
}
