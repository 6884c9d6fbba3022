// Stand-in for the Unity engine, which is not rebuilt here. It holds only the types and members that the
// game's scripts (src/) call, plus the few that the host and the tests use to build a level and to drive
// frames. Plain, but it does the work: a frame loop that calls the scripts' messages by name, a fixed-step
// physics with trigger entry, coroutines, level loading and PlayerPrefs kept in a text file. There is no
// rendering, no sound device and no scene file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // Copies a GameObject with its components into the level and runs their Awake.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.localRotation = rotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            Application.Send(copy, "Awake");
            return copy;
        }

        // The object leaves the level at the end of the frame.
        public static void Destroy(GameObject obj)
        {
            Application.destroyed.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Application.level.SelectMany(g => g.components.Prepend<Object>(g)).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        // A new GameObject stands in the current level, as in Unity.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Application.level.Add(this);
        }

        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject FindWithTag(string tag)
        {
            return Application.level.FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
        public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        // This object's components first, then its children's, in order.
        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return transform.Tree().SelectMany(t => t.gameObject.components.OfType<T>()).ToArray();
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);
        public Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        // The world position is the parent's position plus the local offset; children are not rotated or
        // scaled with their parent.
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        // Unlike Unity, setting the parent keeps the local offset, so a new child sits on its parent.
        public Transform parent
        {
            get { return parentTransform; }
            set { parentTransform = value; value.children.Add(this); }
        }

        public Transform Find(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        internal IEnumerable<Transform> Tree()
        {
            return children.SelectMany(c => c.Tree()).Prepend(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Application.Resume(routine);
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }

        public override string ToString()
        {
            return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
        }
    }

    // Keeps the Euler angles it was made from; nothing here rotates.
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity { get { return new Quaternion(); } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { eulerAngles = new Vector3(x, y, z) };
        }
    }

    public struct LayerMask
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public class WaitForFixedUpdate
    {
    }

    public class WaitForEndOfFrame
    {
    }

    public enum TouchPhase
    {
        Began
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out var value) && value;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    // Stands in for the sound device: it only counts how often it played.
    public class AudioSource : Behaviour
    {
        public int plays;

        public void Play()
        {
            plays++;
        }
    }

    // An orthographic camera over a fixed screen of 800 x 480 pixels, origin at the bottom left.
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            Vector3 at = transform.position;
            return new Vector3(at.x + (point.x / 400f - 1f) * orthographicSize * 800f / 480f,
                at.y + (point.y / 240f - 1f) * orthographicSize, at.z + point.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float drag;
        public float mass = 1f;
        Vector2 force;

        public Vector2 position
        {
            get { return transform.position; }
            set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        // The force acts during the next physics step.
        public void AddForce(Vector2 added)
        {
            force = new Vector2(force.x + added.x, force.y + added.y);
        }

        internal void Step(float step)
        {
            float x = velocity.x + force.x / mass * step;
            float y = velocity.y + (force.y / mass - 9.81f * gravityScale) * step;
            velocity = new Vector2(x / (1f + drag * step), y / (1f + drag * step));
            force = new Vector2(0f, 0f);
            position = new Vector2(position.x + velocity.x * step, position.y + velocity.y * step);
        }
    }

    // A box of the given size around its transform.
    public class Collider2D : Component
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal bool Overlaps(Vector2 point, Vector2 otherSize)
        {
            Vector2 at = transform.position;
            return Math.Abs(point.x - at.x) < (size.x + otherSize.x) / 2f && Math.Abs(point.y - at.y) < (size.y + otherSize.y) / 2f;
        }
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point)
        {
            return Object.FindObjectsOfType<Collider2D>().FirstOrDefault(c => c.Overlaps(point, new Vector2(0f, 0f)));
        }
    }

    public static class Input
    {
        static string[] down = new string[0];
        static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Touch[] touches { get; private set; } = new Touch[0];

        public static bool GetButtonDown(string buttonName)
        {
            return down.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out var value) ? value : 0f;
        }

        // Sets what the next frame shows: the buttons pressed in it, its touches and its axes.
        public static void SetFrame(string[] buttons = null, Touch[] frameTouches = null, Dictionary<string, float> frameAxes = null)
        {
            down = buttons ?? new string[0];
            touches = frameTouches ?? new Touch[0];
            axes = frameAxes ?? new Dictionary<string, float>();
        }
    }

    // Kept in a text file in the current folder, one "key=value" line a key, read on first use.
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        static Dictionary<string, string> stored;

        static Dictionary<string, string> Stored
        {
            get
            {
                return stored ??= File.Exists(file)
                    ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).Where(p => p.Length == 2).ToDictionary(p => p[0], p => p[1])
                    : new Dictionary<string, string>();
            }
        }

        public static bool HasKey(string key) { return Stored.ContainsKey(key); }
        public static int GetInt(string key) { return Stored.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : 0; }
        public static string GetString(string key) { return Stored.TryGetValue(key, out var value) ? value : ""; }
        public static void SetInt(string key, int value) { Stored[key] = value.ToString(); }
        public static void SetString(string key, string value) { Stored[key] = value; }
        public static void DeleteAll() { stored = new Dictionary<string, string>(); }

        public static void Save()
        {
            File.WriteAllLines(file, Stored.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Time
    {
        public static float timeSinceLevelLoad { get; internal set; }
    }

    // Level loading and the frame loop, one fixed step of 0.02 s a frame.
    public static class Application
    {
        const float step = 0.02f;
        internal static readonly List<GameObject> level = new List<GameObject>();
        internal static readonly List<GameObject> destroyed = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<IEnumerator> waiting = new List<IEnumerator>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static string pending;

        public static string loadedLevelName { get; private set; }

        public static void RegisterLevel(string name, Action build)
        {
            builders[name] = build;
        }

        // At the start of the next frame every object of the level goes and the level is built again.
        public static void LoadLevel(string name)
        {
            pending = name;
        }

        public static void RunFrame()
        {
            if (pending != null)
            {
                level.Clear();
                destroyed.Clear();
                waiting.Clear();
                touching.Clear();
                loadedLevelName = pending;
                pending = null;
                Time.timeSinceLevelLoad = 0f;
                builders[loadedLevelName]();
                SendAll("Awake");
            }
            SendAll("FixedUpdate");
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                body.Step(step);
            }
            SendTriggers();
            ResumeWaiting<WaitForFixedUpdate>();
            SendAll("Update");
            ResumeWaiting<WaitForEndOfFrame>();
            level.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            Time.timeSinceLevelLoad += step;
            Input.SetFrame();
        }

        // Each pair of colliders that starts to overlap, one of them with a Rigidbody2D, tells both sides.
        static void SendTriggers()
        {
            var colliders = Object.FindObjectsOfType<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.rigidbody2D != null || b.rigidbody2D != null) && a.Overlaps(b.transform.position, b.size)
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                }
            }
            touching = now;
        }

        static void SendAll(string message)
        {
            foreach (var target in level.ToList())
            {
                Send(target, message);
            }
        }

        // Calls the message on each script of the object, found by name as Unity does.
        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
            {
                script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, args);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                waiting.Add(routine);
            }
        }

        static void ResumeWaiting<T>()
        {
            var due = waiting.Where(r => r.Current is T).ToList();
            waiting.RemoveAll(due.Contains);
            due.ForEach(Resume);
        }
    }
}

namespace UnityEngine.UI
{
    // The UI namespace that the scripts name; nothing in it is used.
    public class Text : Behaviour
    {
    }
}
