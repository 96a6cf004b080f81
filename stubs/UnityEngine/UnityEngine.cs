// Stand-in for the Unity engine, not the game's code: only the members that the scripts and the
// example call, plus the engine's frame step. It draws, plays and renders nothing.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    /// <summary>
    /// Removes the object from the scene at once, and only GameObjects: Unity destroys after the
    /// current Update loop and also accepts components, which here are left in place.
    /// </summary>
    public static void Destroy(Object obj) => Engine.Scene.Remove(obj as GameObject);
}

public class GameObject : Object
{
    public string tag;
    public bool activeSelf = true;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject()
    {
        transform = AddComponent<Transform>();
        Engine.Scene.Add(this);
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }

    public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// Searches inactive objects as well and gives null for any tag, where Unity returns only
    /// active objects and throws for a tag that is not defined.
    /// </summary>
    public static GameObject FindGameObjectWithTag(string tag) => Engine.Scene.Find(g => g.tag == tag);

    public void SendMessage(string name, object value = null)
    {
        foreach (var c in components.ToList()) Engine.Call(c, name, value);
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void Invoke(string name, float delay) => Engine.Invokes.Add((this, name, Time.time + delay));
}

public class Transform : Component
{
    public Vector3 position;
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 zero => default;
    public static Vector3 forward => new(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + b * -1;
    public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    public static float Distance(Vector3 a, Vector3 b) => System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
    public static Vector3 MoveTowards(Vector3 from, Vector3 to, float step)
    {
        float d = Distance(from, to);
        return d <= step ? to : from + (to - from) * (step / d);
    }
}

public enum ForceMode { Acceleration }

public class Rigidbody : Component
{
    public Vector3 velocity;
    public float drag;
    public void AddForce(Vector3 force, ForceMode mode) => velocity += force * Time.deltaTime;
}

public class Collider : Component { }
public class MeshRenderer : Component { }
public class Material { }
public class Sprite { }
public class AudioClip { }

public class AudioSource : Component
{
    public AudioClip clip;
    public float pitch;
    public bool isPlaying;
    public float time;
    public void Play() => (isPlaying, time) = (true, 0);
}

public class ParticleSystem : Component
{
    public bool isPlaying;
    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public enum KeyCode { S, W }

public static class Input
{
    internal static KeyCode? down;
    public static bool GetKeyDown(KeyCode key) => down == key;
}

public static class Time
{
    public static float time, deltaTime;
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new();
    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
}

public static class Engine
{
    public static readonly List<GameObject> Scene = new();
    internal static readonly List<(MonoBehaviour b, string name, float at)> Invokes = new();
    static HashSet<(GameObject, GameObject)> touching = new();

    // Empties the scene and the clock, as loading a scene does.
    public static void Clear()
    {
        Scene.Clear();
        Invokes.Clear();
        touching.Clear();
        Time.time = 0;
        SceneManagement.SceneManager.loaded = null;
    }

    // One frame of dt seconds, with the key pressed in it, if any.
    public static void Step(KeyCode? key = null, float dt = 0.02f)
    {
        Input.down = key;
        Time.deltaTime = dt;
        Time.time += dt;
        foreach (var b in Live().SelectMany(g => g.components).OfType<MonoBehaviour>().Where(b => !b.started).ToList())
        {
            b.started = true;
            Call(b, "Start");
        }
        foreach (var i in Invokes.Where(i => i.at <= Time.time).ToList())
        {
            Invokes.Remove(i);
            Call(i.b, i.name);
        }
        Send("Update");
        // Runs FixedUpdate once per frame, after Update, and trigger messages come after
        // LateUpdate; Unity runs FixedUpdate on its own fixed timestep before Update, with trigger
        // callbacks in its physics step.
        Send("FixedUpdate");
        foreach (var rb in Live().Select(g => g.GetComponent<Rigidbody>()).Where(rb => rb != null))
        {
            rb.velocity *= 1 - rb.drag * dt;
            rb.transform.position += rb.velocity * dt;
        }
        Send("LateUpdate");
        // Objects with a Collider touch while less than 2 units apart.
        var bodies = Live().Where(g => g.GetComponent<Collider>() != null).ToList();
        var now = bodies.SelectMany((a, i) => bodies.Skip(i + 1).Where(b => Vector3.Distance(a.transform.position, b.transform.position) < 2).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching).ToList()) Touch(a, b, "OnTriggerEnter");
        foreach (var (a, b) in touching.Except(now).ToList()) Touch(a, b, "OnTriggerExit");
        touching = now;
    }

    static IEnumerable<GameObject> Live() => Scene.ToList().Where(g => g.activeSelf && Scene.Contains(g));

    static void Send(string name)
    {
        foreach (var g in Live()) g.SendMessage(name);
    }

    static void Touch(GameObject a, GameObject b, string name)
    {
        a.SendMessage(name, b.GetComponent<Collider>());
        b.SendMessage(name, a.GetComponent<Collider>());
    }

    internal static void Call(Component c, string name, object value = null)
    {
        var m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        m?.Invoke(c, value == null ? null : new[] { value });
    }
}
