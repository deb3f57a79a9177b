using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia.ObjectPools
{
    /// <summary>
    /// Holds the pooled instances of each prefab. Instances are made once, by AddPool, and are
    /// never destroyed here; those destroyed with their scene are dropped on the next call.
    /// </summary>
    public static class ObjectPoolManager
    {
        private static readonly Dictionary<GameObject, List<IPoolable>> pools = new Dictionary<GameObject, List<IPoolable>>();

        public static void AddPool(string key, GameObject prefab, int size)
        {
            DropDestroyed();

            if (!pools.TryGetValue(prefab, out List<IPoolable> pool))
            {
                pool = new List<IPoolable>();
                pools.Add(prefab, pool);
            }

            Transform poolParent = new GameObject($"Pool_{key}").transform;
            for (int i = 0; i < size; i++)
            {
                GameObject instance = Object.Instantiate(prefab, poolParent);
                IPoolable poolable = instance.GetComponent<IPoolable>();
                poolable.OnAddToPool(poolParent);
                instance.SetActive(false);
                pool.Add(poolable);
            }
        }

        /// <summary> An inactive instance of the prefab's pool; false when none is free or no pool exists. </summary>
        public static bool TryGetFreePoolable(GameObject prefab, out IPoolable poolable)
        {
            DropDestroyed();

            poolable = null;
            if (prefab == null || !pools.TryGetValue(prefab, out List<IPoolable> pool))
            {
                return false;
            }

            poolable = pool.Find(p => !p.GameObject.activeSelf);
            return poolable != null;
        }

        private static void DropDestroyed()
        {
            foreach (List<IPoolable> pool in pools.Values)
            {
                pool.RemoveAll(p => (p as Object) == null);
            }
        }
    }
}
