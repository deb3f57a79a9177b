/*
 * Tickable with a cooldown counted in ticks, an overheated flag, and static callbacks for cooldown
 * start and finish.
 */
using UnityEngine.Events;

public interface ICooldownTickable : ITickable
{
    public static UnityAction<ICooldownTickable> OnCooldownStarted { get; set; }
    public static UnityAction<ICooldownTickable> OnCooldownFinished { get; set; }

    int TickCooldown { get; }
    bool IsOverheated { get; }

    void SetTickCounter(int ticks, bool invokeCooldown = true);
}
