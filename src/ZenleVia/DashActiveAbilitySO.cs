/*
 * Dashes the character toward the mouse and damages enemies along the path. Holding shows a
 * direction indicator placed halfway along the dash and rotated toward the mouse; releasing hides
 * it. On use, a circle cast damages each EnemyHealth it hits along the full range, then the
 * position is eased to the target over dashDuration. OnEnd destroys the indicator.
 */
using UnityEngine;
using ZenleVia;
using System.Threading;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Abilities/DashAbility", fileName = "new dashAbility")]
    public class DashActiveAbilitySO : DamageActiveAbilitySO
    {
        [Header ("Ability-specific settings")]
        [SerializeField] private float dashRange = 10.0f;
        [SerializeField] private float dashDuration = 0.25f;
        [SerializeField] private float damageWidth = 0.5f;
        [SerializeField] private GameObject directionIndicatorPrefab;

        private GameObject directionIndicator;

        public override void HoldAbility(Character character)
        {
            if (directionIndicator == null)
            {
                directionIndicator = Instantiate(directionIndicatorPrefab);
            }
            directionIndicator.SetActive(true);
            // Width follows damageWidth, and the length stays at the prefab's own scale.
            directionIndicator.transform.localScale = new Vector3(damageWidth, 1);
            Vector2 direction = MouseInputUtility.GetDirectionToMouse(character.transform.position).normalized;
            // With the character at the origin, the mouse along (0.6, 0.8) and dashRange 10, the
            // indicator sits at (3, 4) at an angle of about 53 degrees.
            Vector2 indicatorPosition = (Vector2)character.transform.position + direction * (dashRange / 2);
            float indicatorAngle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

            directionIndicator.transform.SetPositionAndRotation(indicatorPosition, Quaternion.Euler(0, 0, indicatorAngle));
        }
        public override void ReleaseAbility(Character character)
        {
            directionIndicator.SetActive(false);
        }
        protected override void ExecuteAbility(Character character)
        {
            Vector2 castDirection = MouseInputUtility.GetDirectionToMouse(character.transform.position).normalized;
            Vector2 dashTargetPosition = (Vector2)character.transform.position + castDirection * dashRange;

            // Hits are gathered from the starting position before any movement, so damage lands at
            // once rather than as the character passes.
            RaycastHit2D[] raycastHits = Physics2D.CircleCastAll(character.transform.position, damageWidth, castDirection, dashRange);
            foreach (var item in raycastHits)
            {
                if (item.transform.TryGetComponent(out EnemyHealth enemy))
                {
                    DamageCharacter(enemy, baseDamage);
                }
            }

            CancellationToken cancellationToken = character.destroyCancellationToken;

            // The call is not awaited, so the method returns while the move runs over later
            // frames. The character's destroy token stops the move if the character is destroyed.
            InterpolationUtilities.LerpVector2Async(character.transform.position, dashTargetPosition, dashDuration, (lerpedPos) => { character.transform.position = lerpedPos; }, InterpolationUtilities.EasingMethods.EaseInBack, cancellationToken);
        }

        public override void OnEnd()
        {
            base.OnEnd();
            if (directionIndicator != null)
            {
                Destroy(directionIndicator);
            }
        }
    }
}
