using UnityEngine;

/// <summary>
/// Shared weapon state of the player: the weapon, its fire point and ammo, and the reload; each
/// kind decides how it shoots.
/// </summary>
public abstract class Shooting : MonoBehaviour
{
    public GameObject currWeapon;
    public Transform firePoint;
    public GameObject blasterEffectPrefab;
    public float spread;
    public int maxAmmo;
    public float reloadTime;

    protected BulletPool bulletPool;
    protected Animator blasterAnimator;
    protected int ammo;
    protected WeaponUI weaponUI;
    protected float nextFireTime;
    protected bool reloading;

    protected abstract void shoot();

    /// <summary>
    /// No shot until the weapon is full again after reloadTime.
    /// </summary>
    protected void reload() {
        reloading = true;
        Invoke("finishReload", reloadTime);
    }

    void finishReload() {
        ammo = maxAmmo;
        weaponUI.updateAmmo(ammo);
        reloading = false;
    }
}
