/*
 * Passive that pulls nearby items toward the player each frame. OnStart keeps the character as a
 * PlayerCharacter and subscribes Update to the forwarded Unity update. OnEnd unsubscribes it, so
 * the two calls must be paired.
 */
using UnityEngine;

namespace ZenleVia
{
    [CreateAssetMenu(menuName = "Gameplay/Passive Abilities/Magnet", fileName = "new Magnet")]
    public class ItemMagnetPassiveAbilitySO : PassiveAbilitySO
    {
        [Header ("Ability-specific settings")]
        [SerializeField] private float magnetRadius = 2.3f;
        [SerializeField] private float magnetSpeed = 2f;
        private PlayerCharacter player;

        public override void OnStart(Character character = null)
        {
            base.OnStart(character);

            // Update reads this every frame, so OnStart needs a PlayerCharacter.
            player = character as PlayerCharacter;

            UnityMessageForwarder.OnUpdate.AddListener(Update);
        }

        public override void OnEnd()
        {
            base.OnEnd();

            UnityMessageForwarder.OnUpdate.RemoveListener(Update);
        }

        private void Update()
        {
            Collider2D[] colliders = Physics2D.OverlapCircleAll(player.transform.position, magnetRadius);

            foreach (var item in colliders)
            {
                if (item.TryGetComponent(out Item obj))
                {
                    // MoveTowards never overshoots the player. At speed 2 and 60 frames per
                    // second, an item moves about 0.033 units per frame. Assigning the Vector2
                    // result sets z to 0.
                    obj.transform.position = Vector2.MoveTowards(obj.transform.position, player.transform.position, magnetSpeed * Time.deltaTime);
                }
            }
        }
    }
}
