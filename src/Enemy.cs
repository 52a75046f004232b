using UnityEngine;

/// <summary>
/// Shared enemy state and steps: each kind sets its multipliers on top of the level's values and
/// decides how it patrols, chases and takes a hit; FixedUpdate picks the step by state.
/// </summary>
public abstract class Enemy : MonoBehaviour
{
    public float enemySight;
    public float alertTime;
    public float spawnDelay;
    public GameObject alertEffectPrefab;

    protected float indFireRate, indSight, indSpeed, indBulletSpeed;
    protected int indHealth;
    protected string weaponName;

    protected string state = "PATROL";
    protected Rigidbody2D enemy;
    protected Animator animator;
    protected Transform player;
    protected LevelInfo levelInfo;
    protected int health;
    protected bool mobile, dying;
    protected float nextMobile, nextAlertTime, nextFireTime;
    protected float angle, faceDir;
    protected Vector2 playerPos, lookDir;

    void Start() {
        setIndValues();
        health = indHealth;
        enemy = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        player = GameObject.FindWithTag("Player").transform;
        levelInfo = LevelInfo.Instance;
        // stands still for a moment after appearing
        nextMobile = Time.time + spawnDelay;
    }

    protected abstract void setIndValues();
    protected abstract void patrolAction(RaycastHit2D sight);
    protected abstract void chaseAction(RaycastHit2D sight);
    public abstract void getHit(int amount = 1, bool byPlayer = true);

    /// <summary>
    /// Stands facing the player until the alert time is over, then chases.
    /// </summary>
    protected void alertAction(RaycastHit2D sight) {
        enemy.velocity = Vector2.zero;
        changeFaceDir(angle);
        if (Time.time >= nextAlertTime) {
            state = "CHASE";
        }
    }

    /// <summary>
    /// angle is the look direction less 90 degrees, so -180 to 0 is the right side: faceDir 1
    /// faces right and 0 faces left.
    /// </summary>
    protected void changeFaceDir(float angle) {
        faceDir = (angle < 0.0f && angle > -180.0f) ? 1.0f : 0.0f;
    }

    protected void shoot() {
        BulletPool.Instance.spawnFromPool("EnemyBullet",
                                          enemy.position,
                                          levelInfo.getBulletSpeed() * indBulletSpeed,
                                          Quaternion.Euler(0, 0, angle));
        SoundManager.Instance.playSound(SoundManager.Sound.laser, transform.position);
    }

    void flipBack() {
        GetComponent<SpriteRenderer>().flipX = false;
    }

    void stopDying() {
        dying = false;
    }
}
