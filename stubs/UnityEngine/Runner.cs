// Stand-in for Unity 4's player loop: Time, Input, Application, coroutines, Invoke, Destroy,
// Instantiate's copying and scene loading. Runner is not Unity API: the start and the tests use
// it to register scenes, step frames, feed the mouse and keys, and read errors.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs a single-threaded frame loop over shared static lists. Step advances time, starts new
    /// behaviours, steps physics and mouse messages, and runs Update, due invokes, ready
    /// coroutines, animators and LateUpdate. It then carries out queued destroys and any requested
    /// scene load. LoadScene and Cloner both finish by waking the new components, and Reset empties
    /// all of this state.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int resumeFrame;
        internal Coroutine waitFor;
        internal bool done;
    }

    public static class Runner
    {
        internal sealed class Invocation
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal double due;
            internal readonly float rate;
            internal bool cancelled;
            internal Invocation(MonoBehaviour owner, string method, float time, float rate)
            {
                this.owner = owner; this.method = method; due = Runner.time + time; this.rate = rate;
            }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int pendingLevel = -1;
        static Collider2D pressed;
        static bool mouseWasHeld;
        internal static bool building, mouseDown, mouseUp;
        internal static double time;
        internal static float deltaTime, unscaledDeltaTime, timeScale = 1;
        internal static int frame, loadedLevel;

        /// <summary>Exceptions thrown by scripts; the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static bool quit;
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>Drops every object, scene and timer; PlayerPrefs are read again from their file.</summary>
        public static void Reset()
        {
            objects.Clear(); components.Clear(); invokes.Clear(); coroutines.Clear();
            timedDestroys.Clear(); destroyQueue.Clear(); scenes.Clear(); errors.Clear(); keys.Clear();
            Physics2D.Reset();
            PlayerPrefs.Reload();
            AudioListener.volume = 1;
            Random.Reset();
            pendingLevel = -1; pressed = null; mouseWasHeld = mouseHeld = quit = false;
            time = 0; timeScale = 1; frame = loadedLevel = 0;
            platform = RuntimePlatform.LinuxPlayer;
        }

        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }
        internal static string SceneName(int index) { return scenes[index].Key; }

        internal static void RequestLoad(string name)
        {
            int i = scenes.FindIndex(s => s.Key == name);
            if (i < 0) Log(new ArgumentException("Scene '" + name + "' is not in the build"));
            else pendingLevel = i;
        }
        internal static void RequestLoad(int index) { pendingLevel = index; }

        /// <summary>Unloads every object, builds the scene, then wakes it in creation order.</summary>
        public static void LoadScene(int index)
        {
            pendingLevel = -1;
            DestroyNow(objects.Where(g => g.transform.parent == null).ToList<Object>());
            invokes.Clear(); coroutines.Clear(); timedDestroys.Clear(); destroyQueue.Clear();
            Physics2D.contacts.Clear(); pressed = null;
            loadedLevel = index;
            building = true;
            try { scenes[index].Value(); }
            finally { building = false; }
            foreach (Component c in components.ToArray())
                if (c.gameObject.activeInHierarchy) Awake(c);
        }

        /// <summary>One frame of dt unscaled seconds.</summary>
        public static void Step(float dt)
        {
            frame++;
            unscaledDeltaTime = dt;
            // The frame time is scaled with no upper cap, unlike Unity, which holds deltaTime to
            // Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
            mouseDown = mouseHeld && !mouseWasHeld;
            mouseUp = !mouseHeld && mouseWasHeld;
            mouseWasHeld = mouseHeld;

            // As in Unity, behaviours made last frame start before physics; those made since, before Update.
            StartNew();
            Physics2D.Step();
            MouseMessages();
            StartNew();
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started) Call(b, "Update", null);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.cancelled || !i.owner || !i.owner.gameObject) { invokes.Remove(i); continue; }
                if (i.due > time + 1e-6) continue;
                Call(i.owner, i.method, null);
                if (i.rate < 0 || i.cancelled) invokes.Remove(i);
                else i.due += i.rate;
            }
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || !co.owner || !co.owner.gameObject) { coroutines.Remove(co); continue; }
                if (co.waitFor != null ? co.waitFor.done : (frame >= co.resumeFrame && time + 1e-6 >= co.resumeAt)) Advance(co);
            }
            foreach (Animator a in Live<Animator>()) a.Step(deltaTime);
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (b.started) Call(b, "LateUpdate", null);
            foreach (KeyValuePair<Object, double> d in timedDestroys.ToArray())
                if (d.Value <= time + 1e-6) { timedDestroys.Remove(d); destroyQueue.Add(d.Key); }
            List<Object> queue = destroyQueue.ToList();
            destroyQueue.Clear();
            DestroyNow(queue);
            if (pendingLevel >= 0) LoadScene(pendingLevel);
        }

        static void StartNew()
        {
            foreach (MonoBehaviour b in Live<MonoBehaviour>())
                if (!b.started && b.awoken) { b.started = true; Call(b, "Start", null); }
        }

        internal static IEnumerable<T> Live<T>() where T : Behaviour
        {
            return components.OfType<T>().Where(b => b.isEnabled && !b.destroyed && b.gameObject.activeInHierarchy).ToArray();
        }

        static void MouseMessages()
        {
            // Only the left button and OnMouseUpAsButton are handled, for a release over the
            // collider the press began on; Unity also sends OnMouseDown, OnMouseUp, OnMouseDrag
            // and the enter, over and exit messages.
            if (!mouseDown && !mouseUp || Camera.main == null) return;
            Collider2D over = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mousePosition), Vector2.zero).collider;
            if (mouseDown) pressed = over;
            if (mouseUp)
            {
                if (pressed && pressed == over) pressed.gameObject.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
                pressed = null;
            }
        }

        internal static void Awake(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || b.awoken) return;
            b.awoken = true;
            Call(b, "Awake", null);
            if (b.isEnabled) Call(b, "OnEnable", null);
        }
        internal static void AwakeTree(GameObject root)
        {
            foreach (GameObject g in GameObject.Tree(root).ToArray())
                if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Awake(c);
        }

        /// <summary>Calls a message method (public or not) with the value, or with none when it takes none.</summary>
        internal static bool Call(Component target, string name, object value)
        {
            MethodInfo m = Lookup(target.GetType(), name);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? new object[0] : new object[] { value ?? (ps[0].HasDefaultValue ? ps[0].DefaultValue : null) };
            try
            {
                object result = m.Invoke(target, args);
                if (result is IEnumerator) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
            }
            catch (TargetInvocationException e) { Log(e.InnerException); }
            catch (ArgumentException e) { Log(e); }
            return true;
        }

        static MethodInfo Lookup(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo found;
            if (!methods.TryGetValue(key, out found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
                methods[key] = found;
            }
            return found;
        }

        internal static void Log(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = owner, routine = routine };
            Advance(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                co.done = !co.routine.MoveNext();
            }
            catch (Exception e) { Log(e); co.done = true; }
            if (co.done) return;
            object y = co.routine.Current;
            co.waitFor = y as Coroutine;
            co.resumeFrame = frame + 1;
            co.resumeAt = y is WaitForSeconds ? time + ((WaitForSeconds)y).seconds : 0;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null)) return;
            if (t > 0) timedDestroys.Add(new KeyValuePair<Object, double>(obj, time + t));
            else destroyQueue.Add(obj);
        }

        // OnDestroy runs on everything first, while the rest can still be found; then all goes.
        static void DestroyNow(List<Object> list)
        {
            List<GameObject> gos = list.OfType<GameObject>().Where(g => !g.destroyed).SelectMany(GameObject.Tree).Distinct().ToList();
            List<Component> comps = list.OfType<Component>().Where(c => !c.destroyed && !(c is Transform)).Concat(gos.SelectMany(g => g.components)).Distinct().ToList();
            foreach (Component c in comps)
                if (c is MonoBehaviour && ((MonoBehaviour)c).awoken && !c.destroyed) Call(c, "OnDestroy", null);
            foreach (Component c in comps)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            foreach (GameObject g in gos)
            {
                g.destroyed = true;
                objects.Remove(g);
                if (g.transform.parent != null && !gos.Contains(g.transform.parent.gameObject)) g.transform.SetParent(null);
            }
        }
    }

    /// <summary>Instantiate's copying, as Unity's serializer does it.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
            Runner.AwakeTree(copy);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.SetParent(parent);
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = g.Add(c.GetType());
            foreach (Transform child in src.transform.children) CopyTree(child.gameObject, g.transform, map);
            return g;
        }

        static IEnumerable<FieldInfo> Fields(Type type)
        {
            bool engine = type.Assembly == typeof(Object).Assembly;
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && (engine || (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)))
                        yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false));
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            if (src is Behaviour) ((Behaviour)dst).isEnabled = ((Behaviour)src).isEnabled;
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Map(f.GetValue(src), map));
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null)) return map.ContainsKey(o) ? map[o] : o;
            Array array = value as Array;
            if (array != null)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), map), i);
                return copy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Map(item, map));
                return copy;
            }
            return value;
        }

        /// <summary>Null public List and array fields become empty, as the serializer leaves them.</summary>
        internal static void FillEmpty(Component c)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }
    }

    public static class Time
    {
        public static float deltaTime { get { return Runner.deltaTime; } }
        public static float unscaledDeltaTime { get { return Runner.unscaledDeltaTime; } }
        /// <summary>
        /// Fixed at 0.02 and read-only here; Unity also starts at 0.02 but lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float timeScale { get { return Runner.timeScale; } set { Runner.timeScale = value; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static Vector3 mousePosition { get { return Runner.mousePosition; } }
        public static bool GetKey(KeyCode key) { return Runner.keys.Contains(key); }
        /// <summary>
        /// Any button but 0 gives false here, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && Runner.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Runner.mouseUp; }
    }

    public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static void LoadLevel(int index) { Runner.RequestLoad(index); }
        public static void LoadLevel(string name) { Runner.RequestLoad(name); }
        public static int loadedLevel { get { return Runner.loadedLevel; } }
        public static string loadedLevelName { get { return Runner.SceneName(Runner.loadedLevel); } }
        public static RuntimePlatform platform { get { return Runner.platform; } }
        /// <summary>
        /// Only sets Runner.quit and the loop keeps running, whereas Unity's Quit closes a built
        /// player.
        /// </summary>
        public static void Quit() { Runner.quit = true; }
    }
}
