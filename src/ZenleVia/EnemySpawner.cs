/*
 * Spawns pooled enemies either on a ring around the player or a fixed distance from a given point,
 * and rejects any spot where a physics overlap test hits a collider. A rejected spawn queues the
 * prefab in enemyBuffer, keyed by prefab. ProcessBuffer, invoked once per second from Start,
 * retries up to 50 of one prefab's entries per pass, waiting spawnRateMS milliseconds between
 * attempts. Every successful spawn raises the static EnemySpawned event. The player must carry
 * playerTag and a PlayerCharacter when Start runs.
 */
using ZenleVia.ObjectPools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using Random = UnityEngine.Random;

namespace ZenleVia
{
    public class EnemySpawner : NSMonoBehaviour
    {
        [Header("Settings")]
        [SerializeField] private string playerTag = "Player";
        [SerializeField] private Vector2 spawnDistance = new Vector2(15, 25);

        [Header("Spawning")]
        [SerializeField] private int spawnRateMS = 10;

        private PlayerCharacter player;

        private readonly Dictionary<GameObject, Queue<GameObject>> enemyBuffer = new Dictionary<GameObject, Queue<GameObject>>();
        /// <summary>
        /// Stops passes from overlapping, since each pass awaits between spawns and can outlast the
        /// one-second repeat interval.
        /// </summary>
        private bool isProcessingBuffer = false;

        private CancellationToken cancellationToken;
        public static event UnityAction<EnemyCharacter> EnemySpawned;

        private void Start()
        {
            player = GameObject.FindWithTag(playerTag).GetComponent<PlayerCharacter>();
            InvokeRepeating("ProcessBuffer", 1, 1);
            // Cached so SpawnEnemies can stop its loop once the spawner is destroyed.
            cancellationToken = destroyCancellationToken;
        }

        private async void ProcessBuffer()
        {
            if (enemyBuffer.Count > 0 && !isProcessingBuffer)
            {
                isProcessingBuffer = true;

                int processLimit = 50;
                int processed = 0;

                // Each pass drains only the first key's queue, and other prefabs wait for later
                // passes.
                GameObject enemyPrefab = enemyBuffer.Keys.First();

                while (enemyBuffer[enemyPrefab].Count > 0 && processed < processLimit && isActiveAndEnabled)
                {
                    // Every queued value equals its key, so enemyPrefab stays the same prefab. A
                    // retry that fails again re-enqueues into this same queue, which is why
                    // processLimit bounds the pass.
                    enemyPrefab = enemyBuffer[enemyPrefab].Dequeue();
                    SpawnEnemy(enemyPrefab);
                    processed++;
                    await Task.Delay(spawnRateMS);

                }

                // The key is dropped only once its queue is empty, and a queue refilled by failed
                // retries stays for the next pass.
                if (enemyBuffer[enemyPrefab].Count == 0)
                {
                    enemyBuffer.Remove(enemyPrefab);
                }

                isProcessingBuffer = false;
            }
        }

