using UnityEngine;


/// <summary>
/// Keeps the camera at a fixed offset from the player, applied after all movement for the frame.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public Vector3 offset;

    void LateUpdate()
    {
        if (player != null)
        {
            // Move camera to follow player with offset
            transform.position = player.position + offset;
        }
    }
}
