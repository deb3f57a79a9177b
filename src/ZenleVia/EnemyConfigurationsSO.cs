/*
 * Picks enemy groups by weighted chance. GetRandomConfiguration keeps the configurations unlocked
 * at the player's level and can drop bosses. It then walks the list, subtracting each weight from
 * a random point in the total. EnemyConfiguration turns its entries into a prefab-to-count map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace ZenleVia
{
    [CreateAssetMenu (fileName ="Enemy Configurations")]
    public class EnemyConfigurationsSO : ScriptableObject
    {
        [SerializeField] private EnemyConfiguration[] enemyConfigurations;

        public EnemyConfiguration GetRandomConfiguration(int currentPlayerLevel, bool skipBoss = false)
        {
            EnemyConfiguration[] applicableConfigurations = enemyConfigurations.Where(c => c.MinLevel <= currentPlayerLevel).ToArray();

            if (skipBoss)
            {
                applicableConfigurations = applicableConfigurations.Where(c => !c.IsBoss).ToArray();
            }

            float totalSpawnWeight = applicableConfigurations.Sum(conf => conf.SpawnWeight);
            // Float Random.Range includes both ends. A roll equal to the total never drops below
            // zero and falls through to the uniform pick below, and so does every roll when all
            // weights are zero.
            float spawnWeightHit = UnityEngine.Random.Range(0, totalSpawnWeight);

            foreach (EnemyConfiguration config in applicableConfigurations)
            {
                // With weights 10, 30 and 60, a roll of 35 leaves 25 and then −5, which returns
                // the second entry.
                spawnWeightHit -= config.SpawnWeight;
                if (spawnWeightHit < 0)
                {
                    return config;
                }
            }
            // Needs at least one applicable configuration; with none, index 0 of an empty array
            // throws.
            return applicableConfigurations[UnityEngine.Random.Range(0, applicableConfigurations.Length)];
        }
    }

    [Serializable]
    public struct EnemyConfiguration
    {
        [SerializeField] private Conf[] enemyConfigurations;
        [SerializeField] private int minLevel;
        [SerializeField] private bool isBoss;
        [SerializeField, Range(0f, 100f)] private int spawnWeight;

        public int MinLevel => minLevel;
        public int SpawnWeight => spawnWeight;
        public bool IsBoss => isBoss;

        public Dictionary<GameObject, int> GetConfiguration()
        {
            // ToDictionary throws on a repeated prefab, so each prefab may appear only once per
            // configuration.
            return enemyConfigurations.ToDictionary(conf => conf.Prefab, conf => conf.Amount);
        }

        [Serializable]
        private struct Conf
        {
            [SerializeField] private GameObject prefab;
            [SerializeField] private int amount;

            public GameObject Prefab => prefab;
            public int Amount => amount;
        }
    }
}
