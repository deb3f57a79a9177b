/*
 * Tags where damage comes from when it is passed to IDamageable.Damage.
 */
namespace ZenleVia
{
    public enum DamageType
    {
        StatusEffect,
        PlayerActive,
        PlayerPassive,
        PlayerAttack,
        Enemy
    }
}
