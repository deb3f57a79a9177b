// Engine stand-in: an input action whose state the host feeds through SetValue and SetPressed.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private static readonly List<InputAction> all = new List<InputAction>();

        private object value;
        private bool pressed;
        private bool releasedThisFrame;

        internal InputAction(InputActionMap map, string name, InputActionType type)
        {
            actionMap = map;
            this.name = name;
            this.type = type;
            all.Add(this);
        }

        public string name { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; }
        public bool enabled => actionMap.enabled;

        public T ReadValue<T>() where T : struct
        {
            if (!enabled || value == null)
            {
                return default;
            }
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T));
        }

        public bool IsPressed()
        {
            return enabled && pressed;
        }

        public bool WasReleasedThisFrame()
        {
            return enabled && releasedThisFrame;
        }

        // Host feed (stand-in only): the control's value, e.g. a Vector2 for Move; a non-default value counts as pressed.
        public void SetValue(object value)
        {
            this.value = value;
            bool now = value != null && !value.Equals(Activator.CreateInstance(value.GetType()));
            releasedThisFrame |= !now && pressed;
            pressed = now;
        }

        // Host feed (stand-in only): a button goes down (value 1) or up (value 0).
        public void SetPressed(bool pressed)
        {
            SetValue(pressed ? 1f : 0f);
        }

        internal static void EndFrameAll()
        {
            foreach (InputAction action in all)
            {
                action.releasedThisFrame = false;
            }
        }

        internal static void ResetState()
        {
            all.Clear();
        }
    }
}
