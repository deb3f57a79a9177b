/*
 * Boss whose defenders must all die before it is rescued. AddDefenders tracks each defender that
 * has an EnemyHealth, stops it despawning, raises its follow distance to 50 and listens for its
 * death. Each death undoes those changes for that defender. When none remain, the Rescued
 * animation plays, the alert is destroyed, and Despawn kills the villager 10 seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZenleVia
{
    public class VillagerCharacter : BossCharacter
    {
        private Dictionary<EnemyHealth, EnemyCharacter> defendingEnemies;
        private Dictionary<EnemyMovement, float> originalFollowDistances;
        private Animator animator;

        protected override void Awake()
        {
            base.Awake();
            animator = GetComponentInChildren<Animator>();
        }

        public void AddDefenders(EnemyCharacter[] defenders)
        {
            // Each call replaces both dictionaries, dropping defenders from any earlier call, and
            // a defender listed twice makes Add throw.
            defendingEnemies = new Dictionary<EnemyHealth, EnemyCharacter>();
            originalFollowDistances = new Dictionary<EnemyMovement, float>();

            foreach (EnemyCharacter defender in defenders)
            {
                if (defender.TryGetComponent(out EnemyHealth defenderHealth))
                {
                    if (defender.TryGetComponent(out EnemyMovement enemyMovement))
                    {
                        // The original distance is stored so HandleDefenderDeath can restore it.
                        originalFollowDistances.Add(enemyMovement, enemyMovement.GetFollowDistance());
                        enemyMovement.SetFollowDistance(50);
                    }

                    defendingEnemies.Add(defenderHealth, defender);
                    defender.SetShouldDespawn(false);
                    defenderHealth.OnDeath.AddListener(HandleDefenderDeath);
                }
            }
        }

        private void HandleDefenderDeath(IDamageable enemyDamageable)
        {
            if (enemyDamageable is EnemyHealth enemyHealth)
            {
                enemyHealth.TryGetComponent(out EnemyMovement enemyMovement);

                defendingEnemies[enemyHealth].SetShouldDespawn(true);
                defendingEnemies.Remove(enemyHealth);

                if (enemyMovement)
                {
                    float originalFollowDistance = originalFollowDistances[enemyMovement];
                    enemyMovement.SetFollowDistance(originalFollowDistance);
                    originalFollowDistances.Remove(enemyMovement);
                }
            }
            // This check runs for any damageable that reports a death, so the last tracked death
            // triggers the rescue.
            if (defendingEnemies.Count == 0)
            {
                animator.SetBool("Rescued", true);
                Invoke(nameof(Despawn), 10f);
                alert.Destroy();
            }
        }

        private void Despawn()
        {
            // Death goes through the villager's own EnemyHealth, and then the Rescued flag and
            // both dictionaries are reset.
            GetComponent<EnemyHealth>().Die();
            animator.SetBool("Rescued", false);
            defendingEnemies.Clear();
            originalFollowDistances.Clear();
        }
    }
}
