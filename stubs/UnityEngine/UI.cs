// Stand-in for Unity's UI and scene loading, not the game's code (see UnityEngine.cs).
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
        public static string loaded;
        public static void LoadScene(string name) => loaded = name;
    }
}
