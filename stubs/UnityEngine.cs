// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): only the
// members the scripts and the example call, and a plain player loop (Engine) that the host drives.
// It draws nothing; the host prints what the screen would show.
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
        public virtual string name { get; set; }
        internal virtual bool alive { get { return true; } }
        /// <summary>
        /// Unlike Unity, which also overloads == so that a destroyed object equals null, this stub
        /// checks alive only when converting to bool. == still compares references.
        /// </summary>
        public static implicit operator bool(Object o) { return o != null && o.alive; }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public readonly Transform transform;
        internal bool destroyed;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        internal override bool alive { get { return !destroyed; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        /// <summary>
        /// This only sets the flag. Unlike Unity, no OnEnable or OnDisable is called.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Engine.Behaviours.Add(b);
            return c;
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

        /// <summary>Calls the named method on every component that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            // Unlike Unity, whose default options report an error when no component has the
            // method, this stub then calls nothing and reports nothing.
            foreach (Component c in components.ToArray()) Engine.Call(c, methodName, value);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } }
        internal override bool alive { get { return gameObject.alive; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Transform parent { get; set; }
        /// <summary>
        /// This only records the parent. Unlike Unity, moving a parent here does not move its
        /// children.
        /// </summary>
        public void SetParent(Transform p) { parent = p; }

        /// <summary>Turns the position by angle degrees about the axis through point (Rodrigues' formula).</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            Vector3 k = axis * (1 / len), v = position - point;
            double a = angle * Math.PI / 180, cos = Math.Cos(a), sin = Math.Sin(a);
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * (float)cos + cross * (float)sin + k * (float)(dot * (1 - cos));
        }
    }

    public class Camera : Component { public float fieldOfView = 60; }
    public class Collider : Component { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public static void print(object message) { Console.WriteLine(message); }
        public void Invoke(string methodName, float time) { Engine.Invokes.Add(new Engine.Pending { owner = this, method = methodName, time = Time.time + time }); }
        public void CancelInvoke(string methodName) { Engine.Invokes.RemoveAll(i => i.owner == this && i.method == methodName); }

        /// <summary>Runs the routine to its first yield now; Engine.Frame resumes it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Pending r = new Engine.Pending { owner = this, routine = routine };
            Engine.Routines.Add(r);
            Engine.Step(r);
        }
        public void StopAllCoroutines() { Engine.Routines.RemoveAll(r => r.owner == this); }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool allowSceneActivation = true;
        internal int scene;
    }

    /// <summary>The player loop: the host names the scenes, loads one and runs the frames.</summary>
    public static class Engine
    {
        public class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public IEnumerator routine;
            public float time;
            public int frame;
        }

        /// <summary>Scene index to the method that builds that scene's objects.</summary>
        public static Action[] Scenes;
        public static int SceneIndex;
        public static bool QuitAsked;
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Pending> Invokes = new List<Pending>();
        internal static readonly List<Pending> Routines = new List<Pending>();
        internal static int sceneAsked = -1;
        internal static AsyncOperation asyncLoad;
        static int frameCount;

        /// <summary>Drops the old scene's objects, invokes and coroutines, builds the new one and wakes it.</summary>
        public static void Load(int index)
        {
            foreach (GameObject o in Objects) o.destroyed = true;
            Objects.Clear();
            Behaviours.Clear();
            Invokes.Clear();
            Routines.Clear();
            sceneAsked = -1;
            asyncLoad = null;
            SceneIndex = index;
            Scenes[index]();
            // Unlike Unity, which wakes only components on active objects, this calls Awake on
            // every behaviour, including those on objects built inactive.
            foreach (MonoBehaviour b in Behaviours.ToArray()) Call(b, "Awake", null);
        }

        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            MonoBehaviour[] live = Behaviours.Where(b => b.gameObject.activeInHierarchy).ToArray();
            foreach (MonoBehaviour b in live)
            {
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start", null);
                }
            }
            foreach (MonoBehaviour b in live) if (b.gameObject.activeInHierarchy) Call(b, "Update", null);
            Pending due;
            while ((due = Invokes.FirstOrDefault(i => i.time <= Time.time)) != null)
            {
                Invokes.Remove(due);
                Call(due.owner, due.method, null);
            }
            foreach (Pending r in Routines.ToArray())
            {
                if (frameCount > r.frame && Time.time >= r.time) Step(r);
            }
            Input.key = KeyCode.None;
            Input.touches = new Touch[0];
            // A load held by allowSceneActivation = false keeps every later load waiting behind it.
            if (asyncLoad != null) { if (asyncLoad.allowSceneActivation) Load(asyncLoad.scene); }
            else if (sceneAsked >= 0) Load(sceneAsked);
        }

        internal static void Step(Pending r)
        {
            if (!r.routine.MoveNext())
            {
                Routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            WaitForSeconds wait = r.routine.Current as WaitForSeconds;
            r.time = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void Call(object target, string method, object value)
        {
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null) m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Color { }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        static string file;

        /// <summary>Host: keeps the values in this key=value file as well, and reads what it holds.</summary>
        public static void Open(string path)
        {
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }

        static void Save()
        {
            // Unlike Unity, which writes prefs on Save or at quit, here every SetInt and DeleteAll
            // rewrites the whole file, and only ints are kept.
            if (file != null) File.WriteAllLines(file, values.Select(v => v.Key + "=" + v.Value));
        }
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime, time;
    }

    public static class Screen { public static int sleepTimeout; }
    public static class SleepTimeout { public const int NeverSleep = -1; }

    public enum KeyCode { None, Escape }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>The host sets this frame's key and touches; Engine.Frame clears them.</summary>
    public static class Input
    {
        public static KeyCode key;
        public static Touch[] touches = new Touch[0];
        public static bool GetKeyDown(KeyCode k) { return k == key; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class AudioListener { public static float volume = 1; }

    public static class Application
    {
        /// <summary>
        /// In Unity this ends the player. Here it only sets Engine.QuitAsked, which stops the
        /// example's input loop.
        /// </summary>
        public static void Quit() { Engine.QuitAsked = true; }
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }
    public class Image : Component { public float fillAmount; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int index) { Engine.sceneAsked = index; }

        public static AsyncOperation LoadSceneAsync(int index)
        {
            Engine.asyncLoad = new AsyncOperation { scene = index };
            return Engine.asyncLoad;
        }
    }
}
