// Stand-in for the Unity engine: the scenes of the build settings, which the host registers in
// build order with the code that builds each one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        private static readonly List<(string name, Action build)> buildSettings = new List<(string, Action)>();
        private static Scene activeScene;

        /// <summary>Not a Unity method: adds a scene at the next build index.</summary>
        public static void AddToBuildSettings(string name, Action build) => buildSettings.Add((name, build));

        public static Scene GetActiveScene() => activeScene;

        /// <summary>Every object not kept by DontDestroyOnLoad goes, then the scene is built.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            foreach (GameObject go in GameObject.live.Where(g => g.transform.parent == null && !g.keptOnLoad).ToList())
            {
                Object.Destroy(go);
            }
            activeScene = new Scene { name = buildSettings[sceneBuildIndex].name, buildIndex = sceneBuildIndex };
            buildSettings[sceneBuildIndex].build();
        }
    }
}
