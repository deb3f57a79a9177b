/*
 * Pickup carrying an amount set through SetupItem. Touching the player adds that amount to the
 * assigned resource and returns the item to the pool.
 */
using UnityEngine;

namespace ZenleVia
{
    public class ResourceItem : Item
    {
        [SerializeField] private ResourceSO resource;
        private float resourceAmount;

        private void Start()
        {
        }

        public override void SetupItem(float resourceAmount)
        {
            this.resourceAmount = resourceAmount;
        }
        public override void PickupItem(PlayerCharacter player)
        {
            resource.AddResources(resourceAmount);

            ReturnToPool();
        }
    }
}
