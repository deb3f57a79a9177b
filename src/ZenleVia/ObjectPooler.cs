/*
 * On Awake, registers one pool per entry in the pool settings. Each pool is named by its category
 * and pool name joined with an underscore, for example Items_Coin for pool Coin in category Items.
 */
using ZenleVia.ObjectPools;
using UnityEngine;

namespace ZenleVia
{
    public class ObjectPooler : MonoBehaviour
    {
        [SerializeField] private PoolSettingsSO poolSettings;

        private void Awake()
        {
            foreach (string categoryKey in poolSettings.Pools.Keys)
            {
                foreach (PoolSettings poolType in poolSettings.Pools[categoryKey])
                {
                    ObjectPoolManager.AddPool($"{categoryKey}_{poolType.PoolName}", poolType.PoolPrefab, poolType.PoolSize);
                }
            }
        }
    }
}
