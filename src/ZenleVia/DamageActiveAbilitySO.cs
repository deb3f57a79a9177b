/*
 * Shared damage, knockback and status-effect helpers for active abilities. DamageCharacter scales
 * the given amount by the player's Attack stat multiplier and tags it as player-active damage.
 * ApplyStatusEffect builds a fresh effect from the settings and adds it only when the flag is on
 * and the target has a CharacterStatusEffects component.
 */
using UnityEngine;
using UnityEngine.Events;
using ZenleVia;

namespace ZenleVia
{
    public abstract class DamageActiveAbilitySO : ActiveAbilitySO
    {
        [Header ("Knockback Settings")]
        [SerializeField] protected float knockbackStrength = 5.0f;

        [Header ("Damage Settings")]
        [SerializeField] protected float baseDamage = 20.0f;
        /// <summary>
        /// Serves as the floor of the distance falloff interpolation in
        /// AreaOfEffectActiveAbilitySO.
        /// </summary>
        [SerializeField] protected float minDamage = 1.0f;

        [Header("Status Effect")]
        [SerializeField] protected bool applyStatusEffect = false;
        [SerializeField] protected DamageStatusEffectSettings statusEffectSettings;

        public float BaseDamage => baseDamage;
        public float KnockbackStrength => knockbackStrength;
        public bool ShouldApplyStatusEffect => applyStatusEffect;
        public string StatusEffectName => "StatusEffect";

        protected void ApplyStatusEffect(CharacterHealth characterHealth)
        {
            if (!characterHealth.TryGetComponent (out CharacterStatusEffects characterSE) || !applyStatusEffect)
            {
                return;
            }

            StatusEffect se = StatusEffect.CreateStatusEffect(statusEffectSettings, characterSE);
            characterSE.AddStatusEffect(se);
        }

        protected virtual void ApplyKnockback(EnemyMovement enemyMovement)
        {
            // The default push is the fixed vector (strength, strength), whatever the enemy's
            // position. AreaOfEffectActiveAbilitySO overrides it with a directional force.
            enemyMovement.AddKnockback(new Vector2(knockbackStrength, knockbackStrength));
        }
        protected virtual void DamageCharacter (CharacterHealth character, float damageAmount)
        {
            character.Damage(damageAmount * PlayerStatUpgrades.GetStatMultiplier ("Attack"), DamageType.PlayerActive);
        }
    }
}
