using UnityEngine;

/// <summary>
/// Barrel that blows up when hit; each kind decides how, then scanHits hurts what is in the
/// blast and removes the barrel.
/// </summary>
public abstract class ExplBarrel : MonoBehaviour
{
    public GameObject explosionPrefab;
    public bool invincible;
    public float explosionRadius;
    public int explosionDamage;

    public void setInvincibility(bool invincibility) {
        invincible = invincibility;
    }

    public void getHit(int amount) {
        explode();
    }

    protected abstract void explode();

    void scanHits() {
        foreach (Collider2D hit in Physics2D.OverlapCircleAll(transform.position, explosionRadius)) {
            Enemy enemy = hit.GetComponent<Enemy>();
            ExplBarrel barrel = hit.GetComponent<ExplBarrel>();
            if (enemy != null) {
                enemy.getHit(explosionDamage, false);
            }
            else if (barrel != null) {
                barrel.getHit(1);
            }
        }
        Destroy(gameObject);
    }
}
