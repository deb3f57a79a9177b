/*
 * Maps five input actions, named Ability1 to Ability5, onto slots 0 to 4 of the player's active
 * ability collection and drives each slot every frame. A slot is held while its button is pressed,
 * then released and used on the frame the button is let go. Using an ability spends its resource
 * cost first and fires it only if the withdrawal succeeds. The component disables itself when the
 * PlayerCharacter or PlayerResources sibling is missing, and an empty slot or one on cooldown is
 * skipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

namespace ZenleVia
{
    public class PlayerAbilities : NSMonoBehaviour
    {
        private readonly Dictionary<InputAction, int> abilityActions = new Dictionary<InputAction, int>();
        private AbilityCollection abilityCollection;

        private PlayerResources playerResources;
        private PlayerCharacter player;

        private PlayerInput playerInput;

        private void Start()
        {
            playerInput = GameManager.Instance.PlayerInput;

            abilityCollection = PlayerInventoryManager.GetAbilityCollection();

            // Disabling stops Update, which would otherwise use the unset fields.
            if (!TryGetComponent(out player))
            {
                enabled = false;
                return;
            }

            if (!TryGetComponent(out playerResources))
            {
                enabled = false;
                return;
            }

            SetupInput();
        }

        private void SetupInput()
        {
            InputAction[] actions = new InputAction[]
            {
            playerInput.actions["Ability1"],
            playerInput.actions["Ability2"],
            playerInput.actions["Ability3"],
            playerInput.actions["Ability4"],
            playerInput.actions["Ability5"],
            };

            for (int i = 0; i < actions.Length; i++)
            {
                // Each action's position in the array becomes its slot index.
                abilityActions.Add(actions[i], i);
            }
        }

        private void Update()
        {
            foreach (InputAction action in abilityActions.Keys)
            {
                // Both checks run every frame, so the hold call repeats for as long as the button
                // stays down.
                if (action.IsPressed())
                {
                    HoldAbility(GetActiveAbility(abilityActions[action]));
                }
                if (action.WasReleasedThisFrame())
                {
                    // The ability gets ReleaseAbility before UseAbility on the same frame.
                    ReleaseAbility(GetActiveAbility(abilityActions[action]));
                    UseAbility(GetActiveAbility(abilityActions[action]));
                }
            }
        }

        private void UseAbility(ActiveAbilitySO ability)
        {
            if (ability == null) { return; }
            if (ability.Cooldown) { return; }

            // The ability fires only when TryWithdrawResources reports success; otherwise the
            // shortfall is logged.
            if (playerResources.TryWithdrawResources(ability.Resource, ability.ResourceCost))
            {
                ability.UseAbility(player);
            }
            else
            {
                Logger.Log("Player could not afford ability " + ability.name + ", not enough " + ability.Resource.Name, this);
            }
        }

        private void HoldAbility(ActiveAbilitySO ability)
        {
            if (ability == null) { return; }
            if (ability.Cooldown) { return; }

            ability.HoldAbility(player);
        }

        private void ReleaseAbility(ActiveAbilitySO ability)
        {
            if (ability == null) { return; }
            if (ability.Cooldown) { return; }

            ability.ReleaseAbility(player);
        }

        private ActiveAbilitySO GetActiveAbility(int index)
        {
            // Slots beyond the collection's count return null, which the callers treat as empty.
            if (index < abilityCollection.ActiveAbilities.Count)
            {
                return abilityCollection.ActiveAbilities[index];
            }
            return null;
        }
    }
}
