// Stand-in for the Unity engine's UI and scene loading, not the game's code: only the members that
// the game's scripts and the example use.
namespace UnityEngine.UI
{
    public class Slider : Component
    {
        public float value;
    }

    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The name of the scene last loaded, for the host to read.
        public static string loaded;
        public static void LoadScene(string name) => loaded = name;
    }
}
