/*
 * Passes each 2D trigger enter both to code listeners, with the collider, and to inspector-wired
 * listeners, without arguments.
 */
using UnityEngine;
using UnityEngine.Events;
using ZenleVia;

namespace ZenleVia
{
    public class OnTriggerEnterEventBroadcaster : MonoBehaviour
    {
        public UnityAction<Collider2D> OnTriggerEntered;
        public UnityEvent OnTriggerEnteredEvent;

        private void OnTriggerEnter2D(Collider2D collision)
        {
            OnTriggerEntered?.Invoke(collision);
            OnTriggerEnteredEvent?.Invoke();
        }
    }
}
