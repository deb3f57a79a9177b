// Engine stand-in: a named set of input actions that is enabled or disabled as a whole.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputActionMap
    {
        internal readonly List<InputAction> actionList = new List<InputAction>();

        internal InputActionMap(string name)
        {
            this.name = name;
        }

        public string name { get; }
        public IReadOnlyList<InputAction> actions => actionList;
        public bool enabled { get; private set; }

        public void Enable()
        {
            enabled = true;
        }

        public void Disable()
        {
            enabled = false;
        }
    }
}
