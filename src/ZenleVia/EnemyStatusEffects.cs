/*
 * Clears every status effect on an enemy when it returns to its pool, so a reused enemy starts
 * without its old effects; it has no per-update work.
 */
using ZenleVia.ObjectPools;
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    public class EnemyStatusEffects : CharacterStatusEffects, IEnemyComponent
    {
        public Behaviour Behaviour => this;
        private EnemyCharacter enemyCharacter;

        private void OnEnable()
        {
            enemyCharacter = GetComponent<EnemyCharacter>();
            enemyCharacter.OnReturnedToPool += HandleReturnedToPool;
        }

        private void OnDisable()
        {
            enemyCharacter.OnReturnedToPool -= HandleReturnedToPool;
        }

        public void UpdateEnemy()
        {

        }

        private void HandleReturnedToPool(IPoolable poolable)
        {
            // Iterating a copy keeps the loop valid if RemoveStatusEffect changes statusEffects.
            foreach (StatusEffect statusEffect in new List<StatusEffect>(statusEffects))
            {
                RemoveStatusEffect(statusEffect);
            }
        }
    }
}
