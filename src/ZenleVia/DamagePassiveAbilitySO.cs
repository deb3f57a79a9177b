/*
 * Damage and status-effect helpers for passive abilities that work from a Character rather than a
 * health component. DamageCharacter looks up CharacterHealth and skips targets without one. It
 * scales the amount by the Attack stat multiplier and tags it as player-passive damage.
 * ApplyStatusEffect adds a new effect only when the flag is enabled and the target has a
 * CharacterStatusEffects component.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace ZenleVia
{
    public abstract class DamagePassiveAbilitySO : PassiveAbilitySO
    {
        [Header ("Damage Settings")]
        [SerializeField, FormerlySerializedAs("damageAmount")] protected float baseDamage = 50.0f;

        [Header("Status Effect")]
        [SerializeField] protected bool applyStatusEffect = false;
        [SerializeField] protected DamageStatusEffectSettings statusEffectSettings;

        public float BaseDamage => baseDamage;
        public string StatusEffectName => "StatusEffect";

        protected virtual void DamageCharacter (Character character, float damageAmount)
        {
            if (character.TryGetComponent(out CharacterHealth characterHealth))
            {
                characterHealth.Damage(damageAmount * PlayerStatUpgrades.GetStatMultiplier("Attack"), DamageType.PlayerPassive);
            }
        }
        protected virtual void ApplyStatusEffect(Character character)
        {
            if (!character.TryGetComponent(out CharacterStatusEffects characterSE) || !applyStatusEffect)
            {
                return;
            }

            StatusEffect se = StatusEffect.CreateStatusEffect(statusEffectSettings, characterSE);
            characterSE.AddStatusEffect(se);
        }

        public override void Tick()
        {

        }
    }
}
