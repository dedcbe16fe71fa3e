// A plain stand-in for the Unity engine (UnityEngine.SceneManagement, UnityEngine.UI, TMPro):
// scene loading and the texts of the interface. It is not Unity.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Request(sceneBuildIndex);
        }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Engine.Request(Engine.scenes.FindIndex(s => s.name == sceneName));
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component
    {
        public string text;
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_InputField : UnityEngine.Component
    {
        public string text = string.Empty;
    }
}
