/*
 * Tutorial enemy that follows the base Enemy state machine. Its "room 2" variant is scripted: once
 * TutorialManager sets turnedOn, it walks left to x = 36.5 and sets finishedMoving, which the
 * manager polls. FixedUpdate aims a ray at the player and dispatches on the state string. Update
 * only drives animator parameters. Both methods stop while the game is paused, while the enemy is
 * dying, or before nextMobile has passed.
 */
using UnityEngine;

public class TutorialEnemy : Enemy
{
    public int roomNum;
    public bool turnedOn;
    public bool finishedMoving;

    /// <summary>
    /// These values multiply the level-wide enemy values from LevelInfo, for example sight range =
    /// enemySight * indSight.
    /// </summary>
    protected override void setIndValues() {
        indFireRate = 1.0f;
        indSight = 1.0f;
        indSpeed = 0.7f;
        indHealth = 3;
        indBulletSpeed = 1.0f;
        weaponName = "blaster";
    }

    protected override void patrolAction(RaycastHit2D sight) {
        // alert if line of sight
        if (sight.collider != null)
        {
            // Spotting the player switches to ALERT and spawns an alert effect parented to the
            // enemy, one unit above it. The effect is removed after 1 s.
            if (sight.collider.gameObject.tag == "Player" && sight.distance <= (enemySight*indSight))
            {
                state = "ALERT";
                nextAlertTime = alertTime + Time.time;

                GameObject alert = Instantiate(alertEffectPrefab, enemy.position, Quaternion.identity);
                alert.transform.SetParent(gameObject.transform); 
                alert.transform.position += new Vector3(0.0f, 1.0f, 0.0f);
                Destroy(alert, 1.0f);
            }
        }

        // Room-2 enemies march left while turned on, whether or not they see the player. The
        // velocity is scaled by Time.deltaTime, so the speed values have to be large.
        if (roomNum == 2 && turnedOn) {
            if (enemy.position.x > 36.5f) {
                enemy.velocity = new Vector2(-1, 0) * levelInfo.getEnemySpeed() * indSpeed * Time.deltaTime;
            }
            else {
                enemy.velocity = Vector2.zero;
                finishedMoving = true;
            }
        }
    }

    protected override void chaseAction(RaycastHit2D sight) {
        // Room 2 differs from patrol here: the enemy also fires when the cooldown is over and the
        // ray's first hit is the player.
        changeFaceDir(angle);

        if (roomNum == 2 && turnedOn) {
            // shoot quickest
            if (Time.time >= nextFireTime)
            {
                if (sight.collider.gameObject.tag == "Player") {
                    shoot();
                    // The cooldown is the inverse of the combined rate. For example, 1.0 * 2.0
                    // shots per second gives 0.5 s between shots.
                    nextFireTime = Time.time + (1 / (indFireRate*levelInfo.getEnemyFireRate()));
                }
            }
            if (enemy.position.x > 36.5f) {
                enemy.velocity = new Vector2(-1, 0) * levelInfo.getEnemySpeed() * indSpeed * Time.deltaTime;
            }
            else {
                enemy.velocity = Vector2.zero;
                finishedMoving = true;
            }
        }
    }

    void Update()
    {
        if (levelInfo.getPaused() || dying) {
            return;
        }
        // A non-mobile enemy stays frozen, with speed 0, until Time.time passes nextMobile, and
        // then it becomes mobile for good.
        if (!mobile) {
            if (Time.time > nextMobile) {
                mobile = true;
            } else {
                animator.SetFloat("speed", 0.0f);
                return;
            }
        }

        // moving animations
        if (Mathf.Abs(enemy.velocity.normalized.x) <= 0.5) {
            animator.SetFloat("moveX", 0.0f);
        } else if (enemy.velocity.normalized.x > 0.0f) {
            animator.SetFloat("moveX", 1.0f);
        } else if (enemy.velocity.normalized.x < 0.0f) {
            animator.SetFloat("moveX", -1.0f);
        }

        if (Mathf.Abs(enemy.velocity.normalized.y) <= 0.1) {
            animator.SetFloat("moveY", 0.0f);
        } else if (enemy.velocity.normalized.y > 0.0f) {
            animator.SetFloat("moveY", 1.0f);
        } else if (enemy.velocity.normalized.y < 0.0f) {
            animator.SetFloat("moveY", -1.0f);
        }

        
        animator.SetFloat("faceDir", faceDir);
        animator.SetFloat("speed", Mathf.Abs(enemy.velocity.magnitude));
    }

    void FixedUpdate()
    {
        if (levelInfo.getPaused() || dying || !mobile) {
            return;
        }

        playerPos = player.position;
        lookDir = playerPos - enemy.position;
        // Atan2 measures from +x, so taking away 90 degrees makes the angle relative to "up".
        angle = Mathf.Atan2(lookDir.y, lookDir.x) * Mathf.Rad2Deg - 90f;

        // The mask -1 - (1<<2) sets every layer bit except bit 2, Unity's built-in Ignore Raycast
        // layer. The ray's first hit is therefore what the enemy "sees".
        RaycastHit2D sight = Physics2D.Raycast(enemy.transform.position,
                                               lookDir,
                                               Mathf.Infinity,
                                               -1 - (1<<2));

        if (state == "PATROL") {
            patrolAction(sight);
        } else if (state == "CHASE") {
            chaseAction(sight);
        } else if (state == "ALERT") {
            alertAction(sight);
        }
    }

    /// <summary>
    /// Health drops even when amount is 0, but only a positive amount sets dying, which freezes
    /// Update and FixedUpdate. A hit also turns a patrolling enemy into a chaser.
    /// </summary>
    public override void getHit(int amount = 1, bool byPlayer = true) {
        health -= amount;

        if (amount > 0) {
            dying = true;
            if (state == "PATROL") {
                state = "CHASE";
            }

            if (faceDir <= 0.5) {
                enemy.GetComponent<SpriteRenderer>().flipX = true;
            }

            // death mechanic
            if (health <= 0)
            {
                SoundManager.Instance.playSound(SoundManager.Sound.dying, transform.position);
                
                foreach (CircleCollider2D col in GetComponents<CircleCollider2D>()) {
                    col.enabled = false;
                }
                foreach (BoxCollider2D col in GetComponents<BoxCollider2D>()) {
                    col.enabled = false;
                }
                CancelInvoke(); // cancel shooting
                Destroy(gameObject, 0.8f);
                animator.Play("st_dying");
            
            } else {
                SoundManager.Instance.playSound(SoundManager.Sound.hit, transform.position);
                // A survivor gets flipBack after 0.5 s and stopDying after 0.2 s scheduled, and
                // plays the hurt animation.
                Invoke("flipBack", 0.5f);
                Invoke("stopDying", 0.2f);
                animator.Play("st_hurt");
            }
        }
    }

    protected new void OnCollisionEnter2D(Collision2D collision) {
        if (collision.gameObject.tag == "Object" || collision.gameObject.tag == "Map") {
            // Damage is the impact speed divided by 30, cut down to a whole number. For example,
            // 65 gives 2, and anything below 30 gives 0, which causes no reaction. The keyword new
            // hides the base handler rather than overriding it.
            getHit((int)(collision.relativeVelocity.magnitude / 30), byPlayer: true);
        }
        // handled in the player controller
        else if (collision.gameObject.tag == "Player") {
        }
    }
}
