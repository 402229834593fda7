using UnityEngine;

/// <summary>
/// Off until the launch. Once enabled, it keeps the camera at the offset from the player that it
/// had when it started.
/// </summary>
public class CameraFollow : MonoBehaviour
{
    public Transform player;
    Vector3 offset;

    private void Start()
    {
        offset = transform.position - player.position;
    }

    private void LateUpdate()
    {
        transform.position = player.position + offset;
    }
}
