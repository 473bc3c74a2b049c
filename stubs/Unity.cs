// Stand-in for the Unity engine (UnityEngine and its UI, EventSystems and Rendering parts) and for TextMesh Pro:
// only the members the game calls, with Unity's object lifecycle, Instantiate, coroutines and a frame loop
// (Engine.Frame) that the host drives. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<Func<bool>> jobs = new List<Func<bool>>();

        public static void Reset()
        {
            behaviours.Clear();
            jobs.Clear();
            Time.time = 0;
        }

        // One frame: Start for what has not started, Update, then coroutines, tweens and delayed destroys.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = Time.smoothDeltaTime = deltaTime;
            Time.time += deltaTime;
            for (int i = 0; i < behaviours.Count; i++)
                if (behaviours[i].isActiveAndEnabled && !behaviours[i].started)
                {
                    behaviours[i].started = true;
                    behaviours[i].Send("Start");
                }
            foreach (Behaviour b in behaviours.ToArray())
                if (b.isActiveAndEnabled && b.started) b.Send("Update");
            foreach (Func<bool> job in jobs.ToArray())
                if (!job()) jobs.Remove(job);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (a is null ? b.destroyed : b is null && a.destroyed);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(map);
            foreach (Object o in map.Values)
                if (o is Component c) c.Remap(map);
            copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy) copy.Wake();
            return copy;
        }

        public static void Destroy(GameObject obj, float t = 0)
        {
            float at = Time.time + t;
            Engine.jobs.Add(() => Time.time < at || obj.Kill());
        }

        /// <summary>
        /// MemberwiseClone shares every non-Object reference, such as a List, between the original
        /// and the copy, whereas Unity's Instantiate gives the copy its own serialized lists.
        /// </summary>
        internal Object Clone() => (Object)MemberwiseClone();
    }

    public class GameObject : Object
    {
        public Transform transform;
        public bool activeSelf = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = null, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Switching off sends no OnDisable, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            activeSelf = value;
            if (activeInHierarchy) Wake();
        }

        internal void Wake()
        {
            foreach (Behaviour b in components.OfType<Behaviour>().ToArray()) b.Wake();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf) child.gameObject.Wake();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is Behaviour b)
            {
                Engine.behaviours.Add(b);
                if (activeInHierarchy) b.Wake();
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return new T[0];
            return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        // Copies this hierarchy; map takes each original to its copy so that references inside point at the copy.
        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            var go = (GameObject)Clone();
            map[this] = go;
            go.components = components.Select(c => (Component)(map[c] = c.Clone())).ToList();
            foreach (Behaviour b in go.components.OfType<Behaviour>())
            {
                b.awake = b.started = false;
                Engine.behaviours.Add(b);
            }
            go.transform = (Transform)map[transform];
            go.transform.children = transform.children.Select(c => c.gameObject.Copy(map).transform).ToList();
            return go;
        }

        /// <summary>
        /// Sends neither OnDisable nor OnDestroy, which Unity calls on destroyed behaviours.
        /// </summary>
        internal bool Kill()
        {
            destroyed = true;
            transform.SetParent(null);
            foreach (Component c in components)
            {
                c.destroyed = true;
                if (c is Behaviour b) Engine.behaviours.Remove(b);
            }
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            return false;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// Only Object fields and Object arrays are pointed at the copies; Object references held
        /// in a List stay on the originals, which Unity would remap.
        /// </summary>
        internal void Remap(Dictionary<Object, Object> map)
        {
            for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(this);
                    if (value is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(this, copy);
                    else if (value is Object[] array)
                    {
                        array = (Object[])array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] is Object e && map.TryGetValue(e, out Object c)) array[i] = c;
                        f.SetValue(this, array);
                    }
                }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, as Unity's enabled property
        /// does.
        /// </summary>
        public bool enabled = true;
        internal bool awake, started;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;

        // Awake the first time the component comes to life, OnEnable each time.
        internal void Wake()
        {
            if (!awake)
            {
                awake = true;
                Send("Awake");
            }
            if (enabled) Send("OnEnable");
        }

        // Calls a message such as Start or Update by name, private or public, as Unity does.
        internal void Send(string message)
        {
            if (!messages.TryGetValue((GetType(), message), out MethodInfo m))
            {
                for (Type t = GetType(); m == null && t != typeof(Behaviour); t = t.BaseType)
                    m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(GetType(), message)] = m;
            }
            m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            float resume = 0;
            Func<bool> step = () =>
            {
                if (destroyed || !gameObject.activeInHierarchy) return false;
                if (Time.time < resume) return true;
                if (!routine.MoveNext()) return false;
                // Any yield other than WaitForSeconds waits one frame, so a yielded IEnumerator is
                // not run as a nested coroutine as it is in Unity.
                resume = routine.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
                return true;
            };
            if (step()) Engine.jobs.Add(step);
        }
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Transform : Component
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;

        /// <summary>
        /// Adds the parent's position only, ignoring the parent's rotation and scale, which Unity
        /// applies; InverseTransformPoint below does the same.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            parent?.children.Remove(this);
            parent = newParent;
            parent?.children.Add(this);
            if (worldPositionStays) position = world;
        }

        public void Translate(Vector3 translation) => position += translation;
        public Vector3 InverseTransformPoint(Vector3 point) => point - position;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Taken as the local position, with none of the anchors and pivot that Unity measures it
        /// from.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = value;
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// An exact comparison, whereas Unity's Vector3 equality allows a tiny tolerance.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0f, 1f);
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion identity => default(Quaternion);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        /// <summary>
        /// t is not clamped, unlike Unity's Color.Lerp, so a t outside 0 to 1 extrapolates.
        /// </summary>
        public static Color Lerp(Color x, Color y, float t) => new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t);
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color color, float time) { this.color = color; this.time = time; }
    }

    public class Gradient
    {
        public GradientColorKey[] colorKeys;

        /// <summary>
        /// Alpha comes from the color keys here, whereas Unity uses separate alpha keys; with keys
        /// white at 0 and black at 1, time 0.25 gives 0.75 white.
        /// </summary>
        public Color Evaluate(float time)
        {
            GradientColorKey last = colorKeys[0];
            foreach (GradientColorKey key in colorKeys)
            {
                if (key.time >= time) return key.time == last.time ? key.color : Color.Lerp(last.color, key.color, (time - last.time) / (key.time - last.time));
                last = key;
            }
            return last.color;
        }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
        public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
        public static float Sin(float f) => (float)Math.Sin(f);
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float time, deltaTime, smoothDeltaTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // Kept in the JSON file that PLAYERPREFS names (playerprefs.json by default).
    public static class PlayerPrefs
    {
        static string loaded;
        static Dictionary<string, string> keys;

        static Dictionary<string, string> Keys()
        {
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.json";
            if (path != loaded)
            {
                loaded = path;
                keys = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
            }
            return keys;
        }

        /// <summary>
        /// Rewritten on each set or delete, whereas Unity writes preferences on Save or at quit.
        /// </summary>
        static void Write() => File.WriteAllText(loaded, JsonConvert.SerializeObject(keys));

        public static string GetString(string key, string defaultValue = "") => Keys().TryGetValue(key, out string value) ? value : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => int.Parse(GetString(key, defaultValue.ToString()));
        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            Keys()[key] = value;
            Write();
        }

        public static void DeleteKey(string key)
        {
            Keys().Remove(key);
            Write();
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also writes public properties, which Unity's JsonUtility skips, and it skips
        /// private SerializeField fields, which JsonUtility writes.
        /// </summary>
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }
    public class Renderer : Behaviour { }
    public class Collider : Behaviour { }
    public class Collider2D : Behaviour { }
    public class HingeJoint2D : Behaviour { }
    public class SpriteMask : Renderer { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer
    {
        public Material material;
    }

    public class LineRenderer : Renderer
    {
        // Nothing is drawn.
        public void SetPosition(int index, Vector3 position) { }
    }

    public class ParticleSystem : Component
    {
        public void Play() { }
    }

    public class AudioSource : Behaviour
    {
        // Stands in for the audio device.
        public void PlayOneShot(AudioClip clip, float volume = 1) => Debug.Log("sound " + clip.name);
    }

    public class Rigidbody2D : Behaviour
    {
        public Vector2 velocity;
        /// <summary>
        /// Moves by velocity in Update, with none of the gravity or collisions of Unity's physics.
        /// </summary>
        void Update() => transform.position += (Vector3)velocity * Time.deltaTime;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// A plain field, whereas Unity's Camera.main finds the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main;
        public float orthographicSize = 5;
        public int pixelWidth = 1080, pixelHeight = 1920;
        public Color backgroundColor;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>
        /// Treats the camera as orthographic and unrotated; with the defaults, pixel (1080, 1920)
        /// lands 2.8125 to the right of the camera and 5 above it.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3((p.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect, (p.y / pixelHeight - 0.5f) * 2 * orthographicSize, p.z);
    }
}

namespace UnityEngine.Rendering
{
    public class SortingGroup : Behaviour
    {
        public int sortingOrder;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Behaviour
    {
        public Image image;
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        public string text = "";
    }

    public class TextMeshPro : TMP_Text { }
    public class TextMeshProUGUI : TMP_Text { }
}
