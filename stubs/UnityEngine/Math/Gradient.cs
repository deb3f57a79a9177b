// Engine stand-in: a colour gradient asset, held as set (nothing is drawn).
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
    }
}
