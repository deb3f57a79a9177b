/*
 * Asset holding two lists of upgrades, ability and stat, which it combines on read and edits by
 * runtime type. Add and remove dispatch on whether the upgrade is an AbilityUpgradeSO or a
 * StatUpgradeSO, and any other UpgradeSO is ignored. The lists are serialized fields, so edits
 * change the asset's data.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

namespace ZenleVia
{
    //This class is used primarily when adding the base abilities/upgrades that the player will begin with (and when DEBUGGING)
    [CreateAssetMenu(menuName = "Gameplay/Abilities/Upgrade Collection", fileName = "new Upgrade Collection")]
    public class UpgradeCollectionSO : ScriptableObject
    {
        [SerializeField] private List<AbilityUpgradeSO> abilityUpgrades;
        [SerializeField] private List<StatUpgradeSO> statUpgrades;

        public ReadOnlyCollection<UpgradeSO> Upgrades
        {
            get
            {
                //Combine upgrades into one list
                List<UpgradeSO> combinedUpgrades = new();
                // A new combined list is built on every read, with ability upgrades first and stat
                // upgrades after, so the result is a snapshot that later edits do not change.
                combinedUpgrades.AddRange(abilityUpgrades);
                combinedUpgrades.AddRange(statUpgrades);

                return new ReadOnlyCollection<UpgradeSO>(combinedUpgrades);
            }
        }

        //Add upgrades
        //--------------------------------
        public void AddUpgrade(UpgradeSO upgrade)
        {
            if (upgrade is AbilityUpgradeSO abilityUpgrade)
            {
                // Duplicates are skipped, so an upgrade added through this method appears at most
                // once in its list.
                if (abilityUpgrades.Contains(abilityUpgrade))
                    return;

                abilityUpgrades.Add(abilityUpgrade);
                return;
            }

            if (upgrade is StatUpgradeSO statUpgrade)
            {
                if (statUpgrades.Contains(statUpgrade))
                    return;

                statUpgrades.Add(statUpgrade);
                return;
            }
        }
        public void RemoveUpgrade(UpgradeSO upgrade)
        {
            if (upgrade is AbilityUpgradeSO abilityUpgrade)
            {
                // List.Remove drops only the first match and does nothing if the upgrade is
                // absent.
                abilityUpgrades.Remove(abilityUpgrade);
                return;
            }

            if (upgrade is StatUpgradeSO statUpgrade)
            {
                statUpgrades.Remove(statUpgrade);
                return;
            }
        }

        /// <summary>
        /// Runs from the inspector's context menu and replaces each list with a copy sorted by
        /// UpgradeName in ascending order.
        /// </summary>
        [ContextMenu("Sort")]
        public void SortUpgrades()
        {
            abilityUpgrades = abilityUpgrades.OrderBy(a => a.UpgradeName).ToList();
            statUpgrades = statUpgrades.OrderBy(s => s.UpgradeName).ToList();
        }
    }
}
