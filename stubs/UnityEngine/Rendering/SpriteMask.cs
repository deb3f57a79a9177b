// Engine stand-in: masks nothing; holds the sprite it would mask with.
namespace UnityEngine
{
    public class SpriteMask : Component
    {
        [field: SerializeField] public Sprite sprite { get; set; }
    }
}
