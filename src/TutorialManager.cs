/*
 * Runs the tutorial as a LevelInfo subclass. It registers itself as both LevelInfo.Instance and
 * TutInstance, and each frame checks one goal for the current phase. Most phases come in pairs.
 * One phase shows text through setToTextScene, which locks the camera, movement and abilities, and
 * it moves on when TextManager stops texting. The next phase unlocks some permissions and waits
 * for a position or world condition. The Tutorial* player scripts poll the permission getters
 * every frame. changePhase applies each phase's one-off setup, so Update must reach new phases
 * only through it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class TutorialManager : LevelInfo
{
    public static TutorialManager TutInstance;

    public GameObject cameraPos;
    CameraTarget cameraTarget;

    public GameObject player;
    public GameObject forceBarUI;

    public List<GameObject> doors;
    public List<GameObject> enemies;
    public List<GameObject> barrels;
    public GameObject explosiveBarrel;
    public List<GameObject> unknowns;

    public Vector3 exitPos;
    
    bool playerMobile;
    bool canShoot, canDrag, canTeleport;
    bool canUseAll;
    bool canLookWhileImmobile;

    int phase;
    float waitTime;
    bool firstTime = true;

    void Awake() {
        // The object is kept across scene loads only when it is the first instance. A later
        // duplicate destroys its own GameObject.
        if (LevelInfo.Instance == null) {
            LevelInfo.Instance = this;
            DontDestroyOnLoad(this);
        }
        else if (LevelInfo.Instance != this) {
            Destroy(gameObject);
        }
        
        if (TutInstance == null) {
            TutInstance = this;
            DontDestroyOnLoad(this);
        }
        else if (TutInstance != this) {
            Destroy(gameObject);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        playerHealth = maxHealth;
        forceBar = maxForceBar;

        SoundManager.Instance.playMusic(SoundManager.Sound.dungeonMusic);

        cameraTarget = cameraPos.GetComponent<CameraTarget>();
        
        changePhase(0);

        foreach(GameObject door in doors) {
            // All doors start locked as NEVER, and only doors[3] is opened, so the lists must keep
            // their scene order: enemies needs at least four entries, and barrels, doors and
            // unknowns need three or more.
            door.GetComponent<Door>().changeState("NEVER");
        }
        doors[3].GetComponent<Door>().changeState("ACTIVE");

        foreach (GameObject enemy in enemies) {
            enemy.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (phase == 0) {
            if (!TextManager.Instance.texting) {
                changePhase(1);
            }
        }
        else if (phase == 1) {
            // firstTime works as a one-shot latch that changePhase resets. Between x = 10 and 11.5
            // it closes doors 0 and 1 and wakes enemies[0] once.
            if (player.transform.position.x > 11.5f) {
                changePhase(2);
            }
            // create enemy
            else if (player.transform.position.x > 10.0f && firstTime) {
                doors[0].GetComponent<Door>().changeState("ACTIVE");
                doors[1].GetComponent<Door>().changeState("ACTIVE");

                enemies[0].SetActive(true);
                firstTime = false;
            }
        }
        else if (phase == 2) {
            if (!TextManager.Instance.texting) {
                changePhase(3);
            }
        }
        else if (phase == 3) {
            // Phases 3 and 4 form a loop: falling below y = -2.5 shows text, puts the player back
            // at y = -2.25, and returns to phase 3 until the player goes right past x = 25.85.
            if (player.transform.position.x > 25.85f) {
                changePhase(5);
            }
            else if (player.transform.position.y < -2.5f) {
                changePhase(4);
            }
        }
        else if (phase == 4) {
            if (!TextManager.Instance.texting) {
                changePhase(3);
            }
        }
        else if (phase == 5) {
            if (!TextManager.Instance.texting) {
                changePhase(6);
            }
        }
        else if (phase == 6) {
            // A destroyed enemy compares equal to null under Unity's overloaded == operator, so
            // this waits for enemies[0] to be killed.
            if (enemies[0] == null) {
                changePhase(7);
            }
        }
        else if (phase == 7) {
            if (!TextManager.Instance.texting) {
                changePhase(8);
            }
        }
        else if (phase == 8) {
            if (player.transform.position.x > 32.0f) {
                changePhase(9);
            }
            else if (player.transform.position.x > 30.5f && firstTime) {
                doors[2].GetComponent<Door>().changeState("ACTIVE");

                enemies[1].SetActive(true);
                enemies[2].SetActive(true);
                enemies[3].SetActive(true);
                firstTime = false;
            }
        }
        else if (phase == 9) {
            if (!TextManager.Instance.texting) {
                changePhase(10);
            }
        }
        else if (phase == 10) {
            if (player.transform.position.x > 33.5f) {
                changePhase(11);
            }

            // Every barrel must lie within 0.75 of x = 35, so x = 34.3 counts and 34.2 does not.
            // Straying past x = 33.5 meanwhile goes to phase 11, which pushes the player back.
            bool allFixed = true;
            foreach (GameObject barrel in barrels) {
                if (Mathf.Abs(barrel.transform.position.x - 35.0f) > 0.75f) {
                    allFixed = false;
                }
            }

            if (allFixed) {
                changePhase(12);
            }
        }
        else if (phase == 11) {
            if (!TextManager.Instance.texting) {
                changePhase(10);
            }
        }
        else if (phase == 12) {
            if (!TextManager.Instance.texting) {
                changePhase(13);
            }
        }
        else if (phase == 13) {
            bool done = true;
            // Only enemies 1 to 3 are the room-2 TutorialEnemy instances. Phase 14 waits until all
            // three have walked to their stop point.
            for (int i = 1; i < 4; i++) {
                if (!enemies[i].GetComponent<TutorialEnemy>().finishedMoving) {
                    done = false;
                }
            }

            if (done) {
                changePhase(14);
            }
        }
        else if (phase == 14) {
            if (!TextManager.Instance.texting) {
                changePhase(15);
            }
        }
        else if (phase == 15) {
            // The barrel counts as in place once x < 37 and y < 1.0. Its invincibility is then
            // lifted, it is hit, every surviving room-2 enemy takes 10 damage, and barrels[1] is
            // hidden.
            if (explosiveBarrel.transform.position.x - 36.5f < 0.5f
                && explosiveBarrel.transform.position.y + 0.5f < 1.5f) {
                    ExplBarrel barrelScript = explosiveBarrel.GetComponent<ExplBarrel>();
                    barrelScript.setInvincibility(false);
                    barrelScript.getHit(1);
                    for (int i = 1; i < 4; i++) {
                        if (enemies[i] != null) {
                            enemies[i].GetComponent<Enemy>().getHit(10);
                        }
                    }
                    barrels[1].SetActive(false);
                    changePhase(16);
            }
        }
        else if (phase == 16) { // slight delay for enemy death animation
            // waitTime is set by changePhase(16) to 1.5 s ahead, which leaves time for the death
            // animations.
            if (Time.time > waitTime) {
                changePhase(17);
            }
        }
        else if (phase == 17) {
            if (!TextManager.Instance.texting) {
                changePhase(18);
            }
        }
        else if (phase == 18) {
                if (player.transform.position.x > 37.0f) {
                    changePhase(19);
                }
        }
        else if (phase == 19) {
            if (!TextManager.Instance.texting) {
                changePhase(20);
            }
        }
        else if (phase == 20) {
            // This is met only while the player's x lies between 0.5 and 1.0 in size, on either
            // side of 0.
            if (Mathf.Abs(player.transform.position.x) > 0.5f
                && Mathf.Abs(player.transform.position.x) < 1.0f) {
                    changePhase(21);
            }
        }
        else if (phase == 21) {
            if (!TextManager.Instance.texting) {
                changePhase(22);
            }
        }
        else if (phase == 22) {
            if (player.transform.position.x < -12.0f) {
                changePhase(23);
            }
        }
        else if (phase == 23) {
            if (!TextManager.Instance.texting) {
                changePhase(24);
            }
        }
        else if (phase == 24) {
            // The test is a distance under 1 from exitPos + (0.5, 0.5). FadeScreen runs on
            // unscaled time, so the fade to black still finishes while the game is paused, and it
            // then calls actuallyNextFloor through "NEXT".
            if ((player.transform.position - exitPos + new Vector3(-0.5f, -0.5f)).magnitude < 1.0f) {
                // skip to main map
                paused = true;
                pause();
                GameObject.Find("FadeScreen").GetComponent<FadeScreen>().fadeScreen(1.0f, 0.5f, "NEXT");
            }
        }
    }

    /// <summary>
    /// Resetting firstTime here re-arms the one-shot spawns of phases 1 and 8. Text phases use
    /// indices 0 to 12, in phase order.
    /// </summary>
    private void changePhase(int newPhase) {
        phase = newPhase;
        firstTime = true;

        if (phase == 0) {
            setToTextScene(0);
        }
        else if (phase == 1) {
            cameraTarget.setMovement(true);
            playerMobile = true;
        }
        else if (phase == 2) {
            setToTextScene(1);
            unknowns[1].SetActive(true);
        }
        else if (phase == 3) {
            cameraTarget.setMovement(true);
            playerMobile = true;
        }
        else if (phase == 4) {
            setToTextScene(2);
            // Puts the fallen player back just above the y = -2.5 trigger, so phase 3 does not
            // fire again straight away.
            player.transform.position = new Vector3(player.transform.position.x, -2.25f);
        }
        else if (phase == 5) {
            setToTextScene(3);
        }
        else if (phase == 6) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canShoot = true;
            player.GetComponent<TutorialShooting>().allowShooting();
        }
        else if (phase == 7) {
            setToTextScene(4);
        }
        else if (phase == 8) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canShoot = true;
            doors[0].GetComponent<Door>().changeState("IDLE");
            doors[1].GetComponent<Door>().changeState("IDLE");
        }
        else if (phase == 9) {
            setToTextScene(5);
        }
        else if (phase == 10) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canDrag = true;
            enableAbilities();
            player.GetComponent<TutorialAbilities>().allowDragging();
        }
        else if (phase == 11) {
            setToTextScene(6);
            player.transform.position = new Vector3(33.25f, player.transform.position.y);
        }
        else if (phase == 12) {
            setToTextScene(7);
            // Snaps the three barrels into their final layout and freezes them, so nothing can
            // push them while enemies 1 to 3 walk in.
            barrels[0].transform.position = new Vector3(34.5f, 0.25f);
            barrels[1].transform.position = new Vector3(35.25f, -0.5f);
            barrels[2].transform.position = new Vector3(34.5f, -1.25f);
            foreach (GameObject barrel in barrels) {
                barrel.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                barrel.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            }
        }
        else if (phase == 13) {
            cameraTarget.setMovement(true);
            for (int i = 1; i < 4; i++) {
                enemies[i].GetComponent<TutorialEnemy>().turnedOn = true;
                enemies[i].GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            }
            // During phases 13 to 16 the player may aim without moving. Phase 17's text turns this
            // off again.
            canLookWhileImmobile = true;
        }
        else if (phase == 14) {
            setToTextScene(8);
        }
        else if (phase == 15) {
            cameraTarget.setMovement(true);
            canDrag = true;
            explosiveBarrel.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        }
        else if (phase == 16) {
            waitTime = Time.time + 1.5f;
        }
        else if (phase == 17) {
            setToTextScene(9);
            canLookWhileImmobile = false;
        }
        else if (phase == 18) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canShoot = true;
            canDrag = true;
            doors[2].GetComponent<Door>().changeState("IDLE");

            foreach (GameObject barrel in barrels) {
                barrel.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
            }
        }
        else if (phase == 19) {
            setToTextScene(10);
        }
        else if (phase == 20) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canShoot = true;
            canDrag = true;
            canTeleport = true;
            player.GetComponent<TutorialAbilities>().allowTeleporting();

            doors[3].GetComponent<Door>().changeState("IDLE");
            unknowns[2].SetActive(true);
        }
        else if (phase == 21) {
            setToTextScene(11);
        }
        else if (phase == 22) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canShoot = true;
            canDrag = true;
            canTeleport = true;
        }
        else if (phase == 23) {
            setToTextScene(12);
        }
        else if (phase == 24) {
            cameraTarget.setMovement(true);
            playerMobile = true;
            canShoot = true;
            canDrag = true;
            canTeleport = true;
            player.GetComponent<TutorialAbilities>().allowAllAbilities();
            canUseAll = true;
        }
    }

    private void setToTextScene(int ind) {
        cameraTarget.setMovement(false);
        playerMobile = false;
        canShoot = false;
        canDrag = false;
        canTeleport = false;
        // Turns the player to a fixed facing of -180, then loads and starts the given tutorial
        // text. A text phase ends when TextManager.texting goes false.
        player.GetComponent<TutorialController>().changeFaceDir(-180);
        TextManager.Instance.setSentences(TextRepository.TutorialText[ind]);
        TextManager.Instance.startText();
    }

    private void enableAbilities() {
        forceBarUI.SetActive(true);
        // Refills the force meter to its maximum as the bar first appears.
        forceBar = maxForceBar;
    }

    public bool isPlayerMobile() {
        return playerMobile;
    }

    public bool canPlayerShoot() {
        return canShoot;
    }

    public bool canPlayerDrag() {
        return canDrag;
    }

    public bool canPlayerTeleport() {
        return canTeleport;
    }

    public bool canPlayerUseAll() {
        return canUseAll;
    }

    public bool canPlayerLookWhileImmobile() {
        return canLookWhileImmobile;
    }

    public override void actuallyNextFloor() {
        // Loads the scene after this one in build order and destroys the manager, LevelInfo and
        // TextManager components. Because these are components, not GameObjects, their GameObjects
        // remain.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
        Destroy(TutInstance);
        Destroy(LevelInfo.Instance);
        Destroy(TextManager.Instance);
        Destroy(this);
    }
}
