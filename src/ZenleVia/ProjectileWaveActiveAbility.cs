/*
 * When used, places projectileAmount primitive spheres evenly on a circle of radius
 * projectileSpawnDistance around the character. Holding and releasing do nothing.
 */
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Abilities/Projectile Wave", fileName = "new Projectile Wave Ability")]
    public class ProjectileWaveActiveAbility : DamageActiveAbilitySO
    {
        [Header ("Ability-specific Settings")]
        [SerializeField] private int projectileAmount = 10;
        [SerializeField] private float projectileSpawnDistance = 0.5f;

        public override void HoldAbility(Character character)
        {
        }
        public override void ReleaseAbility(Character character)
        {

        }
        protected override void ExecuteAbility(Character character)
        {
            base.ExecuteAbility(character);
            Vector2 center = character.transform.position;
            // With 10 projectiles the step is 36 degrees, so the second sphere sits at the centre
            // plus (cos 36°, sin 36°) × 0.5, about (0.40, 0.29). With 0 projectiles the loop never
            // runs.
            float angleRange = 360f / projectileAmount;

            for (int i = 0; i < projectileAmount; i++)
            {
                float angle = i * angleRange;
                angle *= Mathf.Deg2Rad;
                Vector2 position = center + (new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * projectileSpawnDistance);
                GameObject obj = GameObject.CreatePrimitive(PrimitiveType.Sphere);
                obj.transform.position = position;
            }
        }
    }
}
