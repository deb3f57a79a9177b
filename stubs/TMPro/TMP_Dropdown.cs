// Engine stand-in: a UI dropdown holding its options and the chosen index, raising a change.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            [field: SerializeField] public string text { get; set; }

            public OptionData()
            {
            }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        public class DropdownEvent : UnityEvent<int>
        {
        }

        [SerializeField] private int selected;

        [field: SerializeField] public List<OptionData> options { get; set; } = new List<OptionData>();

        [field: SerializeField] public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        public int value
        {
            get => selected;
            set
            {
                int clamped = Math.Clamp(value, 0, Math.Max(options.Count - 1, 0));
                if (options.Count == 0 || clamped == selected)
                {
                    return;
                }

                // The stub only stores the index and raises the event; unlike TextMeshPro, which
                // refreshes the shown caption, it draws nothing.
                selected = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public void ClearOptions()
        {
            options.Clear();
            selected = 0;
        }
    }
}
