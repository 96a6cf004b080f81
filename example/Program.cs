// The start: plays the engine's part (see README).
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

var (car, tox) = Level.Build();
string line;
// Runs until standard input ends or a LoadScene call sets SceneManager.loaded, whichever comes
// first.
while (SceneManager.loaded == null && (line = Console.ReadLine()) != null)
{
    // A W or S line is one 0.02-second frame with that key down; other lines are a count of
    // keyless frames, so 50 is one second, and non-numbers throw.
    if (line == "W" || line == "S")
    {
        Engine.Step(Enum.Parse<KeyCode>(line));
    }
    else
    {
        // Rechecking loaded each frame ends a long run on the frame a scene loads.
        for (int n = int.Parse(line); n > 0 && SceneManager.loaded == null; n--) Engine.Step();
    }
    var npc = tox.transform.position;
    Console.WriteLine($"t={Time.time:0.00} z={car.transform.position.z:0.0} speed={car.speed} energy={car.energy} health={car.health}"
        + $" rescued={car.gm.Gente} camera={car.cam.current} npc=({npc.x:0.0}, {npc.z:0.0}) sanado={tox.Sanado}");
}
// GetInt gives 0 if Rescatados was never set.
Console.WriteLine($"scene={SceneManager.loaded} Rescatados={PlayerPrefs.GetInt("Rescatados")}");

public static class Level
{
    // Builds the level as its scene does, in an empty scene; art is blank placeholders.
    public static (Vehicle, Toxico) Build()
    {
        // Clearing first lets tests call Build repeatedly in one process with an empty scene and
        // the clock at zero.
        Engine.Clear();
        var v = Place<Vehicle>(0, -470);
        v.gameObject.tag = "Player";
        v.gm = new GameObject().AddComponent<GameManager>();
        v.rb = v.gameObject.AddComponent<Rigidbody>();
        v.rb.drag = 2;
        v.gameObject.AddComponent<AudioSource>();
        v.Aceleracion = new[] { new AudioClip(), new AudioClip() };
        v.ps = v.gameObject.AddComponent<ParticleSystem>();
        v.healthSl = new GameObject().AddComponent<Slider>();
        v.energySl = new GameObject().AddComponent<Slider>();
        v.speedImg = new GameObject().AddComponent<Image>();
        v.speedSprite = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        v.energyCost1 = 1.5f;
        v.energyCost2 = 1;
        v.EnemyDist = new[] { new GameObject(), new GameObject(), new GameObject(), new GameObject(), new GameObject() };
        v.cam = new GameObject().AddComponent<CameraFollow>();
        v.cam.targets = new[] { new GameObject().transform, new GameObject().transform, new GameObject().transform, new GameObject().transform };
        // The car starts at z -470 and the three Sano lie ahead of it; Sanador and Toxico stand 4
        // units apart at z -300.
        foreach (var z in new[] { -420, -200, 100 }) Place<Sano>(0, z);
        Place<Sanador>(4, -300);
        var tox = Place<Toxico>(8, -300);
        tox.npc = tox.gameObject.AddComponent<NPC_Move>();
        return (v, tox);
    }

    /// <summary>
    /// Each placed object gets a Collider, so the engine's touch check, which only looks at objects
    /// that have one, includes it.
    /// </summary>
    public static T Place<T>(float x, float z) where T : Component, new()
    {
        var go = new GameObject();
        go.transform.position = new Vector3(x, 0, z);
        go.AddComponent<Collider>();
        return go.AddComponent<T>();
    }
}
