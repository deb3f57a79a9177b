/*
 * Base for effects that hurt their recipient: each interval, ApplyEffect hands the fixed
 * DamagePerInterval to DamageCharacter, which by default calls the recipient's
 * ApplyStatusEffectDamage; subclasses can override DamageCharacter to change that delivery.
 */
namespace ZenleVia
{
    public abstract class DamageStatusEffect : StatusEffect
    {
        protected float DamagePerInterval { get; private set; }

        public DamageStatusEffect(
            IStatusEffectRecipient statusEffectRecipient,
            int durationTicks,
            int effectIntervalTicks,
            float damagePerInterval) : base(statusEffectRecipient, durationTicks, effectIntervalTicks)
        {
            DamagePerInterval = damagePerInterval;
        }

        /// <summary>
        /// Leaves DamagePerInterval at 0 and Recipient unset, as for a serialized template
        /// instance.
        /// </summary>
        public DamageStatusEffect()
        {
        }

        protected override void ApplyEffect()
        {
            DamageCharacter(Recipient, DamagePerInterval);
        }

        protected virtual void DamageCharacter(IStatusEffectRecipient statusEffectRecipient, float damageAmount)
        {
            statusEffectRecipient.ApplyStatusEffectDamage(damageAmount);
        }
    }
}
