/*
 * Follows the player along x only, staying five units ahead while keeping its own height and
 * depth.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Transform player;

    void Update()
    {
 
        transform.position = new Vector3(player.transform.position.x + 5, transform.position.y, transform.position.z);
     
    }
}
