/*
 * Runs registered ITickable objects at a fixed 30 ticks per second, independent of frame rate.
 * Tickables join and leave through ITickable's static OnStarted and OnFinished callbacks while
 * this component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameTicker : NSMonoBehaviour
{
    private List<ITickable> tickables = new List<ITickable>();

    public const int TICKS_PER_SECOND = 30;
    private float tickTimer = 0;

    private void OnEnable()
    {
        ITickable.OnStarted += AddTickable;
        ITickable.OnFinished += RemoveTickable;

        tickTimer = 0;
    }

    private void OnDisable()
    {
        ITickable.OnStarted -= AddTickable;
        ITickable.OnFinished -= RemoveTickable;
    }

    private void AddTickable(ITickable tickable)
    {
        tickables.Add(tickable);
    }

    private void RemoveTickable(ITickable tickable)
    {
        tickables.Remove(tickable);
    }

    private void Update()
    {
        float tickRate = 1f / TICKS_PER_SECOND;

        tickTimer += Time.deltaTime;

        // A 0.05 s frame gives one tick and carries about 0.0167 s; with scaled time, a time scale
        // of 0 stops ticking.
        while (tickTimer >= tickRate)
        {
            tickTimer -= tickRate;

            UpdateTick();
        }
        Logger.Log(tickables, this);

    }

    private void UpdateTick()
    {
        // Iterates a copy, so tickables that start or finish during a tick don't break the loop.
        foreach (ITickable tickable in new List<ITickable>(tickables))
        {
            tickable.Tick();
        }
        Logger.Log("Tick", this);
    }
}
