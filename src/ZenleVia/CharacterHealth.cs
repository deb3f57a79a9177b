/*
 * Keeps health between zero and MaxHealth and raises OnDeath with itself when it reaches zero.
 * Damage and Heal both go through SetHealth, which clamps the value and then calls Die.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    /// <summary> Health that dies once, when it reaches zero. </summary>
    public class CharacterHealth : NSMonoBehaviour, IDamageable
    {
        [field: SerializeField] public float MaxHealth { get; protected set; } = 100f;
        public float CurrentHealth { get; protected set; }
        public bool IsAlive { get; protected set; } = true;
        public bool CanTakeDamage { get; protected set; } = true;

        public UnityEvent<IDamageable> OnDeath { get; } = new UnityEvent<IDamageable>();

        public virtual void Damage(float damageAmount, DamageType damageType)
        {
            if (!CanTakeDamage || !IsAlive) { return; }

            SetHealth(CurrentHealth - damageAmount);
        }

        public void Heal(float healAmount)
        {
            if (!IsAlive) { return; }

            SetHealth(CurrentHealth + healAmount);
        }

        public void SetHealth(float health)
        {
            // Overkill and overhealing are clamped: 30 health minus 50 damage gives 0 and calls
            // Die, while healing stops at MaxHealth.
            CurrentHealth = Mathf.Clamp(health, 0, MaxHealth);

            if (CurrentHealth <= 0)
            {
                Die();
            }
        }

        /// <summary>
        /// Once IsAlive is false, later calls return early, so OnDeath is raised once per life.
        /// </summary>
        public virtual void Die()
        {
            if (!IsAlive) { return; }

            IsAlive = false;
            CurrentHealth = 0;
            OnDeath.Invoke(this);
        }
    }
}
