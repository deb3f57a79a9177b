namespace ZenleVia
{
    /// <summary> Base of the player and the enemies; abilities take it as caster and target. </summary>
    public abstract class Character : NSMonoBehaviour
    {
    }
}
