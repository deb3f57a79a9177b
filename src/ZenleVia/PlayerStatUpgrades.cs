/*
 * Turns applied stat upgrades into global multipliers. Each StatUpgradeSO's modifiers are summed
 * into a static dictionary keyed by upper-cased stat name, starting from 1, and GetStatMultiplier
 * lets components such as PlayerResources read them without a reference. Earning an upgrade adds
 * its modifiers, and earning one that replaces a stat prerequisite subtracts the prerequisite's.
 * Destroying this component undoes every applied upgrade and clears the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    public class PlayerStatUpgrades : MonoBehaviour
    {
        private readonly List<StatUpgradeSO> appliedUpgrades = new List<StatUpgradeSO>();
        private static Dictionary<string, float> statMultipliers = new Dictionary<string, float>();

        private void OnEnable()
        {
            UpgradeManager.UpgradeEarned += HandleUpgradeEarned;
        }

        private void OnDisable()
        {
            UpgradeManager.UpgradeEarned -= HandleUpgradeEarned;
        }

        // StatName is not the same as the upgrade name
        private void AddStatMultiplier(string statUpgradeName, float val)
        {
            string statName = statUpgradeName.ToUpper();
            // Additive: a new key starts at 1, so +0.2 then +0.3 gives 1.5, not 1.2 × 1.3.
            statMultipliers.TryAdd(statName, 1);
            statMultipliers[statName] += val;
        }

        private void RemoveStatMultiplier(string statUpgradeName, float val)
        {
            string statName = statUpgradeName.ToUpper();

            if (statMultipliers.ContainsKey(statName))
                statMultipliers[statName] -= val;
        }

        public static float GetStatMultiplier(string statUpgradeName)
        {
            string statName = statUpgradeName.ToUpper();
            // Unknown stats read as the neutral 1, and lookups ignore case because every key is
            // upper-cased.
            return statMultipliers.TryGetValue(statName, out float multiplier) ? multiplier : 1f;
        }

        private void OnDestroy()
        {
            // Runs backwards because RemoveUpgrade removes entries from appliedUpgrades during the
            // loop.
            for (int i = appliedUpgrades.Count - 1; i >= 0; i--)
            {
                StatUpgradeSO upgrade = appliedUpgrades[i];
                RemoveUpgrade(upgrade);
            }

            statMultipliers.Clear();
        }

        private void HandleUpgradeEarned(UpgradeSO upgrade)
        {
            if (upgrade is StatUpgradeSO stat)
                AddUpgrade(stat);

            // Runs for every upgrade type, so an ability upgrade with a stat prerequisite also
            // removes that stat. Example: a prerequisite of +0.2 and a new +0.5 on one stat take
            // it from 1.2 to 1.7, then to 1.5.
            if (!upgrade.ReplacePrerequisite)
                return;

            if (upgrade.Prerequisite is StatUpgradeSO prereqStat)
                RemoveUpgrade(prereqStat);
        }

        public void AddUpgrade(StatUpgradeSO upgrade)
        {
            foreach (KeyValuePair<string, float> modifier in upgrade.StatModifiers)
                AddStatMultiplier(modifier.Key, modifier.Value);

            appliedUpgrades.Add(upgrade);
        }

        public void RemoveUpgrade(StatUpgradeSO upgrade)
        {
            foreach (KeyValuePair<string, float> modifier in upgrade.StatModifiers)
                RemoveStatMultiplier(modifier.Key, modifier.Value);

            appliedUpgrades.Remove(upgrade);
        }
    }
}
