// Engine stand-in: how AddForce applies a 3D force.
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }
}
