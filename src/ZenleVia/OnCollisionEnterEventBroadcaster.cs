/*
 * Passes each 2D collision enter both to code listeners, with the collision, and to
 * inspector-wired listeners, without arguments.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZenleVia
{
    public class OnCollisionEnterEventBroadcaster : MonoBehaviour
    {
        public UnityAction<Collision2D> OnCollisionEntered;
        public UnityEvent OnCollisionEnteredEvent;

        private void OnCollisionEnter2D(Collision2D collision)
        {
            OnCollisionEntered?.Invoke(collision);
            OnCollisionEnteredEvent?.Invoke();
        }
    }
}
