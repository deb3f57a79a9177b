// Engine stand-in: a 2D body moved by Physics2D.Simulate.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        [SerializeField] private float bodyMass = 1f;
        private Vector2 force;

        public Vector2 velocity { get; set; }

        [field: SerializeField] public float drag { get; set; }

        public float mass
        {
            get => bodyMass;
            set => bodyMass = value;
        }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse)
            {
                velocity += force / mass;
            }
            else
            {
                this.force += force;
            }
        }

        internal void Step(float dt)
        {
            // No gravity is applied; Unity bodies fall under Physics2D.gravity by default.
            velocity = (velocity + force / mass * dt) / (1f + drag * dt);
            force = Vector2.zero;
            transform.position += (Vector3)(velocity * dt);
        }
    }
}
