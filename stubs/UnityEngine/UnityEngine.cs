// A plain stand-in for the game engine's core module, not the engine itself: only the members that
// the scripts in src/ call, plus what example/ needs to make objects and run them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// A named object of the scene holding components; every object made is in the scene until it is
    /// destroyed.
    /// </summary>
    public class GameObject
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string name;
        public bool activeSelf { get; private set; } = true;
        /// <summary>
        /// Every object here is a UI object, so its transform is a RectTransform.
        /// </summary>
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform { gameObject = this };
            scene.Add(this);
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Looks on this object first, then on its children, depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponent<T>() ?? scene.Where(child => child.transform.parent == transform)
                .Select(child => child.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);
        }

        /// <summary>
        /// An active object of exactly that name, else null.
        /// </summary>
        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(gameObject => gameObject.activeSelf && gameObject.name == name);
        }

        /// <summary>
        /// Takes the object and its children out of the scene.
        /// </summary>
        public static void Destroy(GameObject gameObject)
        {
            foreach (var child in scene.Where(child => child.transform.parent == gameObject.transform).ToList())
            {
                Destroy(child);
            }
            scene.Remove(gameObject);
        }
    }

    /// <summary>
    /// The stand-in's player loop, run by the program that hosts the scene.
    /// </summary>
    public static class PlayerLoop
    {
        /// <summary>
        /// The player loop's frame: Awake once for each component of an active object, then Start
        /// once, then Update, each called by name on the behaviours that have it; an exception thrown
        /// in one is printed and the frame goes on.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = GameObject.scene.Where(gameObject => gameObject.activeSelf)
                .SelectMany(gameObject => gameObject.components).OfType<MonoBehaviour>().ToList();
            foreach (var behaviour in behaviours.Where(behaviour => !behaviour.awoken))
            {
                behaviour.awoken = true;
                behaviour.Call("Awake");
            }
            foreach (var behaviour in behaviours.Where(behaviour => behaviour.enabled && !behaviour.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (var behaviour in behaviours.Where(behaviour => behaviour.enabled))
            {
                behaviour.Call("Update");
            }
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        internal void Call(string message)
        {
            var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(this, null);
            }
            catch (TargetInvocationException exception)
            {
                Console.WriteLine(exception.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class RectTransform : Transform
    {
    }

    public class Texture
    {
        public string name;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Color32
    {
        public byte r;
        public byte g;
        public byte b;
        public byte a;

        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public override string ToString()
        {
            return r + "," + g + "," + b;
        }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f)
        {
            return (int)Math.Floor(f);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Seconds since the last frame, set by the player loop.
        /// </summary>
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static bool runInBackground;

        /// <summary>
        /// Prints the address that the engine would open in the system's browser.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>
    /// Strings kept in a file in the working directory, so a value saved in one run is read in the
    /// next.
    /// </summary>
    public static class PlayerPrefs
    {
        const string PrefsFile = "PlayerPrefs.json";

        static Dictionary<string, string> Load()
        {
            return File.Exists(PrefsFile)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(PrefsFile))
                : new Dictionary<string, string>();
        }

        public static void SetString(string key, string value)
        {
            var prefs = Load();
            prefs[key] = value;
            File.WriteAllText(PrefsFile, JsonSerializer.Serialize(prefs));
        }

        public static string GetString(string key)
        {
            return Load().TryGetValue(key, out var value) ? value : "";
        }
    }
}
