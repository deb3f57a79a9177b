/*
 * Copies the sprite renderer's current sprite into the sprite mask every frame, so the mask
 * follows the renderer's animation. Both components must be on the same GameObject.
 */
using UnityEngine;

namespace ZenleVia
{
    public class SpriteMaskAnimator : MonoBehaviour
    {
        private SpriteRenderer spriteRenderer;
        private SpriteMask spriteMask;

        private void Start()
        {
            spriteMask = GetComponent<SpriteMask>();
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        private void Update()
        {
            spriteMask.sprite = spriteRenderer.sprite;
        }

        public void Test()
        {
        }
    }
}
