// Engine stand-in: the base of UI graphics; holds its colour and whether it catches clicks, draws nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        [field: SerializeField] public Color color { get; set; } = Color.white;

        [field: SerializeField] public bool raycastTarget { get; set; } = true;
    }
}
