/*
 * Holds every enemy that EnemySpawner announces and updates them all from one Update loop,
 * alongside a timer that starts a wave every spawnInterval seconds. Deaths come in through the
 * static HandleEnemyDeath, which an enemy's health can call without a reference to this manager.
 * Waves are spawned asynchronously, so spawning can still be running while later frames update the
 * enemies.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    /// <summary>
    /// Updates the enemies that EnemySpawner reports and spawns a wave every spawnInterval seconds,
    /// chosen by the player's level. A boss wave brings its defenders; one boss lives at a time.
    /// </summary>
    public class EnemyManager : NSMonoBehaviour
    {
        [SerializeField] private EnemyConfigurationsSO enemyConfigurations;
        [SerializeField] private EnemySpawner enemySpawner;
        [SerializeField] private float spawnInterval = 10f;

        /// <summary>
        /// A set, so an enemy that is announced more than once is held only once.
        /// </summary>
        private readonly HashSet<EnemyCharacter> enemies = new HashSet<EnemyCharacter>();
        private float elapsed;

        public static event UnityAction<EnemyCharacter> OnEnemyDeath;

        private void OnEnable()
        {
            EnemySpawner.EnemySpawned += HandleEnemySpawned;
        }

        private void OnDisable()
        {
            EnemySpawner.EnemySpawned -= HandleEnemySpawned;
        }

        /// <summary> Raises OnEnemyDeath for the enemy, then returns it to the pool. </summary>
        public static void HandleEnemyDeath(EnemyCharacter enemy)
        {
            // Listeners run before ReturnToPool, so the enemy is still active while they handle
            // it.
            OnEnemyDeath?.Invoke(enemy);
            enemy.ReturnToPool();
        }

        private void HandleEnemySpawned(EnemyCharacter enemy)
        {
            enemies.Add(enemy);
        }

        private void Update()
        {
            // Pooled enemies stay tracked; those back in the pool are inactive and skipped.
            foreach (EnemyCharacter enemy in enemies)
            {
                if (enemy.isActiveAndEnabled)
                {
                    enemy.UpdateEnemy();
                }
            }

            // Uses scaled time, so the wave timer stops whenever Time.timeScale is zero.
            elapsed += Time.deltaTime;
            if (elapsed < spawnInterval)
            {
                return;
            }

            // The timer restarts from zero rather than keeping the overshoot: with a 10 s
            // interval, reaching 10.2 starts a wave and the count starts again at 0.
            elapsed = 0;
            SpawnWave();
        }

        /// <summary>
        /// Runs as async void, so Update carries on without waiting for the wave to finish.
        /// </summary>
        private async void SpawnWave()
        {
            // A boss counts only while it is active, because bosses back in the pool stay in the
            // set.
            bool bossAlive = enemies.Any(enemy => enemy is BossCharacter && enemy.isActiveAndEnabled);
            EnemyConfiguration configuration = enemyConfigurations.GetRandomConfiguration(GameManager.Instance.Player.Level, bossAlive);
            Dictionary<GameObject, int> prefabs = configuration.GetConfiguration();
            // Only a boss configuration looks for a boss prefab; if none of its prefabs has a
            // BossCharacter, the wave spawns as a plain one.
            GameObject bossPrefab = configuration.IsBoss ? prefabs.Keys.FirstOrDefault(prefab => prefab.GetComponent<BossCharacter>() != null) : null;

            if (bossPrefab == null)
            {
                // Each prefab's batch is awaited before the next batch starts.
                foreach (var (prefab, amount) in prefabs)
                {
                    await enemySpawner.SpawnEnemies(prefab, amount);
                }
                return;
            }

            // The boss batch is spawned first so that the defenders can be placed at the first
            // boss's position.
            EnemyCharacter[] bosses = await enemySpawner.SpawnEnemies(bossPrefab, prefabs[bossPrefab]);
            // If no boss could be spawned, the defenders are skipped as well.
            if (bosses.Length == 0)
            {
                return;
            }

            List<EnemyCharacter> defenders = new List<EnemyCharacter>();
            foreach (var (prefab, amount) in prefabs)
            {
                if (prefab != bossPrefab)
                {
                    defenders.AddRange(await enemySpawner.SpawnEnemies(prefab, amount, bosses[0].transform.position));
                }
            }

            // Defenders are handed over only when the first boss is a VillagerCharacter; otherwise
            // they still spawn but are not attached to it.
            if (bosses[0] is VillagerCharacter villager)
            {
                villager.AddDefenders(defenders.ToArray());
            }
        }
    }
}
