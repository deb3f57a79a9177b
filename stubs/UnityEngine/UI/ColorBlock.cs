// Engine stand-in: the tints of a selectable control; only the one the game sets.
using System;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        [field: SerializeField] public Color disabledColor { get; set; }
    }
}
