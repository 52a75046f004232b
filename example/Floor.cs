// The start: does the engine's part for the tutorial floor and no more. It sets up what the
// engine's scene would hold (objects, components, inspector values) and plays it frame by frame
// from input lines, printing the dialogue, scene loads and, on `show`, the player's state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public class Floor
{
    readonly TextWriter output;
    readonly GameObject player;
    readonly Text textBox, ammo;
    /// <summary>
    /// The dialogue text last printed, or null while the box is hidden. step uses it to print each
    /// new sentence once, and to print a sentence again when the box reopens with it.
    /// </summary>
    string shown;

    public static void Main() => new Floor(Console.Out).Run(Console.In);

    public Floor(TextWriter output)
    {
        this.output = output;
        Engine.Reset();
        // Prints a line for every scene that SceneManager.Apply finishes loading, with its build
        // index.
        SceneManager.sceneLoaded += scene => output.WriteLine($"-- scene {scene.buildIndex} loaded");

        TutorialManager tutorial = make("TutorialManager").AddComponent<TutorialManager>();
        tutorial.maxHealth = 3;
        tutorial.maxForceBar = 100;
        tutorial.enemySpeed = 150;
        tutorial.enemyFireRate = 1;
        tutorial.playerFireRate = 4;
        tutorial.bulletSpeed = 20;
        tutorial.exitPos = new Vector3(-16.5f, -0.5f);

        GameObject sound = make("SoundManager");
        sound.AddComponent<AudioSource>();
        // blank placeholders: a tenth of a second of silence each
        sound.AddComponent<SoundManager>().clips = Enum.GetNames(typeof(SoundManager.Sound))
            .Select(name => AudioClip.Create(name, 4410, 1, 44100, false)).ToArray();

        GameObject texts = make("TextManager");
        // The box starts inactive, so step prints nothing until TextManager.startText turns it on;
        // its Text is kept so step can read the sentence shown.
        GameObject box = make("TextBox", 0, 0, texts.transform, false);
        textBox = box.AddComponent<Text>();
        texts.AddComponent<TextManager>().textBox = box;

        // These tags must be the ones passed to spawnFromPool; Enemy.shoot asks for EnemyBullet.
        make("BulletPool").AddComponent<BulletPool>().pools = new List<BulletPool.Pool> {
            bullets("PlayerBullet", true), bullets("EnemyBullet", false)
        };
        // Camera.main finds this camera by the MainCamera tag, and the abilities and controller
        // turn the pointer into a world point through it.
        make("Main Camera").AddComponent<Camera>().gameObject.tag = "MainCamera";
        tutorial.cameraPos = make("CameraTarget");
        tutorial.cameraPos.AddComponent<CameraTarget>();
        make("MinimapCamera").AddComponent<Minimap>();
        GameObject fadeScreen = make("FadeScreen");
        fadeScreen.AddComponent<Image>().color = new Color(0, 0, 0, 0);
        fadeScreen.AddComponent<FadeScreen>();

        // The Player tag is how CameraTarget, Minimap and Enemy find the player, and why player
        // bullets pass through it.
        player = tutorial.player = make("Player");
        player.tag = "Player";
        player.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        player.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        player.AddComponent<Animator>();
        // TutorialController looks this child up by the name FireObject and turns it toward the
        // pointer, so the name must stay.
        GameObject fireObject = make("FireObject", 0, 0, player.transform);
        make("Weapon", 0, 0, fireObject.transform).AddComponent<Animator>();
        GameObject weaponUI = make("WeaponUI", 0, 0, null, false);
        // show reads ammo back. It starts at 6 to match maxAmmo below, and WeaponUI.updateAmmo
        // rewrites it after a reload.
        ammo = weaponUI.AddComponent<Text>();
        ammo.text = "6";
        weaponUI.AddComponent<WeaponUI>();
        player.AddComponent<TutorialController>().speed = 5;
        TutorialShooting shooting = player.AddComponent<TutorialShooting>();
        shooting.currWeapon = weaponUI;
        shooting.firePoint = make("FirePoint", 0, 0.6f, fireObject.transform, false).transform;
        shooting.blasterEffectPrefab = make("BlasterEffect", 0, 0, null, false);
        shooting.spread = 0.05f;
        shooting.maxAmmo = 6;
        shooting.reloadTime = 1;
        // With maxForceBar 100, a full bar pays for 10 seconds of dragging at 10 per second, or
        // three teleports at 30. Refilling at 5 per second takes 20 seconds from empty, and no
        // force is added in a frame that drags or teleports.
        TutorialAbilities abilities = player.AddComponent<TutorialAbilities>();
        abilities.dragCost = 10;
        abilities.teleportCost = 30;
        abilities.refillRate = 5;
        abilities.pullStrength = 5;

        tutorial.forceBarUI = make("ForceBarUI", 0, 0, null, false);
        tutorial.forceBarUI.AddComponent<RectTransform>().rect = new Rect(0, 0, 200, 20);
        make("Bar", 0, 0, tutorial.forceBarUI.transform).AddComponent<Image>().color = new Color(0.2f, 0.2f, 0.2f);
        GameObject fill = make("Fill", 0, 0, tutorial.forceBarUI.transform);
        fill.AddComponent<Image>().color = new Color(0.3f, 0.6f, 1);
        fill.AddComponent<RectTransform>();
        abilities.forceBar = tutorial.forceBarUI.AddComponent<ForceBar>();

        // room returns the Unknown marker, not the room. Every part is centred at (left + right) /
        // 2, so Start, from -3 to 9, sits at x 3 and its filter is 12 wide.
        room("Start", -3, 9);
        room("CorA", 9, 10);
        GameObject room1 = room("Room1", 10, 28);
        room("CorB", 28, 30);
        // unknowns holds the markers of Room1, Room2 and Room3, in that order; the two later ones
        // start hidden.
        tutorial.unknowns = new List<GameObject> { room1, room("Room2", 30, 40), room("Room3", -18, -3) };
        tutorial.unknowns[1].SetActive(false);
        tutorial.unknowns[2].SetActive(false);

        // Door i stands at the i-th x. 10, 28 and 30 are the east ends of CorA, Room1 and CorB,
        // and -3 is Start's west end, toward Room3.
        tutorial.doors = new[] { 10, 28, 30, -3 }.Select((x, i) => {
            GameObject door = make("Door" + i, x, 0);
            door.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 2);
            door.AddComponent<Door>();
            return door;
        }).ToList();
        // One enemy for room 1, then three for room 2 stacked at x 40.5, which enemy() leaves
        // frozen.
        tutorial.enemies = new List<GameObject> { enemy(18, -4.5f, 1), enemy(40.5f, 1, 2), enemy(40.5f, 0, 2), enemy(40.5f, -1, 2) };
        tutorial.barrels = new List<GameObject> { barrel(33, 1), barrel(33, 0), barrel(33, -1) };
        // The red barrel is frozen in place and set invincible; its blast reaches 2 units and
        // deals 3.
        tutorial.explosiveBarrel = barrel(38, 3);
        tutorial.explosiveBarrel.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
        TutorialExplBarrel explosive = tutorial.explosiveBarrel.AddComponent<TutorialExplBarrel>();
        explosive.invincible = true;
        explosive.explosionPrefab = make("Explosion", 0, 0, null, false);
        explosive.explosionRadius = 2;
        explosive.explosionDamage = 3;
        // One frame runs before any input, and any dialogue that frame shows is printed first.
        step();
    }

    static GameObject make(string name, float x = 0, float y = 0, Transform parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        obj.transform.position = new Vector3(x, y);
        obj.SetActive(active);
        return obj;
    }

    static BulletPool.Pool bullets(string tag, bool playerBullet)
    {
        GameObject prefab = make(tag, 0, 0, null, false);
        prefab.tag = "Projectile";
        // On layer 2, bullets are left out of the drag pick in TutorialAbilities. As triggers,
        // they are also skipped by other bullets' OnTriggerEnter2D.
        prefab.layer = 2;
        prefab.AddComponent<Bullet>().playerBullet = playerBullet;
        prefab.AddComponent<Rigidbody2D>();
        CircleCollider2D collider = prefab.AddComponent<CircleCollider2D>();
        collider.radius = 0.1f;
        collider.isTrigger = true;
        return new BulletPool.Pool { tag = tag, prefab = prefab, size = 10 };
    }

    // A room with its fog filter, minimap tiles and Unknown marker, which it returns.
    static GameObject room(string name, float left, float right)
    {
        // The room, its filter, its minimap and its marker all sit at the room's centre, y -1; the
        // filter's box is 10 high, so it covers y -6 to 4.
        GameObject room = make(name, (left + right) / 2, -1);
        GameObject filter = make("Filter", (left + right) / 2, -1, room.transform);
        filter.layer = 2;
        filter.AddComponent<SpriteRenderer>().color = new Color(0, 0, 0, 1);
        BoxCollider2D area = filter.AddComponent<BoxCollider2D>();
        area.size = new Vector2(right - left, 10);
        area.isTrigger = true;
        filter.AddComponent<TutorialFilter>().state = "NEVER";
        make("Minimap", (left + right) / 2, -1, room.transform).AddComponent<Tilemap>().color = new Color(1, 1, 1, 0);
        return make("Unknown", (left + right) / 2, -1, room.transform);
    }

    static GameObject enemy(float x, float y, int roomNum)
    {
        GameObject obj = make("Enemy", x, y);
        obj.layer = 2;
        obj.AddComponent<BoxCollider2D>();
        // the room 2 enemies wait frozen until they are turned on
        obj.AddComponent<Rigidbody2D>().constraints = roomNum == 2 ? RigidbodyConstraints2D.FreezeAll : RigidbodyConstraints2D.FreezeRotation;
        obj.AddComponent<Animator>();
        obj.AddComponent<SpriteRenderer>();
        TutorialEnemy script = obj.AddComponent<TutorialEnemy>();
        script.roomNum = roomNum;
        script.enemySight = 8;
        script.alertTime = 0.5f;
        script.spawnDelay = 0.5f;
        script.alertEffectPrefab = make("AlertEffect", 0, 0, null, false);
        return obj;
    }

    static GameObject barrel(float x, float y)
    {
        GameObject obj = make("Barrel", x, y);
        // The Object tag is what lets TutorialAbilities drag a barrel; enemies, on layer 2, can't
        // be grabbed at all.
        obj.tag = "Object";
        obj.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        obj.AddComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        return obj;
    }

    public void Run(TextReader input)
    {
        for (string line = input.ReadLine(); line != null; line = input.ReadLine()) {
            Do(line);
        }
    }

    /// <summary>Carries out one input line.</summary>
    public void Do(string line)
    {
        // Text after # is dropped and the rest split on spaces, so "wait 0.5 # corridor" gives
        // wait and 0.5. A blank or comment-only line gives no words and does nothing.
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Numbers are read with the invariant culture, so 0.5 parses the same under any locale; a
        // missing word throws IndexOutOfRangeException.
        float number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        switch (words.FirstOrDefault()) {
            case null:
                break;
            case "wait":
                // Seconds become whole frames. With a frame time of 0.02, wait 0.5 steps 25
                // frames, and a wait below half a frame steps none.
                for (int frames = (int)Math.Round(number(1) / Engine.frameTime); frames > 0; frames--) {
                    step();
                }
                break;
            case "press":
                // press steps one frame itself. down, up, axes and point change input without
                // stepping, so they act on the next wait or press.
                Input.Press(words[1]);
                step();
                break;
            case "down":
            case "up":
                Input.Hold(words[1], words[0] == "down");
                break;
            case "axes":
                Input.SetAxis("Horizontal", number(1));
                Input.SetAxis("Vertical", number(2));
                break;
            case "point":
                // These are screen coordinates, which ScreenToWorldPoint here returns unchanged,
                // so they are world x and y.
                Input.mousePosition = new Vector3(number(1), number(2));
                break;
            case "show":
                int scene = SceneManager.GetActiveScene().buildIndex;
                // Reached when the player object no longer exists, as after a scene load destroys
                // it; then only the scene is printed.
                if (player == null) {
                    output.WriteLine($"scene {scene}");
                    break;
                }
                Vector3 at = player.transform.position;
                // Invariant formatting keeps the decimal point a dot. Positions get two decimals,
                // and force is rounded to a whole number.
                output.WriteLine(FormattableString.Invariant(
                    $"player at ({at.x:0.00}, {at.y:0.00}), ammo {ammo.text}, force {LevelInfo.Instance.getForceBar():0}, scene {scene}"));
                break;
            default:
                output.WriteLine($"unknown line, skipped: {line}");
                break;
        }
    }

    void step()
    {
        Engine.Step();
        bool showing = textBox.gameObject.activeInHierarchy;
        if (showing && textBox.text != shown) {
            output.WriteLine($"  \"{textBox.text}\"");
        }
        shown = showing ? textBox.text : null;
    }
}
