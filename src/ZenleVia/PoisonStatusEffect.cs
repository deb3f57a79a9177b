/*
 * Poison damage-over-time effect that adds nothing to DamageStatusEffect; its own runtime type is
 * what keeps it apart from other effects in CharacterStatusEffects and in the particle lookup.
 */
namespace ZenleVia
{
    public class PoisonStatusEffect : DamageStatusEffect
    {
        public PoisonStatusEffect(
            IStatusEffectRecipient statusEffectRecipient,
            int durationTicks,
            int effectIntervalTicks,
            float damagePerInterval) : base(statusEffectRecipient, durationTicks, effectIntervalTicks,
            damagePerInterval)
        {
        }

        public PoisonStatusEffect()
        {
        }

        protected override void ApplyEffect()
        {
            base.ApplyEffect();
        }
    }
}
