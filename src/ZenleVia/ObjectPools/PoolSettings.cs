/*
 * One pool's inspector settings, read-only at run time: its name, the prefab to instantiate and
 * the instance count, which is ten unless changed.
 */
using System;
using UnityEngine;

namespace ZenleVia.ObjectPools
{
    [Serializable]
    public class PoolSettings
    {
        [SerializeField] private string poolName;
        [SerializeField] private GameObject poolPrefab;
        [SerializeField] private int poolSize = 10;

        public string PoolName => poolName;
        public GameObject PoolPrefab => poolPrefab;
        public int PoolSize => poolSize;
    }
}
