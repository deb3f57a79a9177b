/*
 * Base enemy movement. On spawn it finds the player by tag as its target and zeroes motion. Each
 * UpdateEnemy then sets the rigidbody velocity toward the target, while FixedUpdate adds a
 * decaying knockback on top. Subclasses change the pattern by overriding HandleMovement, Move or
 * CalculateMovementVector. The optional range limit turns every Move into a no-op while the target
 * is farther than moveRange.
 */
using UnityEngine;

namespace ZenleVia
{
    [RequireComponent(typeof(EnemyCharacter))]
    [RequireComponent(typeof(Rigidbody2D))]
    public class EnemyMovement : NSMonoBehaviour, IEnemyComponent
    {
        public Transform Target { get; protected set; }
        public Behaviour Behaviour => this;

        [Header("Settings")]
        [SerializeField] protected string playerTag = "Player";
        [SerializeField] protected float movementSpeed = 3f;
        [SerializeField] protected float knockbackDecayTime = 2.5f;

        [Space]
        [SerializeField] protected MovementBehaviour movementBehaviour;
        [SerializeField] protected bool onlyMoveInRange = false;
        [ConditionalField(nameof(onlyMoveInRange))]
        [SerializeField] protected float moveRange = 50f;

        protected EnemyCharacter character;
        protected Rigidbody2D rb;
        protected Vector2 knockbackForce = Vector2.zero;

        public enum MovementBehaviour { Continuous, Custom }

        private void Awake()
        {
            rb = GetComponent<Rigidbody2D>();
            character = GetComponent<EnemyCharacter>();
        }

        private void OnEnable()
        {
            // Subscribed here and removed in OnDisable so a disabled enemy gets no spawn
            // callbacks; Awake has already cached character.
            character.OnSpawned += HandleCharacterSpawned;
        }

        private void OnDisable()
        {
            character.OnSpawned -= HandleCharacterSpawned;
        }


        protected virtual void HandleCharacterSpawned(ObjectPools.IPoolable poolable)
        {
            Target = GetPlayerTransform();
            ResetMovement();
        }

        public virtual void UpdateEnemy()
        {
            HandleMovement();
        }

        protected virtual void FixedUpdate()
        {
            // Knockback is added on every physics step on top of whatever velocity Move last set,
            // so it pushes against steering until it decays.
            ApplyKnockback();
        }

        protected virtual void HandleMovement()
        {
            // With Custom behaviour nothing moves here, and Move must be called from elsewhere.
            if (movementBehaviour == MovementBehaviour.Continuous)
            {
                Move();
            }
        }

        /// <summary> Calls <see cref="CalculateMovementVector"/> and sets the resulting vector to RB.Velocity </summary>
        public virtual void Move()
        {
            if (!IsInMoveRange()) { return; }
            Vector2 desiredVelocity = CalculateMovementVector();
            rb.velocity = desiredVelocity;
        }
        /// <summary> Sets the given vector to RB.Velocity </summary>
        public virtual void Move(Vector2 movementVector)
        {
            if (!IsInMoveRange()) { return; }
            rb.velocity = movementVector;
        }

        public virtual void AddKnockback(Vector2 knockbackForce)
        {
            // The force starts at full strength and is interpolated toward zero over
            // knockbackDecayTime seconds. The interpolation is tied to destroyCancellationToken,
            // so it stops when the object is destroyed.
            this.knockbackForce = knockbackForce;
            InterpolationUtilities.LerpVector2Async(knockbackForce, Vector2.zero, knockbackDecayTime, lerpedVector =>
            {
                this.knockbackForce = lerpedVector;
            }, destroyCancellationToken);
        }

        protected virtual void ApplyKnockback()
        {
            rb.velocity += knockbackForce;
        }

        /// <summary> Calculates the desired velocity </summary>
        protected virtual Vector2 CalculateMovementVector()
        {
            return GetDirectionToTarget() * movementSpeed;
        }

        /// <summary> Gets the direction to the target </summary>
        public Vector2 GetDirectionToTarget()
        {
            if (Target == null)
            {
                return Vector2.zero;
            }

            Vector3 targetPos = Target.position;
            Vector3 direction = targetPos - transform.position;
            float dirMag = direction.magnitude;

            // Dividing by the 3D magnitude gives a unit vector; for example, a target offset of
            // (3, 4) gives (0.6, 0.8).
            return (Vector2)(direction / dirMag);
        }

        public void SetFollowDistance(float newDistance)
        {
            // moveRange also serves as the follow distance that IsInMoveRange checks.
            moveRange = newDistance;
        }

        public float GetDistanceToTarget()
        {
            // Precondition: Target must already be assigned.
            return CalculateDistanceToPoint(Target.position);
        }

        public float GetSpeed()
        {
            return rb.velocity.magnitude;
        }

        public float GetFollowDistance()
        {
            return moveRange;
        }

        public void SetTarget(Transform target)
        {
            Target = target;
        }

        protected float CalculateDistanceToPoint(Vector2 targetPoint)
        {
            return Vector2.Distance(transform.position, targetPoint);
        }

        protected Transform GetPlayerTransform()
        {
            // FindGameObjectWithTag returns null when no object carries playerTag, so a player
            // must exist before the enemy spawns.
            return GameObject.FindGameObjectWithTag(playerTag).transform;
        }

        protected bool IsInMoveRange()
        {
            if (!onlyMoveInRange)
            {
                return true;
            }

            // The comparison is inclusive, so at exactly moveRange the enemy still moves.
            return GetDistanceToTarget() <= moveRange;
        }

        public void ResetMovement()
        {
            knockbackForce = Vector2.zero;
            rb.velocity = Vector2.zero;
        }
    }
}