        public EnemyCharacter SpawnEnemy(GameObject enemyPrefab, float distance = -1)
        {
            // A negative distance picks a random radius; see GetSpawnPoint.
            Vector2 spawnPoint = GetSpawnPoint(distance);
            if (ValidateSpawnPoint(spawnPoint, enemyPrefab))
            {
                bool success = ObjectPoolUtilities.TrySpawnPoolable<EnemyCharacter>(enemyPrefab, out var enemy, spawnPoint);
                if (success)
                {
                    EnemySpawned?.Invoke(enemy);
                    return enemy;
                }
            }
            else
            {
                if (!enemyBuffer.ContainsKey(enemyPrefab))
                {
                    enemyBuffer.Add(enemyPrefab, new Queue<GameObject>());
                }

                // Only a failed validation buffers the prefab, while a failed pool spawn returns
                // null without queueing.
                enemyBuffer[enemyPrefab].Enqueue(enemyPrefab);
                Logger.Log($"Added {enemyPrefab} to buffer", this);
            }
            return null;
        }
        public EnemyCharacter SpawnEnemy(GameObject enemyPrefab, Vector2 spawnPoint, bool forceSpawn = false)
        {
            // The requested point is moved exactly 10 units in a random direction before
            // validation.
            spawnPoint = GetSpawnPoint(spawnPoint, 10);
            // forceSpawn skips the overlap check but not the pool, so it can still return null.
            if (ValidateSpawnPoint(spawnPoint, enemyPrefab) || forceSpawn)
            {
                bool success = ObjectPoolUtilities.TrySpawnPoolable<EnemyCharacter>(enemyPrefab, out var enemy, spawnPoint);
                if (success)
                {
                    EnemySpawned?.Invoke(enemy);
                    return enemy;
                }
            }
            else
            {
                if (!enemyBuffer.ContainsKey(enemyPrefab))
                {
                    enemyBuffer.Add(enemyPrefab, new Queue<GameObject>());
                }

                enemyBuffer[enemyPrefab].Enqueue(enemyPrefab);
                Logger.Log($"Added {enemyPrefab} to buffer", this);
            }
            return null;
        }

        public async Task<EnemyCharacter[]> SpawnEnemies(GameObject enemyPrefab, int amount, float distance = -1)
        {
            List<EnemyCharacter> spawnedEnemies = new List<EnemyCharacter>();

            int spawned = 0;
            while (spawned < amount && !cancellationToken.IsCancellationRequested)
            {
                spawnedEnemies.Add(SpawnEnemy(enemyPrefab, distance));
                spawned++;
                await Task.Delay(spawnRateMS);
            }

            // Buffered or failed spawns returned null, so the array can be shorter than amount.
            var validEnemies = spawnedEnemies.Where(e => e != null);

            return validEnemies.ToArray();
        }
        public async Task<EnemyCharacter[]> SpawnEnemies(GameObject enemyPrefab, int amount, Vector2 spawnPoint, bool forceSpawn = false)
        {
            List<EnemyCharacter> spawnedEnemies = new List<EnemyCharacter>();

            int spawned = 0;
            while (spawned < amount && !cancellationToken.IsCancellationRequested)
            {
                spawnedEnemies.Add(SpawnEnemy(enemyPrefab, spawnPoint, forceSpawn));
                spawned++;
                await Task.Delay(spawnRateMS);
            }

            var validEnemies = spawnedEnemies.Where(e => e != null);

            return validEnemies.ToArray();
        }

        private Vector2 GetSpawnPoint(float distance = -1)
        {
            // With spawnDistance (15, 25), a random radius such as 20 puts the enemy 20 units from
            // the player along a random unit direction.
            if (distance < 0) { distance = Random.Range(spawnDistance.x, spawnDistance.y); }
            return (Vector2)player.transform.position + Random.insideUnitCircle.normalized * distance;
        }
        private Vector2 GetSpawnPoint(Vector2 spawnPoint, float allowedRadiusFromPoint)
        {
            spawnPoint = spawnPoint + Random.insideUnitCircle.normalized * allowedRadiusFromPoint;
            return spawnPoint;
        }

        private bool ValidateSpawnPoint(Vector2 point, GameObject enemyPrefab)
        {
            bool valid = true;

            if (enemyPrefab == null)
            {
                Debug.LogError("enemyPrefab is null");
                return false;
            }

            var spawnCollider = enemyPrefab.GetComponent<CircleCollider2D>();

            // The raw collider radius is used without the prefab's transform scale, and the prefab
            // must have a CircleCollider2D.
            var radius = spawnCollider.radius;

            // Any collider found inside the circle marks the point invalid.
            if (Physics2D.OverlapCircleAll(point, radius).Length > 0)
            {
                valid = false;
                Logger.Log($"Next Enemy Spawn Pos Valid: <color=red>{false}</color>", this);
            }

            Logger.Log($"Next Enemy Spawn Pos Valid: <color=green>{valid}</color>", this);
            return valid;
        }
    }
}
