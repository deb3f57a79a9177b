// Engine stand-in: the connected displays (one).
namespace UnityEngine
{
    public class Display
    {
        public static Display[] displays { get; } = { new Display() };
    }
}
