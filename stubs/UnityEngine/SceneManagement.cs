// Part of the stand-in for the Unity engine: scenes (namespace UnityEngine.SceneManagement). There
// is one scene at a time; loading one destroys the objects not kept on load.
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>The name of the scene the program starts in.</summary>
        internal const string MainScene = "Main";
        internal static string activeScene = MainScene;

        /// <summary>Destroys at once every object not kept on load, and records the name.</summary>
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Host.objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToArray())
            {
                Host.DestroyNow(go);
            }
            activeScene = sceneName;
        }

        public static Scene GetActiveScene() => new Scene { name = activeScene };
    }
}
