/*
 * Base for pooled pickups. Touching a trigger with a PlayerCharacter calls the subclass's
 * PickupItem. The pool hooks toggle the object's active state and raise OnSpawned or
 * OnReturnedToPool.
 */
using ZenleVia.ObjectPools;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public abstract class Item : NSMonoBehaviour, IPoolable
    {
        [SerializeField] private float despawnTime = 20.0f;

        public GameObject GameObject => gameObject;
        public Transform PoolTransform { get; private set; }
        public event UnityAction<IPoolable> OnSpawned;
        public event UnityAction<IPoolable> OnReturnedToPool;

        public abstract void SetupItem(float resourceAmount);
        public abstract void PickupItem(PlayerCharacter player);

        public void OnAddToPool(Transform poolParent)
        {
            // Only records the pool parent and leaves the object's active state and position as
            // they are.
            PoolTransform = poolParent;
        }

        public void OnSpawn()
        {
            gameObject.SetActive(true);
            OnSpawned?.Invoke(this);
        }
        public void ReturnToPool()
        {
            // The event fires while the object is still active, before it is hidden.
            OnReturnedToPool?.Invoke(this);
            gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.TryGetComponent(out PlayerCharacter player))
            {
                PickupItem(player);
            }
        }
    }
}
