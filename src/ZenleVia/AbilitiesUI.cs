/*
 * Keeps two rows of ability slot widgets, one for active and one for passive abilities, in step
 * with the player's ability collection. While enabled it listens for AbilitiesChanged, and
 * ReloadSlots compares the collection with two dictionaries keyed by ability. Slots whose ability
 * has left are destroyed first, then each missing ability gets a new slot placed at its index in
 * the collection. Each container is hidden while its dictionary is empty and shown again when a
 * slot is added.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZenleVia
{
    public class AbilitiesUI : NSMonoBehaviour
    {
        [Header("Active Abilities")]
        [SerializeField] private GameObject activeAbilitySlotPrefab;
        [SerializeField] private GameObject activeAbilitySlotContainer;

        [Header("Passive Abilities")]
        [SerializeField] private GameObject passiveAbilitySlotPrefab;
        [SerializeField] private GameObject passiveAbilitySlotContainer;

        /// <summary>
        /// Add and remove keep each key and its slot widget together, so ReloadSlots can test for
        /// an existing slot with ContainsKey.
        /// </summary>
        private Dictionary<ActiveAbilitySO, ActiveAbilitySlotUI> activeAbilitySlots = new();
        private Dictionary<PassiveAbilitySO, PassiveAbilitySlotUI> passiveAbilitySlots = new();

        private AbilityCollection abilityCollection;

        private void Start()
        {
            // A container with no slots starts hidden, and AddAbilitySlot shows it again once its
            // first slot is added.
            if (activeAbilitySlots.Count < 1)
                activeAbilitySlotContainer.SetActive(false);

            if (passiveAbilitySlots.Count < 1)
                passiveAbilitySlotContainer.SetActive(false);

            //Destroy test observers
            for (int i = 0; i < activeAbilitySlotContainer.transform.childCount; i++)
            { 
                // Destroy is deferred to the end of the frame, so childCount does not shrink while
                // this loop runs and indexing by i reaches every child.
                Destroy(activeAbilitySlotContainer.transform.GetChild(i).gameObject);
            }

            for (int i = 0; i < passiveAbilitySlotContainer.transform.childCount; i++)
            {
                Destroy(passiveAbilitySlotContainer.transform.GetChild(i).gameObject);
            }
        }

        private void OnEnable()
        {
            // The collection is fetched on each enable and stored, so OnDisable unsubscribes from
            // the same instance that was subscribed here.
            abilityCollection = PlayerInventoryManager.GetAbilityCollection();
            abilityCollection.AbilitiesChanged += ReloadSlots;
        }

        private void OnDisable()
        {
            abilityCollection.AbilitiesChanged -= ReloadSlots;
        }

        private void ReloadSlots()
        {
            // Removals iterate a copy of the keys because RemoveAbilitySlot removes entries from
            // the dictionary, and changing a dictionary while enumerating it throws.
            foreach (ActiveAbilitySO removeSlot in activeAbilitySlots.Keys.ToList())
            { 
                if (!abilityCollection.ActiveAbilities.Contains(removeSlot))
                    RemoveAbilitySlot(removeSlot);
            }

            foreach (PassiveAbilitySO removeSlot in passiveAbilitySlots.Keys.ToList())
            {
                if (!abilityCollection.PassiveAbilities.Contains(removeSlot))
                    RemoveAbilitySlot(removeSlot);
            }

            // Additions follow the collection's order after the removals. For example, with slots
            // for A and C and a collection of [A, B, C], B is added at sibling index 1, between
            // them.
            foreach (ActiveAbilitySO addSlot in abilityCollection.ActiveAbilities)
            {
                if (!activeAbilitySlots.ContainsKey(addSlot))
                    AddAbilitySlot(addSlot);
            }

            foreach (PassiveAbilitySO addSlot in abilityCollection.PassiveAbilities)
            {
                if (!passiveAbilitySlots.ContainsKey(addSlot))
                    AddAbilitySlot(addSlot);
            }

            List<AbilitySO> allAbilities = activeAbilitySlots.Keys.Cast<AbilitySO>().ToList();
            allAbilities.AddRange(passiveAbilitySlots.Keys.Cast<AbilitySO>().ToList());

            foreach (AbilitySO ability in allAbilities)
            {
            }
        }

        /// <summary>
        /// The container is activated only after SetAbility. For the first slot, the slot's
        /// subscriptions are therefore made by its own OnEnable when the container turns on, not by
        /// Setup.
        /// </summary>
        public void AddAbilitySlot(ActiveAbilitySO ability)
        {
            ActiveAbilitySlotUI slot = Instantiate(activeAbilitySlotPrefab, activeAbilitySlotContainer.transform).GetComponent<ActiveAbilitySlotUI>();
            activeAbilitySlots[ability] = slot;

            // The ability's position in the collection sets both the slot's sibling order and the
            // key label it shows.
            int abilityIndex = abilityCollection.ActiveAbilities.IndexOf(ability);
            activeAbilitySlots[ability].transform.SetSiblingIndex(abilityIndex);
            slot.SetAbility(ability, abilityIndex);

            Logger.Log($"Added slot for active ability: {ability.name}", this);

            if (activeAbilitySlots.Count >= 1)
                activeAbilitySlotContainer.SetActive(true);
        }
        public void AddAbilitySlot(PassiveAbilitySO ability)
        {
            PassiveAbilitySlotUI slot = Instantiate(passiveAbilitySlotPrefab, passiveAbilitySlotContainer.transform).GetComponent<PassiveAbilitySlotUI>();
            slot.SetAbility(ability);
            passiveAbilitySlots[ability] = slot;

            int abilityIndex = abilityCollection.PassiveAbilities.IndexOf(ability);
            passiveAbilitySlots[ability].transform.SetSiblingIndex(abilityIndex);

            Logger.Log($"Added slot for passive ability: {ability.name}", this);

            if (passiveAbilitySlots.Count >= 1)
                passiveAbilitySlotContainer.SetActive(true);
        }

        public void RemoveAbilitySlot(ActiveAbilitySO ability)
        {
            // An ability without a slot is ignored, so a second removal of the same ability does
            // nothing.
            if (!activeAbilitySlots.TryGetValue(ability, out ActiveAbilitySlotUI slot))
                return;

            Destroy(slot.gameObject);
            activeAbilitySlots.Remove(ability);
        }
        public void RemoveAbilitySlot(PassiveAbilitySO ability)
        {
            if (!passiveAbilitySlots.TryGetValue(ability, out PassiveAbilitySlotUI slot))
                return;

            Destroy(slot.gameObject);
            passiveAbilitySlots.Remove(ability);
        }
    }
}
