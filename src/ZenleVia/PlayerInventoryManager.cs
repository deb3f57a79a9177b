/*
 * Keeps the player's active and passive abilities and reacts to earned upgrades. One
 * PlayerInventoryManager registers as Instance and listens to UpgradeManager.UpgradeEarned. An
 * ability upgrade either takes its held prerequisite's slot or is appended to an AbilityCollection
 * list under a per-kind cap. Abilities get OnStart(player) on entering the collection and OnEnd
 * when replaced or removed, the collection raises AbilitiesChanged after each change, and
 * disabling the manager removes every held ability.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public class PlayerInventoryManager : MonoBehaviour
    {
        public static PlayerInventoryManager Instance { get; private set; }

        [SerializeField] private int maxActiveAbilities = 5;
        [SerializeField] private int maxPassiveAbilities = 5;
        private AbilityCollection abilityCollection = new AbilityCollection();
        private PlayerCharacter player;

        private void OnEnable()
        {
            if (Instance != null)
            {
                // A duplicate destroys itself, but its OnDisable still runs, which is why
                // OnDisable clears Instance only when it points at this object.
                Destroy(gameObject);
                return;
            }

            Instance = this;
            // GameManager.Instance and its Player must already exist when this enables; this same
            // player is passed to every OnStart.
            player = GameManager.Instance.Player;
            UpgradeManager.UpgradeEarned += HandleUpgradeEarned;
        }

        private void OnDisable()
        {
            // The abilities are copied first because ActiveAbilities and PassiveAbilities wrap the
            // live lists, and removing from a list while enumerating it throws.
            List<AbilitySO> abilities = new List<AbilitySO>();

            abilities.AddRange(abilityCollection.ActiveAbilities);
            abilities.AddRange(abilityCollection.PassiveAbilities);

            foreach (AbilitySO ability in abilities)
                ReplaceAbility(ability, null);

            if (Instance == this)
                Instance = null;
            UpgradeManager.UpgradeEarned -= HandleUpgradeEarned;
        }

        private void HandleUpgradeEarned(UpgradeSO upgrade)
        {
            if (upgrade is not AbilityUpgradeSO abilityUpgrade) return;

            AbilitySO prerequisite = null;

            if (abilityUpgrade.Prerequisite is AbilityUpgradeSO prereqAbility)
                prerequisite = prereqAbility.Ability;

            // Replace the ability provided by the prerequisite
            switch (abilityUpgrade.Ability)
            {
                // Replacement needs the new ability to be of the same kind as the held
                // prerequisite's ability. For example, an active upgrade whose prerequisite's
                // active ability is held takes that ability's index, and the cap is not checked
                // because the count stays the same. The upgrade's ReplacePrerequisite flag is not
                // consulted here.
                case PassiveAbilitySO when prerequisite != null && abilityCollection.PassiveAbilities.Contains(prerequisite):
                case ActiveAbilitySO when prerequisite != null && abilityCollection.ActiveAbilities.Contains(prerequisite):
                    ReplaceAbility(prerequisite, abilityUpgrade.Ability);
                    return;
                // Either kind whose prerequisite is absent, not an AbilityUpgradeSO, or not held
                // falls through to AddAbility; any other AbilitySO type, or a null ability, is
                // ignored.
                case PassiveAbilitySO:
                case ActiveAbilitySO:
                    break;
                default:
                    return;
            }

            AddAbility(abilityUpgrade.Ability);
        }

        /// <summary>
        /// Dispatches on the runtime type, not on T. At the cap the ability is dropped silently:
        /// with maxActiveAbilities 5 and five active abilities held, a sixth is neither added nor
        /// started. The same ability can be added more than once.
        /// </summary>
        public void AddAbility<T>(T ability) where T : AbilitySO
        {
            switch (ability)
            {
                case ActiveAbilitySO when abilityCollection.ActiveAbilities.Count >= maxActiveAbilities:
                case PassiveAbilitySO when abilityCollection.PassiveAbilities.Count >= maxPassiveAbilities:
                    return;
                case ActiveAbilitySO:
                case PassiveAbilitySO:
                    break;
                default:
                    return;
            }

            abilityCollection.AddAbility(ability);
            ability.OnStart(player);
        }

        /// <summary>
        /// Passing null as newAbility removes oldAbility. The collection is changed only when both
        /// abilities are of the same kind or newAbility is null. With oldAbility null, the
        /// collection call can only take the place of a null entry already in the matching list.
        /// </summary>
        private void ReplaceAbility(AbilitySO oldAbility, AbilitySO newAbility)
        {
            // Replace or remove the old ability depending on the type
            switch (oldAbility)
            {
                case ActiveAbilitySO when newAbility is null or ActiveAbilitySO:
                    abilityCollection.ReplaceAbility<ActiveAbilitySO>(oldAbility, newAbility);
                    break;
                case PassiveAbilitySO when newAbility is null or PassiveAbilitySO:
                    abilityCollection.ReplaceAbility<PassiveAbilitySO>(oldAbility, newAbility);
                    break;
                case null:
                    switch (newAbility)
                    {
                        case ActiveAbilitySO:
                            abilityCollection.ReplaceAbility<ActiveAbilitySO>(null, newAbility);
                            break;
                        case PassiveAbilitySO:
                            abilityCollection.ReplaceAbility<PassiveAbilitySO>(null, newAbility);
                            break;
                    }

                    break;
            }

            // Start new ability
            if (newAbility != null)
                newAbility.OnStart(player);
        }

        /// <summary>
        /// Reads through Instance, so it works only while a manager is registered.
        /// </summary>
        public static AbilityCollection GetAbilityCollection() => Instance.abilityCollection;
    }

    [System.Serializable]
    public class AbilityCollection
    {
        /// <summary>
        /// Each read builds a new read-only wrapper over the current list: callers cannot change
        /// it, but it reflects later Add and Remove calls until ReplaceAbility swaps in a new list.
        /// </summary>
        public ReadOnlyCollection<ActiveAbilitySO> ActiveAbilities => new(activeAbilities);

        public ReadOnlyCollection<PassiveAbilitySO> PassiveAbilities => new(passiveAbilities);

        [SerializeField] private List<ActiveAbilitySO> activeAbilities = new();
        [SerializeField] private List<PassiveAbilitySO> passiveAbilities = new();

        public event UnityAction AbilitiesChanged;

        /// <summary>
        /// Removes the first matching entry; AbilitiesChanged fires even when nothing was removed,
        /// for example for null or for an ability that is not held.
        /// </summary>
        public void RemoveAbility(AbilitySO ability)
        {
            switch (ability)
            {
                case ActiveAbilitySO active when activeAbilities.Contains(active):
                    activeAbilities.Remove(active);
                    break;
                case PassiveAbilitySO passive when passiveAbilities.Contains(passive):
                    passiveAbilities.Remove(passive);
                    break;
            }

            AbilitiesChanged?.Invoke();
        }

        public void AddAbility(AbilitySO ability)
        {
            switch (ability)
            {
                case ActiveAbilitySO active:
                    activeAbilities.Add(active);
                    break;
                case PassiveAbilitySO passive:
                    passiveAbilities.Add(passive);
                    break;
            }

            AbilitiesChanged?.Invoke();
        }

        /// <summary>
        /// Works on a copy of the list chosen by T, so T must be the kind that matches oldAbility;
        /// any T other than ActiveAbilitySO selects the passive list. Example: active [A, B, C]
        /// with B replaced by D ends B and stores [A, D, C], keeping slot order.
        /// </summary>
        public void ReplaceAbility<T>(AbilitySO oldAbility, AbilitySO newAbility) where T : AbilitySO
        {
            List<T> list = typeof(T) == typeof(ActiveAbilitySO)
                ? activeAbilities.Cast<T>().ToList()
                : passiveAbilities.Cast<T>().ToList();

            if (oldAbility != null)
                oldAbility.OnEnd();

            // Just remove the ability if replacement ability is null
            if (newAbility == null)
            {
                RemoveAbility(oldAbility);
                return;
            }

            // Otherwise try assigning the new ability
            T old = list.FirstOrDefault(i => i == oldAbility);
            int index = list.IndexOf(old);

            if (index == -1)
                return;

            list[index] = (T)newAbility;

            // Assigning a fresh list means that wrappers returned earlier by ActiveAbilities or
            // PassiveAbilities keep showing the old contents.
            if (typeof(T) == typeof(ActiveAbilitySO))
                activeAbilities = list.Cast<ActiveAbilitySO>().ToList();
            else
                passiveAbilities = list.Cast<PassiveAbilitySO>().ToList();

            AbilitiesChanged?.Invoke();
        }

        /// <summary>
        /// Appends col2's abilities to col1 in place, duplicates included. It then adds col2's
        /// AbilitiesChanged subscribers to col1 and raises col1's event once. col1 itself is
        /// returned, so a += b changes a's object.
        /// </summary>
        public static AbilityCollection operator +(AbilityCollection col1, AbilityCollection col2)
        {
            col1.activeAbilities.AddRange(col2.activeAbilities);
            col1.passiveAbilities.AddRange(col2.passiveAbilities);

            if (col2.AbilitiesChanged != null)
                col1.AbilitiesChanged += col2.AbilitiesChanged;

            col1.AbilitiesChanged?.Invoke();

            return col1;
        }
    }
}
