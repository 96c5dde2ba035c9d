// A plain stand-in for the Unity engine: the player loop that the host calls once a frame, time,
// input and scenes, with only the members the game's scripts call. Unity itself is not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        /// <summary>
        /// The objects of the loaded scene; the host takes a prefab out of it.
        /// </summary>
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();

        internal static List<T> Active<T>() => scene.Where(g => g.active).SelectMany(g => g.components.OfType<T>()).ToList();

        /// <summary>
        /// One frame of Time.fixedDeltaTime: Start where due, Update, and while time runs FixedUpdate and a
        /// physics step; then destroyed objects leave and a pending scene loads.
        /// </summary>
        public static void Frame()
        {
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.timeSinceLevelLoad += Time.deltaTime;
            foreach (var script in Active<MonoBehaviour>().Where(s => !s.started))
            {
                script.started = true;
                script.Send("Start");
            }
            Active<MonoBehaviour>().ForEach(s => s.Send("Update"));
            if (Time.timeScale > 0f)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Active<MonoBehaviour>().ForEach(s => s.Send("FixedUpdate"));
                Physics2D.Step();
            }
            foreach (var gone in destroying)
            {
                gone.destroyed = true;
                scene.Remove(gone);
            }
            destroying.Clear();
            SceneManager.LoadPending();
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;
        public static float timeSinceLevelLoad;
    }

    public enum KeyCode
    {
        Escape, Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
    }

    /// <summary>
    /// Reads the state that the host sets each frame: the axes, and the buttons and keys down in it.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<string> down = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.GetValueOrDefault(axisName);

        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);

        public static bool GetKeyDown(KeyCode key) => down.Contains(key.ToString());
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        /// <summary>
        /// The build list that the host fills: the builder at index i makes the scene with build index i.
        /// </summary>
        public static readonly List<Action> scenes = new List<Action>();
        static Scene active;
        static int pending = -1;

        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Loads at the end of the frame; an index outside the build list loads nothing.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count)
            {
                Console.Error.WriteLine("Error: no scene with build index " + sceneBuildIndex + " in the build list");
                return;
            }
            pending = sceneBuildIndex;
        }

        internal static void LoadPending()
        {
            if (pending < 0)
            {
                return;
            }
            PlayerLoop.scene.ForEach(g => g.destroyed = true);
            PlayerLoop.scene.Clear();
            active.buildIndex = pending;
            pending = -1;
            Time.timeSinceLevelLoad = 0f;
            scenes[active.buildIndex]();
        }
    }
}
