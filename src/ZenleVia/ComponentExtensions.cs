/*
 * Wraps GetComponentInChildren in a TryGet-style call that reports whether a component of type T
 * was found and outputs it, or null.
 */
using UnityEngine;

namespace ZenleVia
{
    public static class ComponentExtensions
    {
        public static bool TryGetComponentInChildren<T>(this Component component, out T result) where T : Component
        {
            T foundComponent = component.GetComponentInChildren<T>();

            if (foundComponent != null)
            {
                result = foundComponent;
                return true;
            }

            result = null;
            return false;
        }
    }
}
