// Engine stand-in: a 3D rigidbody that only holds what is set (no 3D simulation).
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
            {
                velocity += mode == ForceMode.Force ? force * Time.fixedDeltaTime : force;
            }
        }
    }
}
