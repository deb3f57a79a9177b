using System.Collections.Generic;
using AYellowpaper.SerializedCollections;
using UnityEngine;

namespace ZenleVia.ObjectPools
{
    [CreateAssetMenu(menuName = "Pooling/Pool Settings", fileName = "new Pool Settings")]
    public class PoolSettingsSO : ScriptableObject
    {
        /// <summary> Category to the pools in it; ObjectPooler keys each pool "category_name". </summary>
        [SerializeField] private SerializedDictionary<string, List<PoolSettings>> pools = new SerializedDictionary<string, List<PoolSettings>>();

        public Dictionary<string, List<PoolSettings>> Pools => pools;
    }
}
