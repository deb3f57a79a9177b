/*
 * Moves the transform directly each frame from the Move action, which Start looks up through
 * GameManager's PlayerInput.
 */
using UnityEngine;
using UnityEngine.InputSystem;

namespace ZenleVia
{
    public class PlayerMovement : NSMonoBehaviour
    {
        [SerializeField] protected float moveSpeed = 5f;

        protected InputAction moveAction;

        private void Start()
        {
            moveAction = GameManager.Instance.PlayerInput.actions["Move"];
        }

        private void Update()
        {
            HandleMovement();
        }

        /// <summary> Moves by the Move action's direction times moveSpeed and the Speed multiplier. </summary>
        protected virtual void HandleMovement()
        {
            // Normalizing keeps diagonals from being faster: (1, 1) becomes about (0.71, 0.71), so
            // speed 5 covers 5 units a second either way.
            Vector2 output = moveSpeed * PlayerStatUpgrades.GetStatMultiplier("Speed") * Time.deltaTime * moveAction.ReadValue<Vector2>().normalized;
            transform.position += (Vector3)output;
        }
    }
}
