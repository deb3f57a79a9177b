// Engine stand-in: an output channel of a mixer, used as a reference only.
namespace UnityEngine.Audio
{
    public class AudioMixerGroup : ScriptableObject
    {
    }
}
