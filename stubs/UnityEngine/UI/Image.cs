// Engine stand-in: a UI image holding its sprite and fill amount.
using System;

namespace UnityEngine.UI
{
    public class Image : Graphic
    {
        [SerializeField] private float fill = 1f;

        [field: SerializeField] public Sprite sprite { get; set; }

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }
}
