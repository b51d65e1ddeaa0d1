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
        /// <summary>The scene that the next frame loads, or null.</summary>
        internal static string pendingScene;

        /// <summary>
        /// As in Unity, the scene loads in the next frame: at its start every object not kept on
        /// load is destroyed and the scene becomes the active one.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pendingScene = sceneName;
        }

        /// <summary>Called by the frame step.</summary>
        internal static void LoadPendingScene()
        {
            if (pendingScene == null) { return; }
            foreach (GameObject go in Host.objects.Where(o => o.transform.parent == null && !o.keptOnLoad).ToArray())
            {
                Host.DestroyNow(go);
            }
            activeScene = pendingScene;
            pendingScene = null;
        }

        public static Scene GetActiveScene() => new Scene { name = activeScene };
    }
}
