/*
 * Fire damage-over-time effect that adds nothing to DamageStatusEffect; its own runtime type is
 * what keeps it apart from other effects in CharacterStatusEffects and in the particle lookup.
 */
namespace ZenleVia
{
    public class FireStatusEffect : DamageStatusEffect
    {
        public FireStatusEffect(
            IStatusEffectRecipient statusEffectRecipient,
            int durationTicks,
            int effectIntervalTicks,
            float damagePerInterval) : base(statusEffectRecipient, durationTicks, effectIntervalTicks,
            damagePerInterval)
        {
        }

        public FireStatusEffect()
        {
        }

        protected override void ApplyEffect()
        {
            base.ApplyEffect();
        }
    }
}
