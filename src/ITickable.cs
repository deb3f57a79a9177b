/*
 * Contract for objects that GameTicker steps; the static OnStarted and OnFinished callbacks
 * register and unregister them.
 */
using UnityEngine.Events;

public interface ITickable
{
    public static UnityAction<ITickable> OnStarted { get; set; }
    public static UnityAction<ITickable> OnFinished { get; set; }

    void Tick();

    event UnityAction OnTicked;
}
