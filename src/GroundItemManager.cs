/*
 * Drops loot where enemies die. On each EnemyManager death event it may spawn one random resource
 * item and always spawns one XP item, each with a random whole-degree Z rotation. Items come from
 * the object pool, and a per-prefab queue records them in spawn order. When the pool yields
 * nothing, the oldest item of that prefab is moved to the new spot and reused.
 */
using ZenleVia.ObjectPools;
using System.Collections.Generic;
using UnityEngine;
using ZenleVia;

public class GroundItemManager : NSMonoBehaviour
{
    private Dictionary<GameObject, Queue<ZenleVia.Item>> itemQueues = new Dictionary<GameObject, Queue<ZenleVia.Item>>();

    [Header("Drop prefabs")]
    [SerializeField] private GameObject xpDropPrefab;
    [SerializeField] private GameObject[] resourceDropPrefabs;

    private void OnEnable()
    {
        EnemyManager.OnEnemyDeath += HandleEnemyDeath;
    }

    private void OnDisable()
    {
        EnemyManager.OnEnemyDeath -= HandleEnemyDeath;
    }

    private void SpawnResourceItem(EnemyCharacter enemy)
    {
        // The item drops when the roll is at most ResourceDropChance, so a chance of 0.25 drops on
        // about a quarter of deaths.
        if (Random.Range(0f, 1f) > enemy.ResourceDropChance)
        {
            return;
        }

        GameObject prefab = resourceDropPrefabs[Random.Range(0, resourceDropPrefabs.Length)];
        Vector2 amount = enemy.RandomResourceAmount;
        // The amount is picked uniformly between the vector's x and y.
        float res = Random.Range(amount.x, amount.y);
        
        Quaternion randomRotation = Quaternion.Euler(0, 0, Random.Range(0, 360));
        SpawnItem(prefab, res, enemy.transform.position, randomRotation);
    }

    private void SpawnXpItem(EnemyCharacter enemy)
    {
        float xp = enemy.BaseXp;
        Quaternion randomRotation = Quaternion.Euler(0, 0, Random.Range(0, 360)); 
        SpawnItem(xpDropPrefab, xp, enemy.transform.position, randomRotation);
    }

    private void SpawnItem(GameObject prefab, float resourceAmount, Vector3 position, Quaternion rotation)
    {
        if(!itemQueues.ContainsKey(prefab))
        {
            itemQueues.Add(prefab, new Queue<ZenleVia.Item>());
        }

        if(ObjectPoolUtilities.TrySpawnPoolable(prefab, out ZenleVia.Item item, position, rotation))
        {
            item.SetupItem(resourceAmount);
            itemQueues[prefab].Enqueue(item);
        }
        else
        {
            // Oldest-first recycling: the dequeued item is respawned, given the new amount and put
            // back at the end of the queue.
            ZenleVia.Item recycleItem = itemQueues[prefab].Dequeue();
            ObjectPoolUtilities.RespawnPoolable(recycleItem, position, rotation);
            recycleItem.SetupItem(resourceAmount);
            itemQueues[prefab].Enqueue(recycleItem);
        }

    }

    private void HandleEnemyDeath(EnemyCharacter enemy)
    {
        Logger.Log("Enemy " + enemy.name + " died. Spawning items.", this);
        SpawnResourceItem(enemy);
        SpawnXpItem(enemy);
    }

}
