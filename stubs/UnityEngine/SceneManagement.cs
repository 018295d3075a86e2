// Stand-in for UnityEngine.SceneManagement and AsyncOperation: additive scene loads built by the
// player's scene builders at the end of a frame; a load whose activation is held waits at 0.9.
namespace UnityEngine
{
    public class AsyncOperation
    {
        public virtual bool isDone => true;

        public virtual float progress => 1f;

        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Additive,
    }

    public struct Scene
    {
        public string name { get; internal set; }

        public bool isLoaded => name != null && EngineHost.IsLoaded(name);
    }

    internal sealed class AsyncOperationLoad : AsyncOperation
    {
        internal string sceneName;
        internal bool done;
        internal float heldProgress;

        public override bool isDone => done;

        public override float progress => done ? 1f : heldProgress;
    }

    public static class SceneManager
    {
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var load = new AsyncOperationLoad { sceneName = sceneName };
            EngineHost.loads.Add(load);
            return load;
        }

        /// <summary>
        /// An unknown name still gives a Scene with that name here, where Unity gives an invalid
        /// Scene; isLoaded is false for it.
        /// </summary>
        public static Scene GetSceneByName(string name) => new Scene { name = name };

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            EngineHost.activeScene = scene.name;
            return true;
        }

        public static bool UnloadScene(string sceneName)
        {
            bool wasLoaded = GetSceneByName(sceneName).isLoaded;
            EngineHost.UnloadScene(sceneName);
            return wasLoaded;
        }
    }
}
