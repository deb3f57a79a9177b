/*
 * Item that stores an XP amount at setup; on pickup it adds that XP to the player, then returns to
 * the pool.
 */
namespace ZenleVia
{
    public class XPItem : Item
    {
        private float xpAmount;

        public override void SetupItem(float xpAmount)
        {
            this.xpAmount = xpAmount;
        }

        public override void PickupItem(PlayerCharacter player)
        {
            player.AddXp(this.xpAmount);
            ReturnToPool();
        }
    }
}
