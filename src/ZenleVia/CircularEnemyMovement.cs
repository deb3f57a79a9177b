/*
 * Enemy movement that sets the body's velocity straight toward the target at movementSpeed on each
 * move, and skips moves while out of range.
 */
using UnityEngine;

namespace ZenleVia
{
    public class CircularEnemyMovement : EnemyMovement
    {
        protected override Vector2 CalculateMovementVector()
        {
            return GetDirectionToTarget() * movementSpeed;
        }

        public override void Move()
        {
            if (!IsInMoveRange()) { return; }
            Vector2 desiredVelocity = CalculateMovementVector();
            rb.velocity = desiredVelocity;
        }
    }
}
