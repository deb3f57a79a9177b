/*
 * Regenerates the player's resources on a timer. Every resource is filled to its maximum at Start.
 * Each time the elapsed time reaches baseRegenInterval scaled by the StatRegenInterval multiplier,
 * every resource gains basePassiveRegen scaled by StatRegen.
 */
using System.Linq;
using UnityEngine;

namespace ZenleVia
{
    public class PlayerResources : NSMonoBehaviour
    {
        [SerializeField] private ResourceCollectionSO resourceCollection;
        [SerializeField] private float basePassiveRegen;
        [SerializeField] private float baseRegenInterval;
        private float elapsed;

        private void Start()
        {
            foreach (ResourceSO resource in resourceCollection.Resources)
                resource.SetResourcesMax();
        }

        private void Update()
        {
            // The threshold is recomputed every frame, and the frame that reaches it adds no time.
            // For example, an interval of 2 s with a multiplier of 0.5 regenerates about once a
            // second, and an interval of 0 regenerates every frame.
            if (elapsed < baseRegenInterval * PlayerStatUpgrades.GetStatMultiplier("StatRegenInterval"))
            {
                elapsed += Time.deltaTime;
                return;
            }

            elapsed = 0;
            AddResources();
        }

        private void AddResources()
        {
            foreach (ResourceSO resource in resourceCollection.Resources)
                resource.AddResources(basePassiveRegen * PlayerStatUpgrades.GetStatMultiplier("StatRegen"));
        }

        public bool TryWithdrawResources(ResourceSO resource, float resourcesToWithdraw)
        {
            if (resourceCollection.Resources.Contains(resource))
                return resource.TryWithdrawResource(resourcesToWithdraw);

            Logger.LogWarning($"Player does not have resource \"{resource.name}\"!", this);
            return false;
        }
    }
}
