/*
 * Base for item behaviours whose loot amount can be set and reset.
 */
using UnityEngine;

public abstract class AbstractItemFunction : MonoBehaviour
{
    public abstract void SetLootAmount(float lootAmount);
    public abstract void ResetLootAmount();
}
