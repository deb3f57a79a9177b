using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia.ObjectPools
{
    public interface IPoolable
    {
        GameObject GameObject { get; }
        Transform PoolTransform { get; }

        event UnityAction<IPoolable> OnSpawned;
        event UnityAction<IPoolable> OnReturnedToPool;

        /// <summary> Called once, when the instance is made for its pool. </summary>
        void OnAddToPool(Transform poolParent);
        void OnSpawn();
        void ReturnToPool();
    }
}
