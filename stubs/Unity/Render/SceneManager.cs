// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene): no scenes; a load names the active scene and tells the host.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }

        public string name { get; }
        public int buildIndex { get; }
    }

    public static class SceneManager
    {
        static Scene s_Active = new Scene("", 0);

        // Stand-in hook (not a Unity API): raised by each LoadScene call with the scene asked for; the host decides what a load does.
        public static event Action<Scene> LoadRequested;

        public static void LoadScene(string sceneName) { Load(new Scene(sceneName, -1)); }

        static void Load(Scene scene)
        {
            s_Active = scene;
            LoadRequested?.Invoke(scene);
        }
    }
}
