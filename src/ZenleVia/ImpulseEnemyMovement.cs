/*
 * Moves the enemy toward the target in periodic physics impulses. Each impulse is deflected by a
 * random angle and gets an extra push in that random direction.
 */
using UnityEngine;

namespace ZenleVia
{
    public class ImpulseEnemyMovement : EnemyMovement
    {
        [ConditionalField(nameof(movementBehaviour), MovementBehaviour.Continuous)]
        [SerializeField] private float moveTimer = 1f;
        [ConditionalField(nameof(movementBehaviour), MovementBehaviour.Continuous)]
        [SerializeField] private Vector2 moveTimerOffset = new Vector2(0.5f, 1.5f);


        [SerializeField] private float randomMoveAngle = 30f;
        [SerializeField] private float randomMoveStrength = 5f;

        private float moveOffset;
        private float elapsedTime;

        private void Start()
        {
            moveOffset = Random.Range(moveTimerOffset.x, moveTimerOffset.y);
        }

        protected override void HandleMovement()
        {
            if (movementBehaviour != MovementBehaviour.Continuous)
            {
                return;
            }

            if (elapsedTime < moveTimer + moveOffset)
            {
                elapsedTime += Time.deltaTime;
                return;
            }

            // Resetting to moveOffset rather than zero means only the first wait includes the
            // offset. Example: moveTimer 1 and moveOffset 0.8 give a first impulse after 1.8 s,
            // then one every 1 s.
            elapsedTime = moveOffset;
            Move();
        }

        public override void Move()
        {
            if (!IsInMoveRange()) { return; }

            Vector2 movement = CalculateMovementVector();

            float randomAngle = Random.Range(-randomMoveAngle, randomMoveAngle);
            // The random angle is added to the movement's own heading, so the extra push lies
            // within ±randomMoveAngle of the direction to the target.
            float randomAngleRad = Mathf.Deg2Rad * randomAngle + Mathf.Atan2(movement.y, movement.x);
            Vector2 randomVector = new Vector2(Mathf.Cos(randomAngleRad), Mathf.Sin(randomAngleRad));
            movement += randomVector * randomMoveStrength;

            rb.AddForce(movement, ForceMode2D.Impulse);
        }
    }
}
