/*
 * Keeps player health in step with a health ResourceSO. Damage is scaled by the DamageReceived
 * multiplier, applied to the base health, then withdrawn from the resource, whose change event
 * sets health to the resource's new value.
 */
using ZenleVia;
using UnityEngine;

namespace ZenleVia
{
    public class PlayerHealth : CharacterHealth
    {
        [Header("Settings")]
        [SerializeField] private ResourceSO healthResource;
        private void Start()
        {
            if (healthResource != null)
            {
                MaxHealth = healthResource.MaxValue;
                CurrentHealth = healthResource.MaxValue;
            }
        }

        private void OnEnable()
        {
            // Requires healthResource to be assigned; Start tolerates null, but this subscription
            // does not.
            healthResource.OnValueChanged += HandleValueChanged;
        }

        private void OnDisable()
        {
            healthResource.OnValueChanged -= HandleValueChanged;
        }

        private void HandleValueChanged(float oldValue, float newValue)
        {
            SetHealth(newValue);
        }

        public override void Damage(float damageAmount, DamageType damageType)
        {
            if (!CanTakeDamage || !IsAlive) { return; }

            // Example: a multiplier of 0.5 turns 20 damage into 10.
            damageAmount *= PlayerStatUpgrades.GetStatMultiplier("DamageReceived");

            base.Damage(damageAmount, damageType);

            healthResource.WithdrawResources(damageAmount);

            AudioManager.Instance.SoundPackPlayAny("PlayerDamaged");
        }

        public override void Die()
        {
            base.Die();
            Debug.Log("Player Death");
        }
    }
}
