/*
 * Base for ability assets that run on ticks. OnStart records the owning character and announces
 * the ability through ITickable's static OnStarted callback, and OnEnd announces it through
 * OnFinished. Subclasses override Tick and ExecuteAbility to act.
 */
using ZenleVia.Loggers;
using UnityEngine;
using UnityEngine.Events;
using ZenleVia;

namespace ZenleVia
{
    public abstract class AbilitySO : ScriptableObject, ITickable
    {
        [Header ("Base Ability Settings")]
        [SerializeField] private Sprite icon;
        [SerializeField] private ResourceSO resource;

        [field: Header ("Logger"), SerializeField] protected ZenleVia.Loggers.Logger Logger { get; private set; }

        public Sprite Icon => icon;
        public ResourceSO Resource => resource;
        /// <summary>
        /// Holds whichever character was passed to the latest OnStart on this instance, and is null
        /// until then.
        /// </summary>
        protected Character Character { get; private set; }
        public event UnityAction OnTicked;

        public virtual void Tick() { }

        public virtual void OnStart(Character character)
        {
            Character = character;
            ITickable.OnStarted?.Invoke(this);
        }
        public virtual void OnEnd()
        {
            ITickable.OnFinished?.Invoke(this);
        }

        protected virtual void ApplyKnockbackToCharacter(EnemyMovement enemyMovement, Vector2 knockbackForce)
        {
            enemyMovement.AddKnockback(knockbackForce);
        }

        protected virtual void ExecuteAbility(Character character) { }
        /// <summary>
        /// Measures in the XY plane only, because Vector2.Distance converts both positions and
        /// drops z.
        /// </summary>
        protected float GetDistanceToCharacter(Character caster, Character target)
        {
            return Vector2.Distance(caster.transform.position, target.transform.position);
        }
    }
}
