// Engine stand-in: a UI toggle holding its state and raising a change.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool state = true;

        [field: SerializeField] public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        public bool isOn
        {
            get => state;
            set
            {
                if (state == value)
                {
                    return;
                }

                state = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
