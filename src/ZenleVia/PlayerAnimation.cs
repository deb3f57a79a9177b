/*
 * Drives the player's animator and sprite facing from the legacy Input Manager axes and the 1, 2
 * and 3 number keys, not from the rigidbody's actual velocity.
 */
using UnityEngine;

namespace ZenleVia
{
    public class PlayerAnimation : MonoBehaviour
    {
        private Rigidbody2D rb;
        private Animator animator;
        private SpriteRenderer[] spriteRenderers;

        private void Start()
        {
            rb = GetComponent<Rigidbody2D>();
            animator = GetComponentInChildren<Animator>();
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        }

        private void Update()
        {
            Vector2 movementVector = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
            // GetAxis values lie in [-1, 1], so Forward reaches about 1.41 when both axes are
            // held.
            float speed = movementVector.magnitude;

            SetFlip(movementVector.x);

            animator.SetFloat("Forward", speed);

            if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.Alpha3))
            {
                animator.SetTrigger("Fire");
            }
        }

        private void SetFlip(float moveVectorX)
        {
            foreach (SpriteRenderer sr in spriteRenderers)
            {
                // Zero horizontal input leaves every sprite as it was, so the player keeps facing
                // the last direction moved.
                if (moveVectorX != 0)
                {
                    bool flip = moveVectorX < 0;

                    if (sr.flipX != flip)
                    {
                        sr.flipX = flip;
                    }
                }
            }
        }
    }
}
