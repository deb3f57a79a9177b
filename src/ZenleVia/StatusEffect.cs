/*
 * Runs a timed effect in fixed ticks. The full constructor stores the recipient and timing and
 * raises the started notifications. Each Tick advances the elapsed count and calls ApplyEffect
 * every effectIntervalTicks; once the duration is used up, the next Tick calls EndEffect, which
 * raises the finished notifications once. The static CreateStatusEffect overloads use reflection
 * to build a fresh instance of a template's runtime type from settings.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public abstract class StatusEffect : ITickable
    {
        public IStatusEffectRecipient Recipient { get; private set; }

        public static event UnityAction<StatusEffect> OnEffectStarted;
        public static event UnityAction<StatusEffect> OnEffectFinished;

        public event UnityAction<StatusEffect> OnStarted;
        public event UnityAction<StatusEffect> OnFinished;
        public event UnityAction OnTicked;

        protected int elapsedDurationTicks;
        protected int elapsedEffectIntervalTicks;
        protected int durationTicks = 150;
        protected int effectIntervalTicks = 10;
        private bool isFinished;
        protected abstract void ApplyEffect();

        public StatusEffect(IStatusEffectRecipient statusEffectRecipient, int durationTicks, int effectIntervalTicks)
        {
            isFinished = false;
            Recipient = statusEffectRecipient;
            this.durationTicks = durationTicks;
            this.effectIntervalTicks = effectIntervalTicks;
            elapsedDurationTicks = 0;
            // Starting the countdown full delays the first ApplyEffect to the interval's last
            // tick. With duration 150 and interval 10, it fires on ticks 10, 20 … 150, fifteen
            // times, and tick 151 ends the effect. An interval of 0 or 1 applies on every tick.
            elapsedEffectIntervalTicks = effectIntervalTicks;

            // StatusEffectManager reacts to OnEffectStarted, so particles appear as soon as the
            // effect is constructed, before any recipient accepts it.
            ITickable.OnStarted?.Invoke(this);
            OnEffectStarted?.Invoke(this);
            OnStarted?.Invoke(this);
        }

        /// <summary>
        /// Leaves Recipient null, raises nothing and keeps the default 150 and 10 ticks;
        /// CreateStatusEffect reads only such an instance's type.
        /// </summary>
        public StatusEffect()
        {
        }

        public virtual void Tick()
        {
            if (isFinished) return;
            
            if (elapsedDurationTicks < durationTicks)
            {
                elapsedDurationTicks++;
                elapsedEffectIntervalTicks--;

                if (elapsedEffectIntervalTicks <= 0)
                {
                    ApplyEffect();
                    elapsedEffectIntervalTicks = effectIntervalTicks;
                }
            }
            else
            {
                EndEffect();
            }

            // Also raised on the tick that ends the effect; later ticks return before reaching it.
            OnTicked?.Invoke();
        }

        public virtual void EndEffect()
        {
            // The guard makes repeat calls harmless: CharacterStatusEffects.RemoveStatusEffect,
            // reached through OnFinished, calls EndEffect again and returns here at once.
            if (isFinished) return;
            isFinished = true;
            
            ITickable.OnFinished?.Invoke(this);
            OnEffectFinished?.Invoke(this);
            OnFinished?.Invoke(this);
        }

        public void AddDuration(int addedDuration)
        {
            durationTicks += addedDuration;
        }

        /// <summary>
        /// Only the elapsed ticks restart; the interval countdown and durationTicks keep their
        /// values.
        /// </summary>
        public void ResetElapsedDuration()
        {
            elapsedDurationTicks = 0;
        }

        public static StatusEffect CreateStatusEffect(
            StatusEffect effect,
            IStatusEffectRecipient recipient,
            int durationTicks,
            int effectIntervalTicks,
            float healthChange) 
        {
            // The template's runtime type must have a public constructor taking exactly these
            // arguments, or Activator.CreateInstance throws. The heal overload passes
            // HealPerInterval in the float slot.
            return (StatusEffect)Activator.CreateInstance(effect.GetType(), recipient, durationTicks, effectIntervalTicks, healthChange);
        }

        public static StatusEffect CreateStatusEffect(StatusEffect effect, IStatusEffectRecipient recipient, int durationTicks, int effectIntervalTicks) 
        {
            return (StatusEffect)Activator.CreateInstance(effect.GetType(), recipient, durationTicks, effectIntervalTicks);
        }

        public static StatusEffect CreateStatusEffect(StatusEffectSettings settings, IStatusEffectRecipient recipient)
        {
            return CreateStatusEffect(settings.StatusEffect, recipient, settings.DurationTicks, settings.EffectIntervalTicks);
        }

        public static StatusEffect CreateStatusEffect(DamageStatusEffectSettings settings, IStatusEffectRecipient recipient)
        {
            return CreateStatusEffect(settings.StatusEffect, recipient, settings.DurationTicks, settings.EffectIntervalTicks, settings.DamagePerInterval);
        }
        public static StatusEffect CreateStatusEffect(HealStatusEffectSettings settings, IStatusEffectRecipient recipient)
        {
            return CreateStatusEffect(settings.StatusEffect, recipient, settings.DurationTicks, settings.EffectIntervalTicks, settings.HealPerInterval);
        }
    }

    [Serializable]
    public class StatusEffectSettings
    {
        public StatusEffect StatusEffect => statusEffect;
        [SerializeReference] private StatusEffect statusEffect;
        [SerializeField] private int durationTicks = 30;
        public int DurationTicks => durationTicks;
        [SerializeField] private int effectIntervalTicks = 4;
        public int EffectIntervalTicks => effectIntervalTicks;
    }

    [Serializable]
    public class DamageStatusEffectSettings : StatusEffectSettings
    {
        [SerializeField] private float damagePerInterval = 10f;
        public float DamagePerInterval => damagePerInterval;
    }

    [Serializable]
    public class HealStatusEffectSettings : StatusEffectSettings
    {
        [SerializeField] private float healPerInterval = 10f;
        public float HealPerInterval => healPerInterval;
    }
}
