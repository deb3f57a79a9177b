// Engine stand-in: an animation curve asset, held as set (nothing is evaluated).
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
    }
}
