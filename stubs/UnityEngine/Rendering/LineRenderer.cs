// Engine stand-in: draws nothing; holds its points, colours and width.
using System;

namespace UnityEngine
{
    public class LineRenderer : Component
    {
        private Vector3[] positions = new Vector3[2];

        [field: SerializeField] public Gradient colorGradient { get; set; }

        [field: SerializeField] public AnimationCurve widthCurve { get; set; }

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, Math.Max(value, 0));
        }

        public void SetPosition(int index, Vector3 position)
        {
            // An index outside the positions throws here, while Unity only logs an error.
            positions[index] = position;
        }

        public Vector3 GetPosition(int index) => positions[index];
    }
}
