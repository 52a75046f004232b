using UnityEngine;

/// <summary>
/// A pooled bullet: it passes through triggers and its own side, hurts what the player shoots and
/// switches off on anything solid.
/// </summary>
public class Bullet : MonoBehaviour
{
    public bool playerBullet;

    void OnTriggerEnter2D(Collider2D collision) {
        Enemy enemy = collision.GetComponent<Enemy>();
        if (collision.isTrigger || (playerBullet ? collision.tag == "Player" : enemy != null)) {
            return;
        }

        if (playerBullet) {
            ExplBarrel barrel = collision.GetComponent<ExplBarrel>();
            if (enemy != null) {
                enemy.getHit(1, true);
            }
            else if (barrel != null) {
                barrel.getHit(1);
            }
        }
        gameObject.SetActive(false);
    }
}
