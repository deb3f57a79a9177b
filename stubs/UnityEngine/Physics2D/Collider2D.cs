// Engine stand-in: a 2D collider, treated as a circle of radius 0.5 unless it is a CircleCollider2D.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool trigger;

        public bool isTrigger
        {
            get => trigger;
            set => trigger = value;
        }

        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    if (t.TryGetComponent(out Rigidbody2D body))
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal virtual float LocalRadius => 0.5f;

        /// <summary>
        /// Centred on the transform position alone; Unity also adds the collider's offset, which
        /// this stub lacks.
        /// </summary>
        internal Vector2 Center => transform.position;

        internal float WorldRadius
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return LocalRadius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
            }
        }
    }
}
