/*
 * Anything that takes damage, given an amount and a damage type.
 */
namespace ZenleVia
{
    public interface IDamageable
    {
        void Damage(float damageAmount, DamageType damageType);
    }
}
