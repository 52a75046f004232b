using UnityEngine;

/// <summary>
/// A room's door: NEVER (room not reached yet) and ACTIVE (a fight is on) keep it shut, IDLE
/// opens it.
/// </summary>
public class Door : MonoBehaviour
{
    public string state;

    public void changeState(string newState) {
        state = newState;
        GetComponent<Collider2D>().enabled = newState != "IDLE";
    }
}
