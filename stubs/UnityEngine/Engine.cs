// Stand-in for the Unity engine, not the engine: time, input, randomness, logging, scene loading
// and the frame loop that runs the game's scripts, driven by a host program through Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode { Space, C, R, E, Q, Escape }

    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime => Engine.FrameTime * timeScale;
    }

    public static class Input
    {
        internal static float horizontal;
        internal static KeyCode[] taps = { };

        public static float GetAxis(string axisName)
        {
            return axisName == "Horizontal" ? horizontal : 0;
        }

        // A tap presses and releases the key within the one frame.
        public static bool GetKeyDown(KeyCode key)
        {
            return taps.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return taps.Contains(key);
        }
    }

    public static class Random
    {
        public static int Range(int minInclusive, int maxExclusive)
        {
            return System.Random.Shared.Next(minInclusive, maxExclusive);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Out.WriteLine("[log] " + message);
        }
    }

    public static class Application
    {
        /// <summary>Raised by Quit: the host stops.</summary>
        public static event Action quitting;

        public static string loadedLevelName => SceneManager.scenes[SceneManager.loaded].name;

        public static int loadedLevel => SceneManager.loaded;

        public static void LoadLevel(string name)
        {
            SceneManager.LoadScene(name);
        }

        public static void LoadLevel(int index)
        {
            SceneManager.LoadScene(index);
        }

        public static void Quit()
        {
            quitting?.Invoke();
        }
    }

    /// <summary>The engine's part that a host program drives: the build's scenes, then one call a frame.</summary>
    public static class Engine
    {
        public const float FrameTime = 0.02f;
        public static TextWriter Out = Console.Out;
        static HashSet<(GameObject, GameObject)> touching = new HashSet<(GameObject, GameObject)>();

        /// <summary>
        /// Starts the game as a fresh player does: the scenes, each built by its code, in build
        /// order, and scene 0 loaded.
        /// </summary>
        public static void Boot(params (string name, Action build)[] scenes)
        {
            Time.timeScale = 1;
            AudioListener.pause = false;
            SceneManager.scenes = scenes;
            SceneManager.LoadScene(0);
        }

        /// <summary>
        /// One frame, with the Horizontal axis held and the keys tapped in it: Start where it has
        /// not run, a fixed step with its triggers unless time is stopped, then Update.
        /// </summary>
        public static void Step(float horizontal = 0, params KeyCode[] taps)
        {
            Input.horizontal = horizontal;
            Input.taps = taps;
            var behaviours = SceneManager.objects.Where(g => g.activeSelf)
                .SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            if (Time.timeScale > 0)
            {
                behaviours.ForEach(b => Send(b, "FixedUpdate"));
                Triggers();
            }
            behaviours.ForEach(b => Send(b, "Update"));
        }

        // Each object with a Collider is a 1x1x1 box at its position; OnTriggerEnter is sent when
        // two boxes start to overlap.
        static void Triggers()
        {
            var boxes = SceneManager.objects.Where(g => g.activeSelf && g.GetComponent<Collider>() != null).ToList();
            var now = new HashSet<(GameObject, GameObject)>();
            foreach (var box in boxes)
            {
                foreach (var other in boxes.Where(o => o != box && Overlap(box, o)))
                {
                    if (now.Add((box, other)) && !touching.Contains((box, other)) && SceneManager.objects.Contains(other))
                    {
                        box.components.OfType<MonoBehaviour>().ToList()
                            .ForEach(b => Send(b, "OnTriggerEnter", other.GetComponent<Collider>()));
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(GameObject a, GameObject b)
        {
            Vector3 p = a.transform.position, q = b.transform.position;
            return Math.Abs(p.x - q.x) < 1 && Math.Abs(p.y - q.y) < 1 && Math.Abs(p.z - q.z) < 1;
        }

        // Messages are private methods found by name, as Unity finds them.
        static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            behaviour.GetType()
                .GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, args);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>The build's scenes are registered by the host with the code that creates their objects.</summary>
    public static class SceneManager
    {
        internal static (string name, Action build)[] scenes = { };
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static int loaded;

        public static void LoadScene(string sceneName)
        {
            LoadScene(Array.FindIndex(scenes, s => s.name == sceneName));
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            objects.Clear();
            loaded = sceneBuildIndex;
            scenes[sceneBuildIndex].build();
        }
    }
}
