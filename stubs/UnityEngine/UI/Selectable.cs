// Engine stand-in: the base of UI controls; holds whether the control can be used and its tints.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [field: SerializeField] public bool interactable { get; set; } = true;

        [field: SerializeField] public ColorBlock colors { get; set; }
    }
}
