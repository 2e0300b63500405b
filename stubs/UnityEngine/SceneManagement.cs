// Stand-in for the Unity engine's scene manager; AddScene is the stand-in's own call that registers
// a scene's builder, in build order.
using System;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; }
        public int buildIndex { get; }
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
    }

    public static class SceneManager
    {
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void OnSceneLoaded(Scene scene) => sceneLoaded?.Invoke(scene, LoadSceneMode.Single);

        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));

        public static Scene GetActiveScene() => Engine.activeScene;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;

        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}
