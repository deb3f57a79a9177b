// Engine stand-in: the keys the game and the host use (Mouse0..Mouse2 stand for the mouse buttons).
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Escape,
        Return,
        Space,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        A,
        D,
        E,
        F,
        G,
        Q,
        R,
        S,
        W,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        Mouse0,
        Mouse1,
        Mouse2
    }
}
