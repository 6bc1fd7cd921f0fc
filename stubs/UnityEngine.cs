// Stand-in for the Unity engine (UnityEngine, UnityEngine.Events, UnityEngine.SceneManagement), which
// no registry serves. It holds only the members that src/ and host/ call: game objects with their
// components and lifecycle, coroutines and Invoke on scaled time, one frame per call, Animator clips
// with events, PlayerPrefs kept in a file, and the scenes and Resources that host/ registers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// The player loop: host/ runs one frame per call and builds scenes and prefabs through it.
    /// </summary>
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static int deferred;
        internal static bool buildingAsset;
        internal static string sceneToLoad;
        internal static bool quit;
        internal static int frame;
        internal static double time;
        internal static double frameLength;

        internal const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Forgets every object, asset and scene, and reads PlayerPrefs from its file again, as a
        /// fresh start of the player does.
        /// </summary>
        internal static void Reset()
        {
            foreach (GameObject go in objects.ToList())
                Kill(go);
            routines.Clear();
            toDestroy.Clear();
            keys.Clear();
            pressed.Clear();
            scenes.Clear();
            Resources.assets.Clear();
            deferred = 0;
            buildingAsset = false;
            sceneToLoad = null;
            quit = false;
            frame = 0;
            time = 0;
            frameLength = 0;
            Time.timeScale = 1f;
            Screen.orientation = ScreenOrientation.Portrait;
            PlayerPrefs.Load();
        }

        /// <summary>
        /// One frame: input, Start, Update, coroutines and Invoke, animator clips, then the
        /// end-of-frame destroys and scene loads.
        /// </summary>
        internal static void Frame(float length)
        {
            frame++;
            frameLength = length;
            time += length * Time.timeScale;
            keys.Clear();
            keys.UnionWith(pressed);
            pressed.Clear();

            List<Behaviour> live = LiveBehaviours();
            foreach (Behaviour b in live)
            {
                if (b.isOn && !b.started && b is MonoBehaviour)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.isOn && b.started)
                    Call(b, "Update");
            }
            foreach (Routine r in routines.ToList())
            {
                if (!r.dead && r.frame < frame && time + 1e-6 >= r.resumeAt)
                    r.Step();
            }
            routines.RemoveAll(r => r.dead);
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.isOn && b is Animator animator)
                    animator.Advance(Time.deltaTime);
            }

            foreach (GameObject go in toDestroy.ToList())
                Kill(go);
            toDestroy.Clear();
            if (sceneToLoad != null)
            {
                string name = sceneToLoad;
                sceneToLoad = null;
                LoadScene(name);
            }
        }

        static List<Behaviour> LiveBehaviours()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Behaviour>()).ToList();
        }

        internal static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && !go.keep).ToList())
                Kill(go);
            int from = objects.Count;
            deferred++;
            scenes[name]();
            deferred--;
            foreach (GameObject go in objects.Skip(from).Where(go => go.transform.parent == null).ToList())
                Refresh(go);
            Debug.Log("scene: " + name);
        }

        /// <summary>
        /// Brings the lifecycle of an object and its children up to date: Awake the first time it
        /// is active in the hierarchy, OnEnable and OnDisable as that changes.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (deferred > 0 || go.asset || go.destroyed)
                return;
            bool active = go.activeInHierarchy;
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
            {
                if (go.destroyed || b.destroyed)
                    return;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool on = active && b.enabled;
                if (on && !b.isOn)
                {
                    b.isOn = true;
                    Call(b, "OnEnable");
                }
                else if (!on && b.isOn)
                {
                    b.isOn = false;
                    Call(b, "OnDisable");
                }
                if (!active && b is MonoBehaviour script)
                    script.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        internal static void Kill(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (Transform child in go.transform.children.ToList())
                Kill(child.gameObject);
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                if (b.isOn)
                {
                    b.isOn = false;
                    Call(b, "OnDisable");
                }
            }
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            routines.ForEach(r => r.dead |= r.owner.gameObject == go);
            go.transform.parent?.children.Remove(go.transform);
            objects.Remove(go);
        }

        /// <summary>
        /// Calls a script's message by name, private ones too; an exception is logged and the game
        /// goes on, as in Unity.
        /// </summary>
        internal static void Call(object target, string method, params object[] args)
        {
            (Type, string, int) key = (target.GetType(), method, args.Length);
            if (!methods.TryGetValue(key, out MethodInfo info))
                methods[key] = info = key.Item1.GetMethods(Members).FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
            if (info != null)
                Guard(() => info.Invoke(target, args));
        }

        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Debug.LogError("exception: " + inner.GetType().Name + ": " + inner.Message + " " + inner.StackTrace?.Split('\n')[0].Trim());
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            deferred++;
            GameObject copy = CloneTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                    CopyFields(pair.Key, pair.Value, map);
            }
            copy.name = original.name + "(Clone)";
            copy.transform.SetParent(parent);
            deferred--;
            Refresh(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                made.go = copy;
                copy.components.Add(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        /// <summary>
        /// Copies what Unity serializes: public fields and [SerializeField] ones, with references
        /// into the copied hierarchy pointed at their copies.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                {
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array array:
                    Array made = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                        made.SetValue(CopyValue(array.GetValue(i), map), i);
                    return made;
                default:
                    Type t = value.GetType();
                    if (!t.IsClass || t == typeof(string) || !t.IsDefined(typeof(SerializableAttribute)))
                        return value;
                    object fresh = Activator.CreateInstance(t, true);
                    CopyFields(value, fresh, map);
                    return fresh;
            }
        }
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Action action;
        internal double resumeAt;
        internal int frame;
        internal bool dead;

        internal void Wait(object current)
        {
            frame = Engine.frame;
            resumeAt = Engine.time + (current is WaitForSeconds wait ? wait.seconds : 0);
        }

        internal void Step()
        {
            if (action != null)
            {
                dead = true;
                Engine.Guard(action);
                return;
            }
            bool more = false;
            Engine.Guard(() => more = routine.MoveNext());
            if (more)
                Wait(routine.Current);
            else
                dead = true;
        }
    }

    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        internal virtual bool alive => !destroyed;

        public static implicit operator bool(Object o) => o is not null && o.alive;

        public override string ToString() => name;

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Engine.Clone(original as GameObject, parent) as T;
        }

        /// <summary>
        /// Destroys the object at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
                Engine.toDestroy.Add(go);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj is GameObject go)
                Engine.Kill(go);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            Transform t = (target as GameObject)?.transform ?? (target as Component)?.transform;
            while (t.parent != null)
                t = t.parent;
            t.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).FirstOrDefault();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool asset;
        internal bool keep;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Transform t = new Transform();
            t.go = this;
            components.Add(t);
            asset = Engine.buildingAsset;
            if (!asset)
                Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            active = value;
            Engine.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            T c = (T)Activator.CreateInstance(typeof(T), true);
            c.go = this;
            components.Add(c);
            Engine.Refresh(this);
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(go => go.activeInHierarchy && go.name == name);
        }

        /// <summary>
        /// Calls the method on every script of this object that has it, private ones too.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo info = b.GetType().GetMethods(Engine.Members).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                if (info == null)
                    continue;
                received = true;
                Engine.Guard(() => info.Invoke(b, info.GetParameters().Length == 0 ? null : new[] { value }));
            }
            if (!received)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;

        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        internal override bool alive => !destroyed && go != null;

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        /// <summary>
        /// The first T on this object or an active child, depth first.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            if (!go.activeInHierarchy)
                return default;
            T found = go.GetComponent<T>();
            if (found != null)
                return found;
            foreach (Transform child in transform.children)
            {
                found = child.GetComponentInChildren<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 localEulerAngles;

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            Engine.Refresh(gameObject);
        }

        /// <summary>
        /// A child by name, or by a path such as "Panel/Button"; inactive children are found too.
        /// </summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            localEulerAngles = localEulerAngles + eulers;
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;
        internal bool isOn;
        internal bool started;
        [SerializeField] bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                isEnabled = value;
                Engine.Refresh(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message)
        {
            Debug.Log(message);
        }

        /// <summary>
        /// Runs the routine at once up to its first yield; it goes on in the frames after.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { owner = this, routine = routine };
            Engine.routines.Add(r);
            r.Step();
        }

        public void StopAllCoroutines()
        {
            Engine.routines.ForEach(r => r.dead |= r.owner == this && r.routine != null);
        }

        public void Invoke(string methodName, float time)
        {
            Routine r = new Routine { owner = this, action = () => Engine.Call(this, methodName) };
            r.Wait(new WaitForSeconds(time));
            Engine.routines.Add(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        public static float deltaTime => (float)(Engine.frameLength * timeScale);
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Saved in PlayerPrefs.txt in the working directory, so a later start reads what an earlier
    /// one saved.
    /// </summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.txt";
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        internal static void Load()
        {
            values.Clear();
            if (!System.IO.File.Exists(File))
                return;
            foreach (string line in System.IO.File.ReadAllLines(File))
            {
                int tab = line.LastIndexOf('\t');
                values[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
            }
        }

        static void Save()
        {
            System.IO.File.WriteAllLines(File, values.Select(pair => pair.Key + "\t" + pair.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    /// <summary>
    /// Returns what host/ registered under a path: the story prefabs and the Spine data asset.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Builds an asset; the objects it makes are prefabs, never part of a running scene.
        /// </summary>
        internal static void Register(string path, Func<Object> build)
        {
            Engine.buildingAsset = true;
            assets[path] = build();
            Engine.buildingAsset = false;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.TryGetValue(path, out Object asset) && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public enum RuntimePlatform
    {
        Android,
        LinuxPlayer,
    }

    public static class Application
    {
#if UNITY_ANDROID
        public static RuntimePlatform platform => RuntimePlatform.Android;
#else
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
#endif

        /// <summary>
        /// Prints the address and opens nothing.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("open url: " + url);
        }

        public static void Quit()
        {
            Debug.Log("quit");
            Engine.quit = true;
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeLeft,
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
    }

    public enum KeyCode
    {
        Escape,
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keys.Contains(key);
    }

    public enum Space
    {
        World,
        Self,
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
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

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    }

    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public void Play() { }

        /// <summary>
        /// Prints the clip, unless the source is muted.
        /// </summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!mute)
                Debug.Log("sound: " + clip.name);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object parameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    /// <summary>
    /// Plays one clip at a time; as the clip's time passes an event, the event's method is sent to
    /// this object. The default clip starts whenever the object becomes active.
    /// </summary>
    public class Animator : Behaviour
    {
        public AnimationClip[] clips = new AnimationClip[0];
        public string defaultClip;
        public float speed = 1f;
        internal string clip;
        AnimationClip current;
        double time;

        void OnEnable()
        {
            if (defaultClip != null)
                Play(defaultClip);
        }

        public void Play(string stateName)
        {
            clip = stateName;
            current = clips.FirstOrDefault(c => c.name == stateName);
            time = 0;
        }

        internal void Advance(float deltaTime)
        {
            if (current == null)
                return;
            AnimationClip playing = current;
            double from = time;
            time = Math.Min(time + deltaTime * speed, playing.length);
            foreach (AnimationEvent e in playing.events)
            {
                if (e.time > from && e.time <= time && current == playing && !destroyed)
                    gameObject.SendMessage(e.functionName, e.parameter);
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// The calls that the Inspector wires are kept and copied with the object; those added by
    /// code with AddListener are not.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [SerializeField] PersistentCall[] persistentCalls = new PersistentCall[0];
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        /// <summary>
        /// What the Inspector wires: a method of a scene object, with an optional argument.
        /// </summary>
        internal void AddPersistentListener(UnityAction call)
        {
            AddPersistentCall(call);
        }

        internal void AddPersistentListener<T>(UnityAction<T> call, T argument)
        {
            AddPersistentCall(call, argument);
        }

        void AddPersistentCall(Delegate call, params object[] arguments)
        {
            persistentCalls = persistentCalls.Append(new PersistentCall { target = (Object)call.Target, methodName = call.Method.Name, arguments = arguments }).ToArray();
        }

        public void Invoke()
        {
            foreach (PersistentCall call in persistentCalls)
                Engine.Call(call.target, call.methodName, call.arguments);
            foreach (UnityAction call in calls.ToList())
                Engine.Guard(() => call());
        }
    }

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object[] arguments;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene that host/ registered under this name at the end of the frame.
        /// </summary>
        public static void LoadSceneAsync(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
