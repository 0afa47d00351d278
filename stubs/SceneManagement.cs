// Stand-in for UnityEngine.SceneManagement: scenes are built by the builders the host registers;
// written for this project's stand-in, not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void RegisterScene(string name, Action build) => Engine.scenes[name] = build;

        /// <summary>As in Unity, the scene changes at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
