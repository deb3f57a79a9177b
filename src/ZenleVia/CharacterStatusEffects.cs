/*
 * Keeps the status effects active on one character and routes their damage and healing into the
 * sibling CharacterHealth. AddStatusEffect keeps at most one effect per runtime type: a second
 * effect of a type already held is ended at once, and the held one restarts its duration. Each
 * stored effect's OnFinished is wired back to RemoveStatusEffect, so an effect that runs out
 * unlinks itself from the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    public class CharacterStatusEffects : NSMonoBehaviour, IStatusEffectRecipient
    {
        protected List<StatusEffect> statusEffects = new List<StatusEffect>();
        protected CharacterHealth characterHealth;
        public GameObject GameObject => gameObject;

        private void Start()
        {
            // Stays null when the GameObject has no CharacterHealth; the damage and heal methods
            // then do nothing, and AddStatusEffect skips its alive check.
            characterHealth = GetComponent<CharacterHealth>();
        }

        public virtual void ApplyStatusEffectDamage(float damageAmount)
        {
            if (characterHealth != null)
            {
                characterHealth.Damage(damageAmount, DamageType.StatusEffect);
            }
        }

        public virtual void ApplyStatusEffectHeal(float healAmount)
        {
            if (characterHealth != null)
            {
                characterHealth.Heal(healAmount);
            }
        }

        public void AddStatusEffect(StatusEffect effect)
        {
            // A dead character accepts no effects: the incoming one is ended so that its finish
            // events still fire.
            if (characterHealth != null && !characterHealth.IsAlive)
            {
                RemoveStatusEffect(effect);
                return;
            }
            
            // Refresh existing status effect duration if it has the same type
            if (HasEffect(effect, out StatusEffect existingEffect))
            {
                // Ending the duplicate raises its finish events, which returns any particles
                // spawned when it was constructed. The held effect keeps its interval countdown,
                // and only its elapsed ticks go back to 0, so a poison at tick 120 of 150 runs 150
                // more ticks.
                effect.EndEffect();
                existingEffect.ResetElapsedDuration();
            }
            else    // Otherwise, add the new status effect
            {
                statusEffects.Add(effect);
                effect.OnFinished += RemoveStatusEffect;
            }
        }

        // If there's an effect of the same type, return true
        protected bool HasEffect(StatusEffect effect, out StatusEffect existingEffect)
        {
            foreach (StatusEffect currentStatusEffect in statusEffects)
            {
                if (currentStatusEffect.GetType() != effect.GetType())
                    continue;
                
                existingEffect = currentStatusEffect;
                return true;
            }

            existingEffect = null;
            return false;
        }

        protected void RemoveStatusEffect(StatusEffect effect)
        {
            effect.EndEffect();
            statusEffects.Remove(effect);
            effect.OnFinished -= RemoveStatusEffect;
        }
    }
}
