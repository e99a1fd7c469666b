// Stand-in for Unity's scene manager (UnityEngine.SceneManagement). Scenes are not written, so
// LoadScene empties the scene and makes that name the loaded one; nothing rebuilds it.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static string loaded;

        public static Scene GetSceneAt(int index) => new Scene { name = loaded };

        public static void LoadScene(string sceneName)
        {
            Host.Clear();
            loaded = sceneName;
        }
    }
}
