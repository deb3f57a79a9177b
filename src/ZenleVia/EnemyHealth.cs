using ZenleVia.ObjectPools;

namespace ZenleVia
{
    /// <summary>
    /// Full again each time its enemy spawns. Its death hands the enemy to EnemyManager, and the
    /// death listeners of a life are dropped when the enemy goes back to the pool.
    /// </summary>
    public class EnemyHealth : CharacterHealth
    {
        private EnemyCharacter enemyCharacter;

        private void Awake()
        {
            enemyCharacter = GetComponent<EnemyCharacter>();
        }

        private void OnEnable()
        {
            enemyCharacter.OnSpawned += HandleSpawned;
            enemyCharacter.OnReturnedToPool += HandleReturnedToPool;
        }

        private void OnDisable()
        {
            enemyCharacter.OnSpawned -= HandleSpawned;
            enemyCharacter.OnReturnedToPool -= HandleReturnedToPool;
        }

        public override void Die()
        {
            if (!IsAlive) { return; }

            base.Die();
            EnemyManager.HandleEnemyDeath(enemyCharacter);
        }

        private void HandleSpawned(IPoolable poolable)
        {
            IsAlive = true;
            CurrentHealth = MaxHealth;
        }

        private void HandleReturnedToPool(IPoolable poolable)
        {
            OnDeath.RemoveAllListeners();
        }
    }
}
