/*
 * Upgrade asset holding stat modifiers, each keyed by a placeholder and display name pair. It
 * turns them into description text and also into a read-only view keyed by name.
 */
using AYellowpaper.SerializedCollections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Stat Upgrade", fileName = "new Stat Upgrade")]
    public class StatUpgradeSO : UpgradeSO
    {
        [field: SerializeField]
        public SerializedDictionary<DescriptionKeys, float> statModifiers
        { get; private set; } = new SerializedDictionary<DescriptionKeys, float> { };

        protected override Dictionary<string, object> DescriptionModifiers { get; set; }
        protected override void PopulateDescriptionMods()
        {
            DescriptionModifiers = new Dictionary<string, object>();

            foreach (KeyValuePair<DescriptionKeys, float> kvp in statModifiers)
            {
                if (DescriptionModifiers.ContainsKey(kvp.Key.key))
                    continue;

                // Example: key "[SPD]", name "Speed" and value 0.5 give "Speed: + 50%", while
                // -0.25 gives "Speed: - 25%". Keys are separate DescriptionKeys objects, so two
                // entries can share a placeholder; only the first such entry is used.
                DescriptionModifiers.Add(kvp.Key.key, $"{kvp.Key.name}: {GetPrefix(kvp.Value)} {Mathf.Abs(kvp.Value) * 100}%");
            }
        }

        private char GetPrefix(float mod)
        {
            return mod >= 0 ? '+' : '-';
        }

        /// <summary>
        /// Builds a new copy on every access. Two entries with the same name make ToDictionary
        /// throw ArgumentException.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyDictionary<string, float> StatModifiers => new(statModifiers.ToDictionary(kvp => kvp.Key.name, kvp => kvp.Value));
        public Dictionary<DescriptionKeys, float> GetRawStatModifiers()
        { 
            // Returns the serialized dictionary itself, so changes made through it alter this
            // upgrade's data.
            return statModifiers;
        }

        [System.Serializable]
        public class DescriptionKeys
        { 
            public string key = "[SPD]";
            public string name = "Speed";
        }
    }
}
