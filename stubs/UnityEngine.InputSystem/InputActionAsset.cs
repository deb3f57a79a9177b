// Engine stand-in: an asset holding input action maps; actions are found by name in any map.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputActionAsset : ScriptableObject
    {
        internal readonly List<InputActionMap> mapList = new List<InputActionMap>();

        public IReadOnlyList<InputActionMap> actionMaps => mapList;

        public InputAction this[string actionName]
        {
            get
            {
                return mapList.SelectMany(m => m.actions).FirstOrDefault(a => a.name == actionName)
                    ?? throw new KeyNotFoundException("Cannot find action '" + actionName + "' in '" + name + "'");
            }
        }

        internal InputActionMap FindActionMap(string mapName)
        {
            return mapList.FirstOrDefault(m => m.name == mapName);
        }
    }
}
