// Engine stand-in: a circular 2D collider.
namespace UnityEngine
{
    public class CircleCollider2D : Collider2D
    {
        [SerializeField] private float circleRadius = 0.5f;

        public float radius
        {
            get => circleRadius;
            set => circleRadius = value;
        }

        internal override float LocalRadius => circleRadius;
    }
}
