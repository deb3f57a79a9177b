using ZenleVia.ObjectPools;

namespace ZenleVia
{
    /// <summary> An enemy marked by an Alert, raised when it spawns and following it. </summary>
    public class BossCharacter : EnemyCharacter
    {
        protected Alert alert;

        protected override void Awake()
        {
            base.Awake();
            OnSpawned += HandleSpawned;
        }

        private void Update()
        {
            alert?.SetPosition(transform.position);
        }

        private void HandleSpawned(IPoolable poolable)
        {
            alert = new Alert(AlertType.Alert, transform.position);
        }
    }
}
