/*
 * Melee weapon driven by the mouse. Each frame the parent turns to face the cursor. A left click
 * enables the weapon's collider for triggerEnabledTime seconds, and any EnemyHealth that enters
 * the trigger in that window takes primaryDamage.
 */
using System.Threading.Tasks;
using UnityEngine;

namespace ZenleVia
{
    public class Weapon : NSMonoBehaviour
    {
        [Header("Resource Settings")] [SerializeField]
        private ResourceSO weaponResource;

        [SerializeField] private float primaryResourceCost;
        [SerializeField] private float secondaryResourceCost = 15f;

        [Header("Damage Settings")] [SerializeField]
        private float primaryDamage = 15f;

        [SerializeField] private float secondaryDamage = 25f;
        [SerializeField] private float triggerEnabledTime = 0.3f;
        private Collider2D col;

        private Animator animator;
        private bool isAttacking;

        public void Start()
        {
            col = GetComponent<Collider2D>();
            animator = GetComponentInChildren<Animator>();
        }

        private async void Update()
        {
            Vector3 mousePosition = Input.mousePosition;
            // Sets the ScreenToWorldPoint depth to the camera's distance from the weapon along z,
            // so the point lands on the weapon's plane.
            mousePosition.z = transform.position.z - Camera.main.transform.position.z;

            // Convert the mouse position to world space
            Vector3 worldMousePosition = Camera.main.ScreenToWorldPoint(mousePosition);
            transform.parent.LookAt(worldMousePosition);

            // Update returns at the await, so later frames keep aiming while the attack waits, and
            // isAttacking ignores clicks until the attack ends.
            if (Input.GetMouseButtonDown(0))
                await PrimaryAttack();
        }

        public async Task PrimaryAttack()
        {
            if (isAttacking)
                return;

            isAttacking = true;

            col.enabled = true;
            // 0.3 s becomes a 300 ms delay, with any fraction of a millisecond truncated by the
            // int cast.
            await Task.Delay((int)(triggerEnabledTime * 1000));
            col.enabled = false;

            isAttacking = false;
        }

        public void SecondaryAttack()
        {
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.TryGetComponent(out EnemyHealth health))
                health.Damage(primaryDamage, DamageType.PlayerAttack);
        }
    }
}
