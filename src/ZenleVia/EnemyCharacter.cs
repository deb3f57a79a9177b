/*
 * Gives an enemy its pool lifecycle, its per-frame update and contact damage to the player.
 * Spawning activates the object before raising OnSpawned, and returning raises OnReturnedToPool
 * before deactivating, so both events' listeners see the object active. The drop and XP values are
 * only exposed here for other code to read.
 */
using ZenleVia.ObjectPools;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    /// <summary>
    /// A pooled enemy. EnemyManager updates it each frame: it runs its enabled IEnemyComponents and
    /// goes back to the pool when too far from the player, unless told not to despawn.
    /// </summary>
    public class EnemyCharacter : Character, IPoolable
    {
        [Header("Drops")]
        [SerializeField, Range(0f, 1f)] private float resourceDropChance = 0.5f;
        [SerializeField] private Vector2 randomResourceAmount = new Vector2(5, 10);
        [SerializeField] private float baseXp = 10f;

        [Header("Settings")]
        [SerializeField] private float contactDamage = 10f;
        [SerializeField] private bool shouldDespawn = true;
        /// <summary>
        /// Distance in world units from the player beyond which UpdateEnemy sends the enemy back to
        /// the pool.
        /// </summary>
        [SerializeField] private float despawnDistance = 40f;

        private IEnemyComponent[] enemyComponents;

        public float ResourceDropChance => resourceDropChance;
        public Vector2 RandomResourceAmount => randomResourceAmount;
        public float BaseXp => baseXp;

        public GameObject GameObject => gameObject;
        public Transform PoolTransform { get; private set; }
        public event UnityAction<IPoolable> OnSpawned;
        public event UnityAction<IPoolable> OnReturnedToPool;

        protected virtual void Awake()
        {
            // Collected once in Awake, so components added later are never updated.
            enemyComponents = GetComponents<IEnemyComponent>();
        }

        public void OnAddToPool(Transform poolParent)
        {
            PoolTransform = poolParent;
        }

        public void OnSpawn()
        {
            gameObject.SetActive(true);
            OnSpawned?.Invoke(this);
        }

        public void ReturnToPool()
        {
            OnReturnedToPool?.Invoke(this);
            gameObject.SetActive(false);
        }

        public void SetShouldDespawn(bool shouldDespawn)
        {
            this.shouldDespawn = shouldDespawn;
        }

        public void UpdateEnemy()
        {
            foreach (IEnemyComponent enemyComponent in enemyComponents)
            {
                // A disabled component is skipped but stays in the array, and runs again once it
                // is re-enabled.
                if (enemyComponent.Behaviour.enabled)
                {
                    enemyComponent.UpdateEnemy();
                }
            }

            // Only x and y count: an enemy at (30, 30) with the player at the origin is about 42.4
            // away, past the default 40, so it is despawned.
            Vector2 playerPosition = GameManager.Instance.Player.transform.position;
            if (shouldDespawn && Vector2.Distance(transform.position, playerPosition) > despawnDistance)
            {
                // A despawn does not go through EnemyManager.HandleEnemyDeath, so OnEnemyDeath is
                // not raised for it.
                ReturnToPool();
            }
        }

        private void OnCollisionEnter2D(Collision2D collision)
        {
            // Only objects carrying PlayerHealth are hurt, and only when contact begins, not for
            // each frame they keep touching.
            if (collision.gameObject.TryGetComponent(out PlayerHealth playerHealth))
            {
                playerHealth.Damage(contactDamage, DamageType.Enemy);
            }
        }
    }
}
