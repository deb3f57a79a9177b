using UnityEngine;

namespace ZenleVia.Loggers
{
    /// <summary>
    /// Prints through Debug only while its switch is on; off by default.
    /// </summary>
    [System.Serializable]
    public class Logger
    {
        [SerializeField] private bool enabled = false;

        public void Log(object message, Object context)
        {
            if (enabled)
            {
                Debug.Log(message, context);
            }
        }

        public void LogWarning(object message, Object context)
        {
            if (enabled)
            {
                Debug.LogWarning(message, context);
            }
        }
    }
}
