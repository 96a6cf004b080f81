/*
 * xUnit tests that build the level, drive it through Engine.Step with W, S or no key, and assert
 * the car's speed, energy, health, camera index, UI values and NPC state that follow. Each test
 * opens with Level.Build, which clears the static scene, pending invokes, touching pairs and
 * clock, so no test inherits another's objects; PlayerPrefs is not cleared. Every frame is 0.02
 * seconds, so Frames(50) is one simulated second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine's state is static.
public class GameTests
{
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    [Fact]
    public void Drive()
    {
        var (v, _) = Level.Build();
        Engine.Step(KeyCode.W);
        Engine.Step(KeyCode.W);
        Engine.Step(KeyCode.W);
        // Three W presses are expected to give speed 2, camera target 3 and the fourth speed
        // sprite, with particles playing.
        Assert.Equal(2, v.speed);
        Assert.Equal(3, v.cam.current);
        Assert.Same(v.speedSprite[3], v.speedImg.sprite);
        Assert.True(v.ps.isPlaying);
        // Moving target 3 and running frames checks that LateUpdate keeps copying the target's
        // position onto the camera.
        v.cam.targets[3].position = Vector3.forward;
        Frames(50);
        Assert.True(v.rb.velocity.z > 0);
        Assert.Equal(Vector3.forward, v.cam.transform.position);
        var points = new int[4];
        for (int i = 0; i < 4; i++)
        {
            Engine.Step(KeyCode.S);
            points[i] = v.cam.current;
        }
        // The camera index is sampled after each S press; the run ends at speed -1 with sprite 0,
        // and later frames must leave the velocity pointing backwards.
        Assert.Equal(new[] { 2, 0, 2, 2 }, points);
        Assert.Equal(-1, v.speed);
        Assert.Same(v.speedSprite[0], v.speedImg.sprite);
        Frames(100);
        Assert.True(v.rb.velocity.z < 0);
    }

    [Fact]
    public void Energy()
    {
        var (v, _) = Level.Build();
        Engine.Step(KeyCode.W);
        Frames(80);
        // One W press and 80 keyless frames, 1.62 seconds in all, are expected to leave the energy
        // slider at 98.
        Assert.Equal(98, v.energySl.value);
        v.SetEnergy(-100);
        Engine.Step(KeyCode.W);
        // Setting the audio time before the frame checks that, with energy drained, the clip is
        // not restarted and the car stays at speed 0.
        v.au.time = 1;
        Frames(1);
        Assert.Equal((0, true, 1f), (v.speed, v.Quieto, v.au.time));
        v.SetNafta();
        v.Subir();
        Engine.Step(KeyCode.W);
        Assert.Equal(1, v.speed);
        v.health = 0;
        Engine.Step();
        Assert.Equal(0, v.speed);
    }

    [Fact]
    public void Crash()
    {
        var (v, _) = Level.Build();
        Engine.Step(KeyCode.W);
        Engine.Step(KeyCode.W);
        Frames(20);
        v.Chocar();
        // The first crash is expected to take health to 75 and stop the car; the second, after
        // SinChocar, leaves it at 65.
        Assert.Equal(75, v.healthSl.value);
        Assert.Equal(Vector3.zero, v.rb.velocity);
        Assert.Equal((0, 0), (v.speed, v.cam.current));
        Engine.Step(KeyCode.W);
        Assert.Equal(0, v.speed);
        v.SinChocar();
        Engine.Step(KeyCode.W);
        v.Chocar();
        Assert.Equal(65, v.health);
    }

    [Fact]
    public void PickUps()
    {
        var (v, _) = Level.Build();
        v.SetEnergy(-70);
        v.SetNafta();
        Assert.Equal(80, v.energySl.value);
        v.SetNafta();
        Assert.Equal(100, v.energySl.value);
        v.health = 60;
        v.SetRepara();
        // From health 60 the first repair expects 85 and the second 100, a rise of 15 rather than
        // 25; fuel from 30 expects 80, then 100.
        Assert.Equal(85, v.healthSl.value);
        v.SetRepara();
        Assert.Equal(100, v.healthSl.value);
    }

    [Fact]
    public void Rescue()
    {
        var (v, _) = Level.Build();
        var person = Level.Place<Sano>(0, -465).gameObject;
        // A plain object holding two Colliders sits 3 units ahead of the car, between it and the
        // Sano at 5 units.
        Level.Place<Collider>(0, -467);
        Engine.Step(KeyCode.W);
        Engine.Step(KeyCode.W);
        Frames(60);
        Assert.Equal(1, v.gm.Gente);
        // The rescued Sano must be gone from Scene, which holds because the stub's Destroy removes
        // it at once.
        Assert.DoesNotContain(person, Engine.Scene);
    }

    [Fact]
    public void EnemyGroups()
    {
        var (v, _) = Level.Build();
        Frames(55);
        Assert.All(v.EnemyDist, g => Assert.False(g.activeSelf));
        v.transform.position = new Vector3(0, 0, -289);
        Engine.Step();
        // Moved to z -289, one frame is expected to switch on only the first two enemy groups, all
        // five being off before.
        Assert.Equal(new[] { true, true, false, false, false }, v.EnemyDist.Select(g => g.activeSelf));
    }

    [Fact]
    public void BackStop()
    {
        var (v, _) = Level.Build();
        // Twenty units behind the start, a single frame is expected to set speed 1.
        v.transform.position = new Vector3(0, 0, -490);
        Engine.Step();
        Assert.Equal(1, v.speed);
    }

    [Fact]
    public void WinOnOneTank()
    {
        var (v, _) = Level.Build();
        Engine.Step(KeyCode.W);
        Engine.Step(KeyCode.W);
        // Up to 5000 frames, 100 simulated seconds, until a scene loads; the expected three
        // rescues match the three Sano that Build places.
        for (int i = 0; i < 5000 && SceneManager.loaded == null; i++) Engine.Step();
        Assert.Equal("Win", SceneManager.loaded);
        Assert.Equal(3, PlayerPrefs.GetInt("Rescatados"));
    }

    [Fact]
    public void ToxicChase()
    {
        var (v, t) = Level.Build();
        // The car is put 8 units from the Toxico, and within three frames the NPC must target it
        // and move toward smaller x.
        v.transform.position = new Vector3(0, 0, -300);
        Frames(3);
        Assert.Same(v.transform, t.npc.target);
        Assert.True(t.transform.position.x < 8);
        // While the car is inactive, moving it far away is expected to keep it as the target for
        // that frame.
        v.gameObject.SetActive(false);
        v.transform.position = new Vector3(0, 0, 100);
        Engine.Step();
        Assert.Same(v.transform, t.npc.target);
        v.gameObject.SetActive(true);
        Engine.Step();
        var at = t.transform.position;
        Frames(5);
        Assert.Null(t.npc.target);
        // Once active again, five frames must clear the target, and with no target NPC_Move leaves
        // the position unchanged.
        Assert.Equal(at, t.transform.position);
    }

    [Fact]
    public void ToxicHealing()
    {
        var (v, t) = Level.Build();
        v.transform.position = new Vector3(0, 0, -300);
        // Forty frames, 0.8 seconds, are expected to heal the Toxico and point Sanador at the
        // object carrying that component.
        Frames(40);
        Assert.True(t.Sanado);
        Assert.NotNull(t.Sanador.GetComponent<Sanador>());
        Frames(100);
        // A further two seconds is expected to undo Sanado while keeping the Sanador reference.
        Assert.False(t.Sanado);
        Assert.NotNull(t.Sanador);
    }
}
