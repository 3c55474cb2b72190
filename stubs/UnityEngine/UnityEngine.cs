// Stand-in for the Unity engine, which is not here: only the members of UnityEngine, UnityEngine.UI and
// UnityEngine.SceneManagement that the game's scripts call, and a plain 2D physics step. stubs/Player runs it.
using System.Collections;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Only eight keys exist, and their numeric values are not Unity's.
    /// </summary>
    public enum KeyCode { UpArrow, DownArrow, W, S, P, G, F, B }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3
    {
        public static readonly Vector3 right = new Vector3(1, 0);
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>
    /// Unity's Quaternion stores x, y, z and w and reports eulerAngles in 0 to 360. Here
    /// eulerAngles is a plain field that Rotate adds to, so it can go negative or past 360.
    /// </summary>
    public struct Quaternion { public Vector3 eulerAngles; }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        /// <summary>
        /// Unity prints a Color32 as RGBA(r, g, b, a), but this stub prints hex, for example
        /// #FF0000FF for opaque red.
        /// </summary>
        public override string ToString() => $"#{r:X2}{g:X2}{b:X2}{a:X2}";
    }

    public struct Rect { public float width, height; }

    // A blank placeholder: the game's art is not here.
    public class Sprite
    {
        public Rect textureRect = new Rect { width = 100, height = 100 };
        public float pixelsPerUnit = 100;
    }

    public class AudioClip { public string name; }

    public class TextAsset
    {
        public string text;
        public TextAsset(string text) { this.text = text; }
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        public Scene scene = SceneManager.loading;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene?.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Unlike Unity, no OnEnable or OnDisable is sent when this changes.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : Component =>
            GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

        // Calls the method of that name on every script of the object, private ones too, as Unity does.
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is skipped silently, whereas Unity's default reports
            // an error when no component receives the message.
            foreach (var component in components.ToArray())
            {
                var method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                try { method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
            }
        }
    }

    public class Component
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        static readonly List<(MonoBehaviour script, IEnumerator routine)> routines = new();

        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((this, routine));
        }

        // Resumes each waiting coroutine whose wait is over; those of unloaded scenes end.
        public static void RunCoroutines()
        {
            foreach (var r in routines.ToArray())
                if (!r.script.gameObject.scene.isLoaded || !(r.routine.Current is WaitForSeconds w && w.until > Time.time) && !r.routine.MoveNext())
                    routines.Remove(r);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) { until = Time.time + seconds; }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A child's position is a plain field here and does not follow its parent, unlike Unity's
        /// world position.
        /// </summary>
        public Vector3 position, localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public readonly List<Transform> children = new();
        Transform _parent;
        public Transform parent
        {
            get => _parent;
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }
        public void Rotate(float x, float y, float z) { rotation.eulerAngles += new Vector3(x, y, z); }
    }

    public class SpriteRenderer : Component { public Sprite sprite; }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float volume = 1, time;
        public bool isPlaying;
        public void Play() { isPlaying = true; time = 0; }
        public void Stop() { isPlaying = false; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, drag;
        internal readonly HashSet<Collider2D> touching = new();
        /// <summary>
        /// Mass is taken as 1 and the velocity changes at once, whereas Unity divides by mass and
        /// applies the force in the next physics step.
        /// </summary>
        public void AddForce(Vector2 force) { velocity.x += force.x * Time.deltaTime; velocity.y += force.y * Time.deltaTime; }
        /// <summary>
        /// The body moves at once, whereas Unity moves it during the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) { transform.position = position; }
    }

    public class Collider2D : Component { public bool isTrigger; }
    public class BoxCollider2D : Collider2D { public Vector2 size, offset; }
    public class Collision2D { public Collider2D collider; }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        // Moves each body by gravity, drag and velocity; a body is a point, held on the top of solid boxes,
        // and told once when it enters a box.
        public static void Simulate(float step)
        {
            var objects = SceneManager.scenes.SelectMany(s => s.objects).Where(o => o.activeInHierarchy).ToArray();
            var boxes = objects.Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToArray();
            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
            {
                var t = body.transform;
                body.velocity.y += gravity.y * body.gravityScale * step;
                body.velocity.x /= 1 + body.drag * step;
                body.velocity.y /= 1 + body.drag * step;
                t.position.x += body.velocity.x * step;
                t.position.y += body.velocity.y * step;
                foreach (var box in boxes)
                {
                    float x = box.transform.position.x + box.offset.x, y = box.transform.position.y + box.offset.y;
                    if (Math.Abs(t.position.x - x) > box.size.x / 2 || Math.Abs(t.position.y - y) > box.size.y / 2)
                    {
                        body.touching.Remove(box);
                        continue;
                    }
                    if (!box.isTrigger)
                    {
                        t.position.y = y + box.size.y / 2;
                        body.velocity.y = Math.Max(body.velocity.y, 0);
                    }
                    if (body.touching.Add(box))
                        body.gameObject.SendMessage(box.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", box.isTrigger ? box : new Collision2D { collider = box });
                }
            }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Prefs are held in memory only, so they are lost when the process ends, whereas Unity
        /// saves them to disk.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new();
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) ? (int)v : defaultValue;
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) ? (string)v : defaultValue;
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Application
    {
        public static bool isMobilePlatform;
        public static event Action quitting;
        public static string version => AppDomain.CurrentDomain.GetAssemblies().First(a => a.GetName().Name == "Assembly-CSharp")
            .GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        public static void Quit() { quitting?.Invoke(); }
        public static void OpenURL(string url) { Console.WriteLine("open " + url); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
    }

    // The keys that the Player holds this frame, and those pressed or released on it.
    public static class Input
    {
        public static readonly HashSet<KeyCode> held = new(), down = new(), up = new();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
    }

    public static class Time
    {
        public static float deltaTime = 0.02f, time;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
    }

    public class Camera
    {
        public static Camera main = new Camera();
        public float orthographicSize = 5;
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color32 color = new Color32(0, 0, 0, 255);
    }

    public class Image : Component { public Color32 color = new Color32(255, 255, 255, 255); }

    public class InputField : Component { public string text = ""; }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public class Scene
    {
        public string name;
        public bool isLoaded = true;
        public readonly List<GameObject> objects = new();
    }

    // Loads and unloads take effect at the end of the frame (Apply); sceneLoaded asks the Player for a scene's objects.
    public static class SceneManager
    {
        public static readonly List<Scene> scenes = new();
        public static Scene loading;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        static readonly List<Action> pending = new();

        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => pending.Add(() =>
        {
            if (mode == LoadSceneMode.Single)
            {
                scenes.ForEach(s => s.isLoaded = false);
                scenes.Clear();
            }
            scenes.Add(loading = new Scene { name = sceneName });
            sceneLoaded?.Invoke(loading, mode);
            loading = null;
        });

        public static void UnloadSceneAsync(string sceneName) => pending.Add(() =>
        {
            var scene = scenes.Find(s => s.name == sceneName);
            scene.isLoaded = false;
            scenes.Remove(scene);
        });

        public static bool Apply()
        {
            var actions = pending.ToArray();
            pending.Clear();
            foreach (var action in actions) action();
            return actions.Length > 0;
        }
    }
}
