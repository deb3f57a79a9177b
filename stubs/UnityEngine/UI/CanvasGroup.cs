// Engine stand-in: a group of UI elements holding its shared opacity.
namespace UnityEngine
{
    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float opacity = 1f;

        public float alpha
        {
            get => opacity;
            set => opacity = System.Math.Clamp(value, 0f, 1f);
        }
    }
}
