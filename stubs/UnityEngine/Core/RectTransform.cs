// Engine stand-in: the transform of a UI object; positions are held like any other transform.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
    }
}
