using UnityEngine;

namespace ZenleVia
{
    /// <summary> A part of an enemy that EnemyCharacter updates each frame while it is enabled. </summary>
    public interface IEnemyComponent
    {
        Behaviour Behaviour { get; }

        void UpdateEnemy();
    }
}
