// Engine stand-in: a player's input actions with one current action map enabled.
namespace UnityEngine.InputSystem
{
    public class PlayerInput : MonoBehaviour
    {
        [SerializeField] private InputActionAsset m_Actions;

        public InputActionAsset actions
        {
            get => m_Actions;
            set => m_Actions = value;
        }

        public InputActionMap currentActionMap { get; private set; }

        public void SwitchCurrentActionMap(string mapNameOrId)
        {
            InputActionMap map = actions.FindActionMap(mapNameOrId);
            if (map == null)
            {
                Debug.LogError("Cannot find action map '" + mapNameOrId + "' in actions '" + actions.name + "'");
                return;
            }
            // This stub disables every map; the Input System disables only the previous current
            // map.
            foreach (InputActionMap other in actions.actionMaps)
            {
                other.Disable();
            }
            map.Enable();
            currentActionMap = map;
        }
    }
}
