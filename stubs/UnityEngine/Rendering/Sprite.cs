// Engine stand-in: a picture asset with no pixels; unlike the engine it has a public constructor so the host can make blank art.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
    }
}
