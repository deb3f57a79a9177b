// Engine stand-in: draws nothing; holds the sprite, tint and flip it would draw with.
namespace UnityEngine
{
    public class SpriteRenderer : Component
    {
        [field: SerializeField] public Sprite sprite { get; set; }

        [field: SerializeField] public Color color { get; set; } = Color.white;

        [field: SerializeField] public bool flipX { get; set; }
    }
}
