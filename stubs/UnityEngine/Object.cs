// A plain stand-in for the Unity engine: objects and components, with only the members the game's
// scripts call. Unity itself is not rebuilt.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// A destroyed object, or a component of one, equals null, as in Unity.
        /// </summary>
        public static bool operator ==(Object a, Object b) => Gone(a) && Gone(b) || ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed || o is Component c && c.gameObject.destroyed;

        /// <summary>
        /// The object leaves the scene at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            PlayerLoop.destroying.Add((GameObject)obj);
        }

        /// <summary>
        /// Copies the original's GameObject with its components into the scene and returns the copy's
        /// counterpart of the original.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var from = (original as Component).gameObject;
            var copy = new GameObject(from.name) { tag = from.tag, layer = from.layer };
            foreach (var c in from.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.position = position;
            return copy.components[from.components.IndexOf(original as Component)] as T;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.scene.Add(this);
        }

        public bool active { get; private set; } = true;

        public Transform transform => GetComponent<Transform>() ?? AddComponent<Transform>();

        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject Find(string name) => PlayerLoop.scene.FirstOrDefault(g => g.active && g.name == name);

        public static GameObject[] FindGameObjectsWithTag(string tag) => PlayerLoop.scene.Where(g => g.active && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        /// <summary>
        /// Calls the message by name, private or public, if this script has it.
        /// </summary>
        internal void Send(string message, params object[] args)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Animator : Component
    {
        public readonly HashSet<string> triggers = new HashSet<string>();

        /// <summary>
        /// There is no renderer: the walk clips' parameters are not kept.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Component
    {
        public float volume = 1f;

        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public bool enabled = true;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Component
    {
        float max = 1f;
        float current;

        public float maxValue
        {
            get => max;
            set
            {
                max = value;
                this.value = current;
            }
        }

        /// <summary>
        /// Kept within 0..maxValue.
        /// </summary>
        public float value
        {
            get => current;
            set => current = System.Math.Clamp(value, 0f, max);
        }
    }
}
