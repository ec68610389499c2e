// Stand-in for the Unity engine: logging, the application and device, preferences, input, physics,
// cameras, sound and the rendering calls the scripts make (recorded, nothing drawn).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogFormat(string format, params object[] args) { Console.WriteLine(format, args); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception e)
        {
            // Unlike Unity, also adds the exception to Player.Errors before printing it.
            Player.Errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum RuntimePlatform { WindowsEditor, OSXEditor, IPhonePlayer, Android, LinuxPlayer }

    public static class Application
    {
        static string dataPath;

        /// <summary>From env UNITY_PERSISTENT_DATA_PATH, else a temp folder; a test may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    string env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                    persistentDataPath = string.IsNullOrEmpty(env) ? Path.Combine(Path.GetTempPath(), "ek-persistent") : env;
                }
                return dataPath;
            }
            // Unity's property is read-only; this setter also creates the folder and makes
            // PlayerPrefs reread its file from the new place.
            set { dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }

        /// <summary>
        /// A subfolder of persistentDataPath that is not created here, whereas Unity gives a
        /// separate cache folder.
        /// </summary>
        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isMobilePlatform { get { return true; } }
        public static bool isPlaying { get { return true; } }
        public static string version = "1.0.0";
        public static string productName = "ek";
        public static int targetFrameRate = 50;
        public static bool runInBackground;
        public static bool Quitting { get; private set; }
        /// <summary>
        /// Only sets Quitting; Unity shuts the player down.
        /// </summary>
        public static void Quit() { Quitting = true; }
        /// <summary>The pages the scripts asked the device to open.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        public static void OpenURL(string url) { OpenedURLs.Add(url); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
        public static float dpi = 320;
        public static bool fullScreen = true;
        public static int sleepTimeout;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return "stand-in-device"; } }
        public static string deviceModel { get { return "stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
    }

    /// <summary>Kept in a file under persistentDataPath, written on each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string File2 { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(File2) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(File2)) : new Dictionary<string, string>();
                return values;
            }
        }

        /// <summary>Stand-in only: forget the cache and read the file again on next use.</summary>
        public static void Reload() { values = null; }

        public static void Save() { File.WriteAllText(File2, JsonSerializer.Serialize(Values)); }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.Clear(); Save(); }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        /// <summary>
        /// Every value is kept as text, so after SetString("k", "7") GetInt("k") returns 7 here,
        /// where Unity keeps types apart and would return the default.
        /// </summary>
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue; }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out string v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float f) ? f : defaultValue; }
        public static void SetFloat(string key, float value) { SetString(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
    }

    public enum KeyCode { None, Return, KeypadEnter, Escape, Backspace, Space }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>No device input: a test may press keys through <see cref="Press"/>.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static int downFrame;
        public static void Press(KeyCode key) { if (downFrame != Time.frameCount) down.Clear(); downFrame = Time.frameCount; down.Add(key); }
        public static bool GetKeyDown(KeyCode key) { return downFrame == Time.frameCount && down.Contains(key); }
        /// <summary>
        /// True only on the frame a key was pressed, not for as long as it is held as in Unity.
        /// </summary>
        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { return new Touch(); }
        public static bool multiTouchEnabled = true;
    }

    public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress, Social, Search }

    public class TouchScreenKeyboard
    {
        public static bool hideInput;
        public static bool visible { get { return false; } }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default) { return new TouchScreenKeyboard(); }
        public string text = string.Empty;
        public bool active;
    }

    public static class Handheld { public static void Vibrate() { } }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns any Camera found, with no check for the MainCamera tag that Unity uses.
        /// </summary>
        public static Camera main { get { return FindObjectOfType<Camera>(); } }
        public float orthographicSize = 5;
        public bool orthographic = true;
        public float fieldOfView = 60;
        public Color backgroundColor;
        public RenderTexture targetTexture;
        public int cullingMask = -1;
        public float depth;
        public Rect rect = new Rect(0, 0, 1, 1);
        public void Render() { }
        /// <summary>
        /// Both conversions return the point unchanged, with no projection.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
        public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
        public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
    }

    public class Renderer : Component { public bool enabled = true; public Material material; public int sortingOrder; }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; public bool flipX, flipY; }

    public class Material : Object
    {
        public Shader shader;
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Copies only shader and color; the texture and other properties that Unity copies are
        /// left out.
        /// </summary>
        public Material(Material source) { shader = source.shader; color = source.color; }
        public bool SetPass(int pass) { return true; }
        public void SetTexture(string name, Texture value) { mainTexture = value; }
        public void SetColor(string name, Color value) { color = value; }
        public void SetFloat(string name, float value) { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Never null, even for an unknown name, unlike Unity.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    /// <summary>Immediate-mode drawing: accepted and dropped (no renderer).</summary>
    public static class GL
    {
        public const int TRIANGLES = 4, TRIANGLE_STRIP = 5, QUADS = 7, LINES = 1;
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix() { }
        public static void Begin(int mode) { }
        public static void End() { }
        public static void Vertex3(float x, float y, float z) { }
        public static void Vertex(Vector3 v) { }
        public static void TexCoord2(float x, float y) { }
        public static void TexCoord(Vector3 v) { }
        public static void Color(Color c) { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
    }

    public static class Graphics
    {
        public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
    }

    public class AudioClip : Object
    {
        public float length = 1f;
        public int samples, channels = 1, frequency = 44100;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>No sound: each clip asked to play is recorded in <see cref="Played"/>.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> Played = new List<string>();
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, time;
        public bool loop, mute, playOnAwake;
        bool playing;
        /// <summary>
        /// Stays true after Play until Stop or Pause, even past the end of a clip that does not
        /// loop.
        /// </summary>
        public bool isPlaying { get { return playing; } }
        public void Play() { if (clip != null) { Played.Add(clip.name); playing = true; } }
        public void PlayOneShot(AudioClip c) { if (c != null) Played.Add(c.name); }
        public void PlayOneShot(AudioClip c, float volumeScale) { PlayOneShot(c); }
        public void Stop() { playing = false; }
        public void Pause() { playing = false; }
        public void UnPause() { playing = clip != null; }
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public void Play(string state) { }
        public void SetTrigger(string name) { }
        public void SetBool(string name, bool value) { }
        public void SetInteger(string name, int value) { }
        public void SetFloat(string name, float value) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get { return false; } }
        public bool Play() { return true; }
        public bool Play(string name) { return true; }
        public void Stop() { }
    }

    public class CanvasRenderer : Component
    {
        public void SetColor(Color color) { }
        public void SetAlpha(float alpha) { }
        /// <summary>
        /// Always 1, ignoring SetAlpha.
        /// </summary>
        public float GetAlpha() { return 1f; }
        public void SetMaterial(Material material, Texture texture) { }
        public void Clear() { }
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    /// <summary>Bodies keep what the scripts set; nothing is simulated.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1f, mass = 1f, drag, angularDrag;
        public bool isKinematic, simulated = true, freezeRotation;
        public RigidbodyType2D bodyType;
        public Vector2 position { get { return transform.position; } set { transform.position = value; } }
        public void AddForce(Vector2 force) { }
        public void AddForce(Vector2 force, ForceMode2D mode) { }
        public void MovePosition(Vector2 p) { transform.position = p; }
        public void Sleep() { }
        public void WakeUp() { }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody { get { return GetComponent<Rigidbody2D>(); } }
        /// <summary>The world box around the shape: its size scaled, centred on the object plus offset.</summary>
        public Bounds bounds { get { return new Bounds(transform.position + (Vector3)offset, Vector3.Scale(Size, transform.lossyScale)); } }
        internal virtual Vector2 Size { get { return Vector2.zero; } }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
        public bool Contains(Vector3 p) { return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z; }
    }

    public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; internal override Vector2 Size { get { return size; } } }
    public class CapsuleCollider2D : Collider2D { public Vector2 size = Vector2.one; internal override Vector2 Size { get { return size; } } }
    /// <summary>
    /// Has no Size override, so its bounds have zero size instead of spanning the circle.
    /// </summary>
    public class CircleCollider2D : Collider2D { public float radius = 0.5f; }

    public class Collision2D
    {
        public Collider2D collider;
        public Collider2D otherCollider;
        public Rigidbody2D rigidbody;
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 anchor, connectedAnchor;
        public bool enableCollision, autoConfigureConnectedAnchor = true;
        public float breakForce = float.PositiveInfinity;
    }

    public class SpringJoint2D : Joint2D
    {
        public float distance = 1f, dampingRatio, frequency;
        public bool autoConfigureDistance = true;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        /// <summary>
        /// Always null: no collider is ever found.
        /// </summary>
        public static Collider2D OverlapPoint(Vector2 point) { return null; }
    }

    public struct LayerMask
    {
        public int value;
        /// <summary>
        /// Every name maps to layer 0, where Unity gives -1 for an unknown name; GetMask gives -1,
        /// all bits set, for any names.
        /// </summary>
        public static int NameToLayer(string name) { return 0; }
        public static int GetMask(params string[] names) { return -1; }
    }
}
