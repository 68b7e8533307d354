// Stand-in for the rest of Unity 4 that this project's scripts call: camera and screen, sprites,
// text, audio, Animator with clip events, PlayerPrefs, WWW, SystemInfo, the Android player's
// activity and the inspector attributes. Art and sound are named placeholders; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// Fixed at 1000 by 600 in this stub, while Unity reports the real screen or window size in
        /// pixels.
        /// </summary>
        public static int width { get { return 1000; } }
        public static int height { get { return 600; } }
    }

    /// <summary>An orthographic camera mapping the world to its rect of the screen.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);
        float _aspect;

        public float aspect { get { return _aspect > 0 ? _aspect : rect.width * Screen.width / (rect.height * Screen.height); } set { _aspect = value; } }

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3((rect.x + ((p.x - c.x) / (2 * w) + 0.5f) * rect.width) * Screen.width,
                               (rect.y + ((p.y - c.y) / (2 * h) + 0.5f) * rect.height) * Screen.height, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            float h = orthographicSize, w = h * aspect;
            return new Vector3(c.x + ((s.x / Screen.width - rect.x) / rect.width - 0.5f) * 2 * w,
                               c.y + ((s.y / Screen.height - rect.y) / rect.height - 0.5f) * 2 * h, c.z + s.z);
        }

        public Ray ScreenPointToRay(Vector3 s) { return new Ray(ScreenToWorldPoint(s), Vector3.forward); }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public sealed class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public sealed class ParticleAnimator : Component { }

    public sealed class AudioClip : Object { }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        [NonSerialized] public bool isPlaying;
        /// <summary>
        /// Only sets isPlaying, which nothing here clears again; Unity plays the clip and isPlaying
        /// turns false when it ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public sealed class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public sealed class AnimationClip : Object
    {
        public float length = 1;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { events.Add(e); }
    }

    /// <summary>Its clips are the Animator's states, named as the triggers that start them; the first is the default.</summary>
    public sealed class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    public sealed class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        [NonSerialized] AnimationClip state;
        [NonSerialized] float stateTime;
        [NonSerialized] readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }

        /// <summary>
        /// Jumps straight to the clip named like the trigger and restarts it, unless that clip is
        /// already playing; Unity instead sets a trigger parameter for the controller's transitions
        /// to use.
        /// </summary>
        public void SetTrigger(string name)
        {
            AnimationClip clip = Clips().FirstOrDefault(c => c.name == name);
            if (clip != null && clip != state) { state = clip; stateTime = 0; }
        }

        AnimationClip[] Clips() { return runtimeAnimatorController == null ? new AnimationClip[0] : runtimeAnimatorController.animationClips; }

        /// <summary>Plays the state on, sending each clip event it passes, loop after loop.</summary>
        internal void Step(float dt)
        {
            if (state == null) state = Clips().FirstOrDefault();
            if (state == null || state.length <= 0 || dt <= 0) return;
            float from = stateTime;
            stateTime += dt;
            AnimationClip played = state;
            foreach (AnimationEvent e in played.events)
                for (float t = e.time; t <= stateTime; t += played.length)
                    if (t > from || (from == 0 && t == 0)) gameObject.SendMessage(e.functionName);
            if (state == played) stateTime %= played.length;
        }
    }

    /// <summary>Kept in a file: the path comes from UNITY_PLAYERPREFS (default playerprefs.prefs here).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string Path { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "playerprefs.prefs"; } }

        internal static void Reload() { values = null; }

        internal static Dictionary<string, int> All()
        {
            if (values == null)
            {
                values = new Dictionary<string, int>();
                if (File.Exists(Path))
                    foreach (string line in File.ReadAllLines(Path))
                    {
                        int at = line.LastIndexOf('=');
                        if (at > 0) values[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
                    }
            }
            return values;
        }

        public static bool HasKey(string key) { return All().ContainsKey(key); }
        public static int GetInt(string key) { int v; return All().TryGetValue(key, out v) ? v : 0; }
        /// <summary>
        /// Rewrites the whole file on every call, sorted by key; Unity keeps changes in memory and
        /// writes them on PlayerPrefs.Save or when the player quits.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            All()[key] = value;
            File.WriteAllLines(Path, values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value));
        }
    }

    /// <summary>An HTTP GET, done in the constructor; a coroutine that yields it resumes the next frame.</summary>
    public sealed class WWW : YieldInstruction
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        public string text { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// Blocks until the request ends or the five-second timeout passes; Unity's WWW downloads
        /// in the background.
        /// </summary>
        public WWW(string url)
        {
            text = "";
            try
            {
                using (HttpResponseMessage response = client.GetAsync(url).Result)
                {
                    text = response.Content.ReadAsStringAsync().Result;
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e) { error = (e.InnerException ?? e).Message; }
        }

        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
                return Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(System.Text.Encoding.UTF8.GetBytes(id))).ToLowerInvariant();
            }
        }
    }

    /// <summary>
    /// The Android player's current activity, which shows ads and the exit dialog and knows the
    /// signed-in account: a plain stand-in. Each call is printed; getEmail and getName answer from
    /// ANDROID_ACCOUNT_EMAIL and ANDROID_ACCOUNT_NAME, empty when unset.
    /// </summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }

        /// <summary>
        /// Only prints the call and runs no Java code, unlike Unity, which calls the method on the
        /// Java object.
        /// </summary>
        public void Call(string methodName, params object[] args) { Console.WriteLine("android: " + className + "." + methodName + "()"); }

        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName);
            string name = methodName == "getEmail" ? "ANDROID_ACCOUNT_EMAIL" : methodName == "getName" ? "ANDROID_ACCOUNT_NAME" : null;
            object answer = name == null ? null : Environment.GetEnvironmentVariable(name) ?? "";
            Console.WriteLine("android: " + methodName + " -> \"" + answer + "\"");
            return (T)answer;
        }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject(className + "." + fieldName); }
    }

    public sealed class SerializeField : Attribute { }
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public sealed class ExecuteInEditMode : Attribute { }
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
}
