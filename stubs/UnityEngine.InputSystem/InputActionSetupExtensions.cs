// Engine stand-in: building action assets in code (the host builds its asset with these).
namespace UnityEngine.InputSystem
{
    public static class InputActionSetupExtensions
    {
        public static InputActionMap AddActionMap(this InputActionAsset asset, string name)
        {
            var map = new InputActionMap(name);
            asset.mapList.Add(map);
            return map;
        }

        public static InputAction AddAction(this InputActionMap map, string name, InputActionType type = InputActionType.Value)
        {
            var action = new InputAction(map, name, type);
            map.actionList.Add(action);
            return action;
        }
    }
}
