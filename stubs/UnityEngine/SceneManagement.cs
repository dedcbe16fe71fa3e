// A plain stand-in for the Unity engine (UnityEngine.SceneManagement): scene loading, carried out
// by the engine at the end of the frame. It is not Unity.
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
