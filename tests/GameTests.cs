using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class: the engine's state is static, so these tests run one at a time.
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
        Assert.Equal(2, v.speed);
        Assert.Equal(3, v.cam.current);
        Assert.Same(v.speedSprite[3], v.speedImg.sprite);
        Assert.True(v.ps.isPlaying);
        Frames(50);
        Assert.True(v.rb.velocity.z > 0);
        Assert.Equal(v.cam.targets[3].position, v.cam.transform.position);
        var points = new int[4];
        for (int i = 0; i < 4; i++)
        {
            Engine.Step(KeyCode.S);
            points[i] = v.cam.current;
        }
        Assert.Equal(new[] { 2, 0, 2, 2 }, points);
        Assert.Equal(-1, v.speed);
        Assert.Same(v.speedSprite[0], v.speedImg.sprite);
        Frames(100);
        Assert.True(v.rb.velocity.z < 0);
    }
}
