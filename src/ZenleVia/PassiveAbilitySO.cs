/*
 * Empty abstract base that marks an AbilitySO as passive, so code can keep passive abilities apart
 * by type.
 */
namespace ZenleVia
{
    public abstract class PassiveAbilitySO : AbilitySO
    {
    }
}
