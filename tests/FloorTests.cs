using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is one world: the tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test sets the floor up as the start does and plays it with the start's input lines.
/// </summary>
public class FloorTests
{
    readonly StringWriter output = new StringWriter();
    readonly Floor floor;
    readonly IEnumerator<string> walkthrough = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "walkthrough.txt")).GetEnumerator();

    public FloorTests() => floor = new Floor(output);

    static TutorialManager tutorial => TutorialManager.TutInstance;
    static Vector3 player => tutorial.player.transform.position;
    static string ammo => tutorial.player.GetComponent<TutorialShooting>().currWeapon.GetComponent<Text>().text;
    static Color fog(string room) => GameObject.Find(room).transform.Find("Filter").GetComponent<SpriteRenderer>().color;
    static Animator animator(int enemy) => tutorial.enemies[enemy].GetComponent<Animator>();

    // Plays the walkthrough on to the comment that heads the given phase.
    void playTo(string heading)
    {
        while (walkthrough.MoveNext() && walkthrough.Current.Split(':')[0] != "# " + heading) {
            floor.Do(walkthrough.Current);
        }
    }

    void play(string lines)
    {
        foreach (string line in lines.Split(';')) {
            floor.Do(line);
        }
    }

    [Fact]
    public void WalkthroughPlaysEveryPhaseToTheNextFloor()
    {
        playTo("phase 3");
        Assert.Equal("ACTIVE", tutorial.doors[1].GetComponent<Door>().state);
        Assert.True(tutorial.enemies[0].activeSelf);
        playTo("phase 3 again");
        Assert.Equal(-2.25f, player.y);
        playTo("phase 9");
        Assert.True(tutorial.enemies[0] == null);
        Assert.Equal("IDLE", tutorial.doors[0].GetComponent<Door>().state);
        playTo("phase 10 again");
        Assert.Equal(33.25f, player.x);
        playTo("phase 13");
        play("wait 0.1");
        Assert.NotNull(GameObject.Find("EnemyBullet(Clone)")); // they shoot while walking in
        playTo("phase 14");
        Assert.All(tutorial.enemies.Skip(1), e => Assert.True(e.GetComponent<TutorialEnemy>().finishedMoving && e.transform.position.x <= 36.5f));
        playTo("end");

        string[] dialogue = output.ToString().Split('\n').Where(l => l.StartsWith("  \"")).ToArray();
        Assert.Equal(TextRepository.TutorialText.SelectMany(block => block).Select(s => $"  \"{s}\""), dialogue);
        Assert.Single(output.ToString().Split('\n'), l => l.StartsWith("-- scene"));
        Assert.Contains("-- scene 1 loaded", output.ToString());
        Assert.True(TutorialManager.TutInstance == null && LevelInfo.Instance == null && TextManager.Instance == null);
    }

    [Fact]
    public void PlayerIsLockedUntilTheTutorialAllows()
    {
        Assert.True(GameObject.Find("SoundManager").GetComponent<AudioSource>().isPlaying);
        play("axes 1 0;point 5 0;wait 0.5");
        Assert.Equal(0, player.x);
        Assert.Equal(0, tutorial.player.transform.Find("FireObject").eulerAngles.z);

        // phase 1: walking, but no shooting, dragging or teleporting yet
        play("press Space;press Space;axes 0 0;point 33 1;down Mouse1;wait 0.1;point 35 1;wait 0.5;up Mouse1;point 5 5;press E;press Fire1;wait 0.1");
        Assert.Equal(new Vector3(0, 0), player);
        Assert.Equal(33, tutorial.barrels[0].transform.position.x);
        Assert.Equal("6", ammo);
        Assert.Equal(315, tutorial.player.transform.Find("FireObject").eulerAngles.z, 3);
        play("axes 1 0;wait 1");
        Assert.Equal(4.9f, player.x, 3);
        Assert.Equal(player.x, GameObject.Find("CameraTarget").transform.position.x);
    }

    [Fact]
    public void PlayerLooksWhileImmobileOnlyWhenAllowedAndTeleportsForForce()
    {
        playTo("phase 14");
        Transform fireObject = tutorial.player.transform.Find("FireObject");
        play("point 30 -2.25;wait 0.1");
        Assert.Equal(90, fireObject.eulerAngles.z, 3);
        playTo("phase 20");
        play("axes 0 0;point 0.75 0;wait 0.1");
        Image fill = GameObject.Find("Fill").GetComponent<Image>();
        Color color = fill.color;
        LevelInfo.Instance.setForceBar(10);
        play("press E;wait 0.05");
        Assert.True(player.x > 30);
        Assert.NotEqual(color, fill.color);
        LevelInfo.Instance.setForceBar(100);
        play("press E");
        Assert.Equal(0.75f, player.x, 3);
        Assert.Equal(70, LevelInfo.Instance.getForceBar());
        play("wait 0.5");
        Assert.Equal(color, fill.color);
    }

    [Fact]
    public void ShootingTakesRoundsKeepsTheCooldownAndReloads()
    {
        playTo("phase 6");
        play("axes 0 0;point 25.9 10;press Fire1;press Fire1");
        Assert.Equal("5", ammo);
        GameObject bullet = GameObject.Find("PlayerBullet(Clone)");
        Assert.Equal(20, bullet.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        play("wait 0.5");
        Assert.False(bullet.activeSelf); // it left room 1
        play("press Fire1;press R;press Fire1");
        Assert.Equal("4", ammo);
        play("wait 1");
        Assert.Equal("6", ammo);
        play(string.Join(";", Enumerable.Repeat("press Fire1;wait 0.3", 6)));
        Assert.Equal("0", ammo);
        play("wait 1");
        Assert.Equal("6", ammo);
    }

    [Fact]
    public void EnemyIsStunnedByAHitAndGoneAfterTheThird()
    {
        playTo("phase 6");
        play("axes 0 0;point 18 -4.5;press Fire1;wait 0.5");
        Assert.Equal("st_hurt", animator(0).playing);
        Assert.True(tutorial.enemies[0].GetComponent<Collider2D>().enabled);
        play("press Fire1;wait 0.5;press Fire1;wait 0.5");
        Assert.Equal("st_dying", animator(0).playing);
        Assert.False(tutorial.enemies[0].GetComponent<Collider2D>().enabled);
        play("wait 0.8");
        Assert.True(tutorial.enemies[0] == null);
    }

    [Fact]
    public void ObjectsHitEnemiesForTheirSpeedOverThirty()
    {
        playTo("phase 3");
        Rigidbody2D barrel = tutorial.barrels[0].GetComponent<Rigidbody2D>();
        foreach ((float speed, string state) in new[] { (20f, null), (65f, "st_hurt"), (65f, "st_dying") }) {
            barrel.position = new Vector2(20, -4.5f);
            barrel.velocity = new Vector2(-speed, 0);
            play("wait 0.06");
            Assert.Equal(state, animator(0).playing);
            barrel.velocity = Vector2.zero;
            barrel.position = new Vector2(33, 1);
            play("wait 0.02");
        }
    }

    [Fact]
    public void ExplosiveBarrelBlowsUpOnlyOnceCleared()
    {
        playTo("phase 6");
        GameObject barrel = tutorial.explosiveBarrel;
        barrel.transform.position = new Vector3(20, -4.5f);
        play("axes 0 0;point 20 -4.5;press Fire1;wait 0.5");
        Assert.True(barrel.activeSelf);
        barrel.GetComponent<ExplBarrel>().setInvincibility(false);
        play("press Fire1;wait 0.4");
        Assert.False(barrel.activeSelf);
        Assert.Null(animator(0).playing);
        play("wait 0.2");
        Assert.True(barrel == null);
        Assert.Equal("st_dying", animator(0).playing);
    }

    [Fact]
    public void RoomsClearTheirFogOnEntryAndDimItOnExit()
    {
        play("press Space;press Space;axes 1 0;wait 1.84");
        Transform minimap = GameObject.Find("MinimapCamera").transform;
        Assert.Equal("IDLE", GameObject.Find("CorA").transform.Find("Filter").GetComponent<TutorialFilter>().state);
        Assert.Equal(0, minimap.position.x); // corridors leave the minimap where it is
        play("wait 1");
        Assert.Equal(0, fog("Room1").a);
        Assert.Equal(1, GameObject.Find("Room1").transform.Find("Minimap").GetComponent<Tilemap>().color.a);
        Assert.True(tutorial.unknowns[0] == null);
        Assert.InRange(minimap.position.x, 9.5f, 10);
        Assert.Equal(0.3f, fog("Start").a);
    }

    [Fact]
    public void ForceBarFollowsForceAndMaximum()
    {
        playTo("phase 10 again");
        play("wait 0.02");
        RectTransform fill = GameObject.Find("Fill").GetComponent<RectTransform>();
        Assert.Equal(0, fill.offsetMax.x);
        LevelInfo.Instance.setForceBar(40);
        play("wait 0.02");
        Assert.Equal(-120, fill.offsetMax.x, 0);
        tutorial.maxForceBar = 200;
        play("wait 0.02");
        Assert.Equal(-160, fill.offsetMax.x, 0);
    }

    [Theory]
    [InlineData("NEXT", "-- scene 1 loaded")]
    [InlineData("LOAD", "-- scene 0 loaded")]
    [InlineData("DEATH", "-- scene 0 loaded")]
    [InlineData("FADE", null)]
    public void FadeScreenFadesWhilePausedThenMovesOn(string type, string load)
    {
        Image screen = GameObject.Find("FadeScreen").GetComponent<Image>();
        LevelInfo.Instance.pause();
        screen.GetComponent<FadeScreen>().fadeScreen(1, 0.5f, type);
        play("wait 0.4");
        Assert.InRange(screen.color.a, 0.1f, 0.9f);
        play("wait 0.5");
        Assert.Equal(load, output.ToString().Split('\n').SingleOrDefault(l => l.StartsWith("-- scene")));
    }
}
