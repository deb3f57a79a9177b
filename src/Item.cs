/*
 * Pooled pickup with a Rigidbody that can be pulled toward the player. OnEnable restores physics,
 * colliders, item function and pull strength each time the item is reactivated. When
 * BaseMoveTowardPlayer is set, FixedUpdate pulls it toward GameManager's player with a slowly
 * growing strength. MoveTowardPlayer freezes the item for collection, and ResetForPool clears it
 * for reuse.
 */
using System.Security.Cryptography;
using UnityEngine;
using ZenleVia.ObjectPools;

public class Item : NSMonoBehaviour, IPoolableMonoBehaviour
{
    [SerializeField] private float magneticStrength = 30f;

    [SerializeField] private bool BaseMoveTowardPlayer = false;

    [SerializeField] protected AbstractItemFunction itemFunction;

    private bool isBeingCollected = false;
    private float acceleration = 1/100f;

    private Rigidbody rb;
    private Collider[] colliders;

    private float currentMagneticStrength;

    [field: SerializeField] public bool UsePool { get; set; }
    [field: SerializeField] public GameObject PoolPrefab { get; set; }

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        colliders = GetComponents<Collider>();
    }

    private void OnEnable()
    {
        rb.isKinematic = false;
        rb.velocity = Vector3.zero;

        foreach(var col in colliders)
        {
            col.enabled = true;
        }

        itemFunction.enabled = true;
        isBeingCollected = false;
        currentMagneticStrength = magneticStrength;
    }

    private void FixedUpdate()
    {
        if(!BaseMoveTowardPlayer)
        {
            return;
        }

        if (!isBeingCollected)
        {
            rb.AddForce((GameManager.Instance.Player.transform.position - transform.position).normalized * currentMagneticStrength, ForceMode.Force);
            // Strength grows by 1% of itself per second of fixed time: at 30 it rises 0.006 per
            // 0.02 s step, reaching about 30.3 after one second.
            currentMagneticStrength += currentMagneticStrength * acceleration * Time.fixedDeltaTime;
        }

        rb.AddForce(transform.up);
    }

    public void SetupItem(float lootAmount)
    {
        itemFunction.SetLootAmount(lootAmount);
    }

    public virtual void MoveTowardPlayer()
    {
        isBeingCollected = true;

        // Kinematic bodies ignore AddForce, so FixedUpdate's forces no longer move a collected
        // item.
        rb.isKinematic = true;
        rb.velocity = Vector3.zero;

        foreach (var col in colliders)
        {
            col.enabled = false;
        }

        itemFunction.enabled = false;
    }

    public void ResetForPool()
    {
        ResetTransform();

        itemFunction.ResetLootAmount();
        isBeingCollected = false;
        currentMagneticStrength = magneticStrength;
    }
}
