using UnityEngine;

namespace ZenleVia.ObjectPools
{
    public static class ObjectPoolUtilities
    {
        /// <summary>
        /// Spawns a free instance of the prefab's pool at the given place (a default rotation
        /// counts as identity). False when the pool has no free instance or does not exist.
        /// </summary>
        public static bool TrySpawnPoolable<T>(GameObject prefab, out T poolable, Vector3 position, Quaternion rotation = default) where T : IPoolable
        {
            poolable = default;
            if (!ObjectPoolManager.TryGetFreePoolable(prefab, out IPoolable free) || free is not T typed)
            {
                return false;
            }

            poolable = typed;
            Place(poolable, position, rotation);
            poolable.OnSpawn();
            return true;
        }

        /// <summary> Returns the instance to its pool and spawns it again at the new place. </summary>
        public static void RespawnPoolable(IPoolable poolable, Vector3 position, Quaternion rotation)
        {
            poolable.ReturnToPool();
            Place(poolable, position, rotation);
            poolable.OnSpawn();
        }

        private static void Place(IPoolable poolable, Vector3 position, Quaternion rotation)
        {
            rotation = rotation.Equals(default(Quaternion)) ? Quaternion.identity : rotation;
            poolable.GameObject.transform.SetPositionAndRotation(position, rotation);
        }
    }
}
