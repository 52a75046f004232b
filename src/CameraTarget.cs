using UnityEngine;

/// <summary>
/// The point the camera looks at: it follows the player while movement is on.
/// </summary>
public class CameraTarget : MonoBehaviour
{
    Transform player;
    bool movement;

    void Start() {
        player = GameObject.FindWithTag("Player").transform;
    }

    void Update() {
        if (movement) {
            transform.position = new Vector3(player.position.x, player.position.y, transform.position.z);
        }
    }

    public void setMovement(bool move) {
        movement = move;
    }
}
