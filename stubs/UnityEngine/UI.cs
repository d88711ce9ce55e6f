// Stand-in for Unity's UI (UnityEngine.UI) and scene management (UnityEngine.SceneManagement):
// the values a canvas would show, recorded so the host can print them.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic { }

    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>CharacterGUI names this namespace and uses nothing from it.</summary>
    public static class SceneManager { }
}
