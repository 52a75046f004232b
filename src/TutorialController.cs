using UnityEngine;

/// <summary>
/// The player's movement and facing on the tutorial floor: it walks only while the tutorial has
/// it mobile and looks at the pointer while mobile or allowed to look.
/// </summary>
public class TutorialController : MonoBehaviour
{
    public float speed;

    Rigidbody2D body;
    Animator animator;
    Transform fireObject;

    void Awake() {
        body = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        fireObject = transform.Find("FireObject");
    }

    void Update() {
        TutorialManager tutorial = TutorialManager.TutInstance;
        Vector2 movement = Vector2.zero;
        if (tutorial.isPlayerMobile()) {
            movement = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical")).normalized;
        }
        body.velocity = movement * speed;

        // faces the pointer and turns the weapon toward it
        if (tutorial.isPlayerMobile() || tutorial.canPlayerLookWhileImmobile()) {
            Vector2 lookDir = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            float angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90f;
            changeFaceDir(angle);
            fireObject.rotation = Quaternion.Euler(0, 0, angle);
        }
    }

    /// <summary>
    /// Same angles as the enemies': faceDir 1 faces right, 0 left.
    /// </summary>
    public void changeFaceDir(float angle) {
        animator.SetFloat("faceDir", (angle < 0.0f && angle > -180.0f) ? 1.0f : 0.0f);
    }
}
