/*
 * Something status effects can damage or heal, exposing its GameObject.
 */
using UnityEngine;

namespace ZenleVia
{
    public interface IStatusEffectRecipient
    {
        GameObject GameObject { get; }

        void ApplyStatusEffectDamage(float damageAmount);
        void ApplyStatusEffectHeal(float healAmount);
    }
}
