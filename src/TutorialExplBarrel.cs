/*
 * Tutorial barrel explosion: does nothing while invincible; otherwise hides the barrel, plays the
 * sound, runs scanHits after 0.2 s, and shows an explosion effect raised half a unit for 0.6 s.
 */
using UnityEngine;

public class TutorialExplBarrel : ExplBarrel
{
    protected override void explode() {
        if (invincible) {
            return;
        }
        gameObject.SetActive(false); // deactivate so that it can't run this function multiple times
        SoundManager.Instance.playSound(SoundManager.Sound.explosion, transform.position);
        Invoke("scanHits", 0.2f);

        GameObject explosion = Instantiate(explosionPrefab, transform.position, transform.rotation);
        explosion.transform.position += new Vector3(0, 0.5f, 0);
        Destroy(explosion, 0.6f);
    }
}
