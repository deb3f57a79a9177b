// Engine stand-in: a UI slider holding a value between its bounds and raising a change.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float currentValue;

        /// <summary>
        /// Changing a bound leaves the current value as it is here; Unity re-clamps it.
        /// </summary>
        [field: SerializeField] public float minValue { get; set; }

        [field: SerializeField] public float maxValue { get; set; } = 1f;

        [field: SerializeField] public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float value
        {
            get => currentValue;
            set
            {
                float clamped = Math.Clamp(value, Math.Min(minValue, maxValue), Math.Max(minValue, maxValue));
                if (clamped == currentValue)
                {
                    return;
                }

                currentValue = clamped;
                onValueChanged.Invoke(clamped);
            }
        }
    }
}
