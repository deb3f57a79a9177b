/*
 * Damages and pushes enemies around the mouse position. While the input is held, two indicator
 * objects are created once, shown at the mouse and scaled to the damage and knockback radii;
 * release hides them. On use, colliders within the larger radius are checked. Enemies with
 * EnemyHealth get knockback inside the knockback radius, and falloff-scaled damage plus any status
 * effect inside the damage radius. OnEnd destroys the indicators.
 */
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Abilities/Area Of Effect", fileName = "new Area Of Effect Ability")]
    public class AreaOfEffectActiveAbilitySO : DamageActiveAbilitySO
    {
        [Header ("Ability-specific settings")]
        [SerializeField] private float damageRadius = 2.5f;
        [SerializeField] private float damageFalloff = 1.0f;
        [SerializeField] protected float knockbackRadius = 3.5f;
        [SerializeField] protected float knockbackFalloff = 0.5f;

        [SerializeField] private GameObject areaIndicatorPrefab;

        private Vector2 abilityOrigin = Vector2.zero;

        private GameObject indicatorDamage;
        private GameObject indicatorKnockback;

        /// <summary>
        /// ExecuteAbility sets this for each enemy and ApplyKnockback reads it, so knockback must
        /// be computed right after it is assigned for the same enemy.
        /// </summary>
        private float distanceToEnemy;

        public override void HoldAbility(Character character)
        {
            if (indicatorDamage == null)
            {
                indicatorDamage = Instantiate(areaIndicatorPrefab);
            }
            if (indicatorKnockback == null)
            {
                indicatorKnockback = Instantiate(areaIndicatorPrefab);
            }
            indicatorDamage.SetActive(true);
            indicatorKnockback.SetActive(true);

            abilityOrigin = MouseInputUtility.GetMousePosInWorld();

            indicatorDamage.transform.localScale = new Vector3(damageRadius, damageRadius);
            indicatorKnockback.transform.localScale = new Vector3(knockbackRadius, knockbackRadius);

            indicatorDamage.transform.position = abilityOrigin;
            indicatorKnockback.transform.position = abilityOrigin;
        }
        public override void ReleaseAbility(Character character)
        {
            // Assumes HoldAbility has already run and created both indicators.
            indicatorDamage.SetActive(false);
            indicatorKnockback.SetActive(false);
        }
        protected override void ExecuteAbility(Character character)
        {
            abilityOrigin = MouseInputUtility.GetMousePosInWorld();
            PlayParticle (abilityOrigin);

            // One overlap query covers both effects, and the per-enemy radius checks below
            // separate them.
            float checkDistance = Mathf.Max(damageRadius, knockbackRadius);

            Collider2D[] colliders = Physics2D.OverlapCircleAll(abilityOrigin, checkDistance);
            foreach (var item in colliders)
            {
                if (item.TryGetComponent(out EnemyHealth enemyHealth))
                {
                    distanceToEnemy = Vector2.Distance(abilityOrigin, item.transform.position);

                    if (item.TryGetComponent(out EnemyMovement movement))
                    {
                        if (distanceToEnemy <= knockbackRadius)
                        {
                            ApplyKnockback(movement);
                        }
                    }
                    
                    if (distanceToEnemy <= damageRadius)
                    {
                        // With damageRadius 2.5, falloff 1, baseDamage 20 and minDamage 1, an
                        // enemy at distance 1.25 gets mod 0.5, so 0.5 × 19 + 1 = 10.5 before the
                        // Attack multiplier. At the centre it gets 20, and at the edge it gets 1.
                        float damageMod = 1 - (distanceToEnemy / damageRadius) * damageFalloff;
                        float damageAmount = damageMod * (baseDamage - minDamage) + minDamage;
                        DamageCharacter(enemyHealth, damageAmount);
                        ApplyStatusEffect(enemyHealth);
                    }
                }
            }
        }
        protected override void ApplyKnockback(EnemyMovement enemyMovement)
        {
            // The direction is the unit vector away from the origin, and the magnitude falls
            // linearly from knockbackStrength at the centre. With radius 3.5, falloff 0.5 and
            // strength 5, an enemy at 1.75 gets (1 − 0.25) × 4 + 1 = 4, and one at the edge gets
            // 3.
            Vector2 force = ((Vector2)enemyMovement.transform.position - abilityOrigin) / distanceToEnemy * ((1 - (distanceToEnemy / knockbackRadius) * knockbackFalloff) * (knockbackStrength - 1) + 1);
            ApplyKnockbackToCharacter(enemyMovement, force);
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (indicatorDamage != null)
            {
                Destroy(indicatorDamage);
            }
            if (indicatorKnockback != null)
            {
                Destroy(indicatorKnockback);
            }
        }
    }
}
