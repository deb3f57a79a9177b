/*
 * Contract for pooled components: a pool flag, a source prefab and a reset hook.
 */
using UnityEngine;

namespace ZenleVia.ObjectPools
{
    public interface IPoolableMonoBehaviour
    {
        bool UsePool { get; set; }
        GameObject PoolPrefab { get; set; }

        void ResetForPool();
    }
}
