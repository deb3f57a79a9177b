/*
 * Adds tick-counted cooldowns to abilities triggered by input. UseAbility runs only when no
 * cooldown is active. It starts the cooldown, runs ExecuteAbility and then raises AbilityUsed.
 * Each Tick counts the cooldown down and clears it at zero. OnStart clears any cooldown, and
 * PlayParticle lets subclasses spawn a pooled one-shot effect.
 */
using ZenleVia.ObjectPools;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public abstract class ActiveAbilitySO : AbilitySO
    {
        [Header ("Resource Settings")]
        [SerializeField] private float resourceCost = 10.0f;

        [SerializeField] private int cooldownTicks = 60;

        [Header("Particle")]
        [SerializeField] private GameObject particlePrefab;

        public float ResourceCost => resourceCost;
        public int CooldownTicks => cooldownTicks;
        public bool Cooldown { get; protected set; }
        public int RemainingCooldownTicks { get; protected set; }

        public event UnityAction AbilityUsed;
        public event UnityAction<int> CooldownStarted;
        public event UnityAction CooldownEnded;

        public abstract void HoldAbility(Character character);
        public abstract void ReleaseAbility(Character character);

        public virtual void UseAbility(Character character)
        {
            if (Cooldown)
            {
                return;
            }

            // The cooldown starts before the ability runs, so CooldownStarted fires before
            // AbilityUsed.
            SetCooldown(true);

            ExecuteAbility(character);
            AbilityUsed?.Invoke();
        }
        protected virtual void PlayParticle(Vector2 position)
        {
            // If the pool yields no instance, nothing plays.
            if (ObjectPoolUtilities.TrySpawnPoolable(particlePrefab, out ParticleController particle, position, default))
            {
                particle.PlayParticleSystemOnce();
            }
        }
        public override void OnStart(Character character = null)
        {
            base.OnStart(character);
            SetCooldown(false);
        }
        public override void Tick()
        {
            base.Tick();

            if (!Cooldown)
            {
                return;
            }

            // With cooldownTicks 60, UseAbility sets 60, and the 60th Tick afterwards reaches 0
            // and ends the cooldown. A value of 0 ends it on the first Tick, at -1.
            RemainingCooldownTicks--;

            if (RemainingCooldownTicks > 0)
            {
                return;
            }

            SetCooldown(false);
            CooldownEnded?.Invoke();
        }

        public void SetCooldown(bool enabled)
        {
            // Resets the counter in both directions, so clearing through SetCooldown(false) never
            // raises CooldownEnded; only Tick does.
            RemainingCooldownTicks = CooldownTicks;
            Cooldown = enabled;

            if (enabled)
            {
                CooldownStarted?.Invoke(CooldownTicks);
            }
        }
    }
}
