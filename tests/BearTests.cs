/*
 * Drives the bear game through Program.Build and single engine frames, checking the opening bear
 * mode, the effects of pressing P, the bird's flight and Reset. xUnit makes a new instance for
 * each test, and the field initializer calls Build, which clears the static engine state, so every
 * test starts at time zero. A P press lasts one frame, since Frame clears held keys.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// One class: the scene is static.
public class BearTests {
    BearLogic logic = Program.Build();

    static void Play(int frames) {
        for (int i = 0; i < frames; i++) Engine.Frame();
    }

    static void PressP() {
        Input.held.Add(KeyCode.P);
        Engine.Frame();
    }

    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    /// <summary>
    /// GetComponent's result is used as a predicate through Object's implicit bool, so objects
    /// without bearscript give false.
    /// </summary>
    static Vector3 Player => Engine.scene.First(g => g.GetComponent<bearscript>()).transform.position;

    static float Cos(Vector3 a, Vector3 b) =>
        (a.x * b.x + a.y * b.y + a.z * b.z) / MathF.Sqrt((a.x * a.x + a.y * a.y + a.z * a.z) * (b.x * b.x + b.y * b.y + b.z * b.z));

    [Fact]
    public void StartsInBearMode() {
        Play(1);
        Assert.Equal(GameMode.Bear, logic.mode);
        Assert.True(logic.bearCamera.enabled && !logic.birdCamera.enabled);
    }

    [Fact]
    public void PLeavesADeadBearAndPooAndSwitchesToTheBirdOnce() {
        PressP();
        GameObject dead = Assert.Single(Tagged("Infected"));
        Animator anim = dead.GetComponent<Animator>();
        Assert.True(anim.GetBool("isDead") && !anim.GetBool("isWalking"));
        Assert.True(logic.birdCamera.enabled && !logic.bearCamera.enabled);
        Assert.True(SoundManager.S.backgroundMusic.isPlaying);
        Play(59);
        // The line has two points: the player and the spot 20 units along the dead bear's facing
        // from it.
        Assert.Equal(new[] { Player, Player + dead.transform.forward * 20f }, dead.GetComponent<LineRenderer>().points);
        Assert.Equal(15, Tagged("Poo").Length);
        // A second P press adds no poo and no second infected bear.
        PressP();
        Play(60);
        Assert.Equal(15, Tagged("Poo").Length);
        Assert.Single(Tagged("Infected"));
    }

    [Fact]
    public void TheBirdRisesThenTurnsFromTheBearTowardThePoo() {
        PressP();
        Transform bird = logic.bird.transform;
        float y = bird.position.y;
        // 170 frames is about 2.83 s at 1/60 s each.
        Play(170);
        Assert.True(bird.position.y > y + 3f);
        Assert.True(Cos(bird.forward, Player - bird.position) > 0.9999f);
        Play(60);
        // The mean of the 15 poo positions, taken relative to the bird.
        Vector3 poo = Tagged("Poo").Aggregate(Vector3.zero, (s, p) => s + p.transform.position) * (1f / 15f) - bird.position;
        Assert.True(Cos(bird.forward, poo) > Cos(Player - bird.position, poo) + 0.05f);
    }

    [Fact]
    public void ResetTakesTheLevelBack() {
        Play(1);
        Transform other = Tagged("Bear")[0].transform;
        Vector3 home = other.position;
        other.position = Vector3.zero;
        logic.gameObject.SendMessage("Reset");
        Assert.Equal(home, other.position);
        PressP();
        Play(30);
        other.position = Vector3.zero;
        logic.gameObject.SendMessage("Reset");
        // Reuses the first test to check that one frame after Reset the game is back in bear mode.
        StartsInBearMode();
        Assert.Empty(Tagged("Infected"));
        Assert.Equal(home, other.position);
    }
}
