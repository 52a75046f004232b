/*
 * Player weapon for the tutorial: fires only while TutorialManager reports the player mobile and
 * allowed to shoot. Start caches the bullet pool, LevelInfo and the blaster animator, and fills
 * the magazine. Shots come from the shared pool with a random spread. allowShooting is what first
 * makes the weapon visible.
 */
using UnityEngine;

public class TutorialShooting : Shooting
{
    LevelInfo levelInfo;

    // Start is called before the first frame update
    void Start()
    {
        bulletPool = BulletPool.Instance;
        levelInfo = LevelInfo.Instance;
        // Expects a child path FireObject/Weapon that carries an Animator.
        blasterAnimator = transform.Find("FireObject").Find("Weapon").GetComponent<Animator>();

        ammo = maxAmmo;
        weaponUI = currWeapon.GetComponent<WeaponUI>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!TutorialManager.TutInstance.isPlayerMobile() || !TutorialManager.TutInstance.canPlayerShoot())
            return;

        // A shot needs the cooldown to be over, no reload in progress, ammo left, and Fire1
        // pressed this very frame. Emptying the magazine starts a reload at once. With a fire rate
        // of 4, the next shot comes after 0.25 s.
        if (Time.time >= nextFireTime && !reloading && ammo > 0) {
            if (Input.GetButtonDown("Fire1"))
            {
                shoot();
                ammo -= 1;
                weaponUI.updateAmmo(ammo);
                if (ammo == 0) {
                    reload();
                }
                nextFireTime = Time.time + 1f/(levelInfo.getPlayerFireRate());
            }
        }

        // r to reload
        if (Input.GetKeyDown(KeyCode.R) && ammo < maxAmmo && !reloading) // pressing manually
        {
            reload();
        }
    }

    protected override void shoot() {
        spread = Mathf.Clamp01(spread);
        // Spread is clamped to 0..1, and bloom then falls between -45·spread and +45·spread
        // degrees. For example, spread 0.2 with a random value of 0.75 gives (0.25)(0.2)(90) = 4.5
        // degrees.
        float bloom = (UnityEngine.Random.value - 0.5f) * spread * 90;
        Quaternion rot = new Quaternion();
        rot.eulerAngles = firePoint.eulerAngles + new Vector3(0, 0, bloom);

        bulletPool.spawnFromPool("PlayerBullet", 
                                 firePoint.position, 
                                 levelInfo.getBulletSpeed(),
                                 rot);

        // fire animation
        GameObject gunEffect = Instantiate(blasterEffectPrefab, firePoint.position, firePoint.rotation);
        // Turns the muzzle effect 90 degrees and nudges it along its own axes to line it up with
        // the barrel. It is removed after 0.15 s.
        gunEffect.transform.Rotate(new Vector3(0, 0, 90));
        gunEffect.transform.position += (gunEffect.transform.up * -0.1f + gunEffect.transform.right * 0.1f);
        Destroy(gunEffect, 0.15f);
        blasterAnimator.Play("blaster");
        SoundManager.Instance.playSound(SoundManager.Sound.laser, transform.position);
    }

    /// <summary>
    /// Called when tutorial phase 6 begins, this shows the weapon and its fire point.
    /// </summary>
    public void allowShooting() {
        currWeapon.SetActive(true);
        firePoint.gameObject.SetActive(true);
    }
}
