/*
 * Dims a room's overlay sprite and shows the sibling minimap tilemap with the opposite alpha, so
 * the two always add up to 1. The state string picks the target alpha and rate. Entering the room
 * clears it and removes its "Unknown" cover. Leaving dims it to 0.3.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using System.Collections;

public class TutorialFilter : MonoBehaviour
{
    private Tilemap minimap;
    private GameObject unknown;
    public string state; // IDLE when in explored room, NEVER when room is unexplored, INACTIVE when in minimap
    public GameObject minimapCamera;

    // Start is called before the first frame update
    void Start()
    {
        // Minimap is a required sibling, while Unknown is optional and may be null.
        minimap = transform.parent.Find("Minimap").GetComponent<Tilemap>();
        Transform unknownT = transform.parent.Find("Unknown");
        if (unknownT != null) {
            unknown = unknownT.gameObject;
        } else {
            unknown = null;
        }
        minimapCamera = GameObject.Find("MinimapCamera");
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player") {
            changeState("IDLE");

            if (unknown != null) {
                Destroy(unknown);
            }

            // Parents whose names begin with "Cor" still clear their filter but do not move the
            // minimap camera.
            if (transform.parent.name.Substring(0, 3) == "Cor") {
                return;
            }

            minimapCamera.GetComponent<Minimap>().changeLocation();
        }
    }

    void OnTriggerExit2D(Collider2D collision) {
        if (collision.gameObject.tag == "Player") {
            changeState("INACTIVE");
        } else if (collision.gameObject.tag == "Projectile") {
            // Projectiles that leave the room's trigger are deactivated rather than destroyed.
            collision.gameObject.SetActive(false);
        }
    }

    public void changeState(string newState) {
        state = newState;

        if (newState == "IDLE") {
            StartCoroutine(fade(0.0f, 5.0f));
        } else if (newState == "NEVER") {
            StartCoroutine(fade(1.0f, 5.0f));
        } else if (newState == "INACTIVE") {
            StartCoroutine(fade(0.3f, 0.5f));
        }
    }

    /// <summary>
    /// The second argument is a rate in alpha per second, not a duration. For example, INACTIVE
    /// goes from 0 toward 0.3 at 0.5 per second, so the loop stops at about 0.2 after roughly 0.4 s
    /// and then snaps to 0.3. IDLE's rate of 5 clears in about 0.2 s.
    /// </summary>
    IEnumerator fade(float alpha, float fadeSpeed) {
        SpriteRenderer filter = GetComponent<SpriteRenderer>();
        Color newColor = filter.color;
        Color minimapColor = minimap.color;

        while (Mathf.Abs(newColor.a - alpha) > 0.1f) {
            if (newColor.a >= alpha) {
                newColor.a -= fadeSpeed * Time.deltaTime;
                filter.color = newColor;
                minimapColor.a = 1.0f - newColor.a;
                minimap.color = minimapColor;
            } else {
                newColor.a += fadeSpeed * Time.deltaTime;
                filter.color = newColor;
                minimapColor.a = 1.0f - newColor.a;
                minimap.color = minimapColor;
            }
            yield return null;
        }
        newColor.a = alpha;
        minimapColor.a = 1.0f - alpha;
        filter.color = newColor;
        minimap.color = minimapColor;
    }
}
