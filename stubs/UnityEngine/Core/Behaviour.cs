// Engine stand-in: a component that can be switched on and off.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value)
                {
                    return;
                }

                isEnabled = value;
                if (!EngineHost.Building && gameObject.IsLive)
                {
                    (this as MonoBehaviour)?.RefreshState();
                }
            }
        }

        internal void SetEnabledSilently(bool value)
        {
            isEnabled = value;
        }

        public bool isActiveAndEnabled => isEnabled && gameObject.activeInHierarchy && !destroyed;
    }
}
