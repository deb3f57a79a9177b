using UnityEngine;

/// <summary>
/// Scene set-up, not a game script: stands for the run scene's camera rig, which keeps the player in the centre of the view.
/// Follows the target's x and y after everything has moved and keeps the camera's own z.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    [SerializeField] private Transform target;

    private void LateUpdate()
    {
        Vector3 position = target.position;
        transform.position = new Vector3(position.x, position.y, transform.position.z);
    }
}
