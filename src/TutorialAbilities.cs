using UnityEngine;

/// <summary>
/// The player's force abilities on the tutorial floor: dragging objects with the right mouse
/// button and teleporting to the pointer with E, each once unlocked and while the tutorial permits
/// it, paid with force that refills while unused.
/// </summary>
public class TutorialAbilities : MonoBehaviour
{
    public ForceBar forceBar;
    public float dragCost; // per second
    public float teleportCost;
    public float refillRate; // per second
    public float pullStrength;

    bool dragAllowed, teleportAllowed;
    bool wasHolding;
    Rigidbody2D dragged;

    public void allowDragging() {
        dragAllowed = true;
    }

    public void allowTeleporting() {
        teleportAllowed = true;
    }

    public void allowAllAbilities() {
        dragAllowed = true;
        teleportAllowed = true;
    }

    void Update() {
        LevelInfo levelInfo = LevelInfo.Instance;
        float force = levelInfo.getForceBar();
        float dragPrice = dragCost * Time.deltaTime;
        Vector2 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // a new hold takes the object under the pointer; every layer but 2 (rooms, enemies)
        bool holding = dragAllowed && TutorialManager.TutInstance.canPlayerDrag() && Input.GetMouseButton(1);
        if (holding && !wasHolding) {
            Collider2D hit = Physics2D.OverlapPoint(pointer, -1 - (1<<2));
            if (hit != null && hit.tag == "Object") {
                dragged = hit.GetComponent<Rigidbody2D>();
            }
        }
        wasHolding = holding;

        if (dragged != null && holding && force >= dragPrice) {
            dragged.velocity = (pointer - dragged.position) * pullStrength;
            levelInfo.setForceBar(force - dragPrice);
            return;
        }
        if (dragged != null) {
            if (holding) {
                forceBar.flashRed();
            }
            dragged.velocity = Vector2.zero;
            dragged = null;
        }

        if (teleportAllowed && TutorialManager.TutInstance.canPlayerTeleport() && Input.GetKeyDown(KeyCode.E)) {
            if (force < teleportCost) {
                forceBar.flashRed();
            }
            else {
                transform.position = pointer;
                levelInfo.setForceBar(force - teleportCost);
                return;
            }
        }
        levelInfo.setForceBar(Mathf.Min(force + refillRate * Time.deltaTime, levelInfo.getMaxForceBar()));
    }
}
