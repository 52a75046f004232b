using UnityEngine;

/// <summary>
/// The minimap's camera, moved onto the player when a room is entered.
/// </summary>
public class Minimap : MonoBehaviour
{
    public void changeLocation() {
        Vector3 playerPos = GameObject.FindWithTag("Player").transform.position;
        transform.position = new Vector3(playerPos.x, playerPos.y, transform.position.z);
    }
}
