/*
 * Steers toward the target while adding a sideways offset at right angles to that heading, which
 * swings back and forth as a cosine of time.
 */
using UnityEngine;

namespace ZenleVia
{
    public class SwayEnemyMovement : EnemyMovement
    {
        [SerializeField] private float waveSpeed = 5f;
        [SerializeField] private float waveAmplitude = 1.4f;

        public override void Move()
        {
            if (!IsInMoveRange()) { return; }

            float waveScale = Mathf.Cos(Time.time * waveSpeed) * waveAmplitude;

            Vector2 desiredVelocity = CalculateMovementVector();

            // The offset's length swings up to waveAmplitude / 2, which is 0.7 with the defaults.
            Vector2 addedVector = new Vector2(-desiredVelocity.y, desiredVelocity.x).normalized * (waveScale / 2);

            desiredVelocity += addedVector;

            rb.velocity = desiredVelocity;
        }
    }
}
