// Stand-in for the Unity engine (UnityEngine): objects, components, input, time, physics, audio,
// resources and GUI. Not Unity: a plain replacement that lets the game's scripts run in a console,
// with only the members the game, the example and the tests call. What a renderer or a speaker
// would show is printed instead. The host's own calls, which Unity has no public API for, are in
// Host.cs beside this file.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        /// <summary>A destroyed object equals null, as in Unity.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>The object goes at the end of the frame.</summary>
        public static void Destroy(Object o) => Host.Doomed.Add(o);

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject) o).kept = true;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Only a GameObject can be cloned here, so passing a component fails the cast. Unity
            // instead clones the component's object and returns the copied component.
            var copy = Host.Clone((GameObject) original, null);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>The components of type T on the active objects of the scene.</summary>
        public static T[] FindObjectsOfType<T>() =>
            Host.Objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool active = true;
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Objects.Add(this);
        }

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform)
                child.gameObject.SetActiveRecursively(state);
        }

        /// <summary>Runs the new component's Awake at once.</summary>
        public Component AddComponent(Type type)
        {
            var component = (Component) Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            Host.Call(component, "Awake");
            return component;
        }

        public T AddComponent<T>() where T : Component => (T) AddComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => (T) (object) GetComponent(typeof(T));
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        /// <summary>Calls the method on every component that has it; none needs to.</summary>
        public void SendMessage(string methodName, params object[] value)
        {
            foreach (var component in components.ToList())
                Host.Call(component, methodName, value);
        }

        /// <summary>The first active object of the scene with that name.</summary>
        public static GameObject Find(string name) => Host.Objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool started;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(string type) => gameObject.GetComponent(type);

        internal virtual Component Copy()
        {
            var copy = (Component) MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then once a frame after Update.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Host.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }
    }

    /// <summary>Resumes on null (next frame), WaitForSeconds (scaled time) and nested IEnumerators.</summary>
    public class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        float resumeTime;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            routines.Push(routine);
        }

        internal void Step()
        {
            done |= owner == null;
            // Here a coroutine on an inactive object only pauses, and it resumes once the object
            // is active again. Unity stops the coroutines of a deactivated object for good.
            if (done || !owner.gameObject.activeInHierarchy || Time.time < resumeTime)
                return;
            while (routines.Count > 0)
            {
                var routine = routines.Peek();
                if (!routine.MoveNext())
                    routines.Pop();
                else if (routine.Current is IEnumerator nested)
                    routines.Push(nested);
                else
                {
                    if (routine.Current is WaitForSeconds wait)
                        resumeTime = Time.time + wait.seconds;
                    return;
                }
            }
            done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => parentTransform;
            // Setting the parent keeps localPosition and localRotation, so the world position
            // changes. In Unity, assigning parent keeps the world position and rotation.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent ? parent.position + parent.rotation * localPosition : localPosition;
            set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
        }

        public Quaternion rotation
        {
            get => parent ? parent.rotation * localRotation : localRotation;
            set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
        }

        public Vector3 right => rotation * Vector3.right;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = Quaternion.AngleAxis(angle, axis);
            position = point + turn * (position - point);
            rotation = turn * rotation;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public static class Time
    {
        /// <summary>Every frame is this long in real time.</summary>
        public const float frameTime = 1f / 60;
        public static float time, deltaTime, realtimeSinceStartup, timeScale = 1;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The size changes at once here. Unity switches resolution only when the current frame
            // ends.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>Set by the host for each frame (Host.SetTouches, Host.SetMouse).</summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];
        internal static bool mouse, mouseDown, mouseUp;
        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        /// <summary>
        /// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouse;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
    }

    /// <summary>A perspective camera; fieldOfView is vertical, in degrees.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public static Camera main => allCameras.FirstOrDefault(c => c.gameObject.tag == "MainCamera");
        public static Camera[] allCameras => FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
        float halfHeight => MathF.Tan(fieldOfView * Mathf.Deg2Rad / 2);
        float aspect => (float) Screen.width / Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            var local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3((local.x / (local.z * halfHeight * aspect) + 1) / 2 * Screen.width,
                               (local.y / (local.z * halfHeight) + 1) / 2 * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 point) => new Ray(transform.position, transform.rotation *
            new Vector3((2 * point.x / Screen.width - 1) * halfHeight * aspect, (2 * point.y / Screen.height - 1) * halfHeight, 1));
    }

    public class Collider : Component { }

    /// <summary>An axis-aligned box around the object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
        internal Vector3 min => transform.position + center - size / 2;
        internal Vector3 max => transform.position + center + size / 2;

        /// <summary>
        /// The box ignores the object's rotation and scale, unlike Unity's BoxCollider, which turns
        /// and scales with its transform.
        /// </summary>
        internal bool Overlaps(BoxCollider o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;

        /// <summary>Slab test: the distance along the ray to the box, if it is hit.</summary>
        internal float? Hit(Ray ray)
        {
            // Because near starts at 0, a ray whose origin lies inside the box hits it at distance
            // 0. Unity's raycasts skip colliders that contain the origin.
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            for (var i = 0; i < 3; i++)
            {
                if (MathF.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                        return null;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                near = MathF.Max(near, MathF.Min(t1, t2));
                far = MathF.Min(far, MathF.Max(t1, t2));
            }
            return near <= far ? near : null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public enum ForceMode { Force, Impulse }

    /// <summary>Moves its object by its velocity each frame; no contact resolution.</summary>
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public float mass = 1;
        public Vector3 velocity;
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force * (mode == ForceMode.Impulse ? 1 : Time.deltaTime) / mass;
        /// <summary>
        /// The position is ignored, so no torque arises. Unity also turns the body when the point
        /// is off its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) => AddForce(force, mode);
    }

    /// <summary>
    /// The body is empty, so this exerts no force, unlike Unity's ConstantForce, which pushes its
    /// rigidbody every frame.
    /// </summary>
    public class ConstantForce : Behaviour { }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        /// <summary>The nearest box collider of the scene on the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
                if (box.Hit(ray) is float distance && (hitInfo.collider == null || distance < hitInfo.distance))
                    hitInfo = new RaycastHit { collider = box, distance = distance };
            return hitInfo.collider != null;
        }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class Material
    {
        public Texture mainTexture;
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source) { mainTexture = source.mainTexture; textures = new Dictionary<string, Texture>(source.textures); }
        public void SetTexture(string name, Texture texture) => textures[name] = texture;
        public Texture GetTexture(string name) => textures.GetValueOrDefault(name);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();

        internal override Component Copy()
        {
            var copy = (Renderer) base.Copy();
            copy.material = new Material(material);
            return copy;
        }
    }

    /// <summary>Reads Resources/ beside the assemblies: .xml and .txt, .png, .wav.</summary>
    public static class Resources
    {
        public static Object Load(string path) => Load(path, typeof(Object));

        public static Object Load(string path, Type type)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            Object asset = null;
            if (File.Exists(file + ".xml") || File.Exists(file + ".txt"))
                asset = new TextAsset { text = File.ReadAllText(File.Exists(file + ".xml") ? file + ".xml" : file + ".txt") };
            else if (File.Exists(file + ".png"))
                asset = new Texture2D();
            else if (File.Exists(file + ".wav"))
            {
                // Canonical WAV: the byte rate at offset 28, the samples after a 44-byte header.
                var bytes = File.ReadAllBytes(file + ".wav");
                asset = new AudioClip { length = (bytes.Length - 44) / (float) BitConverter.ToInt32(bytes, 28) };
            }
            if (asset == null || !type.IsInstanceOfType(asset))
                return null;
            asset.name = path;
            return asset;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true, loop;
        public float volume = 1;
        float endTime = -1;

        /// <summary>True for the clip's length in real time, or until Stop while it loops.</summary>
        public bool isPlaying => endTime >= 0 && (loop || Time.realtimeSinceStartup < endTime);

        public void Play()
        {
            if (clip == null)
                return;
            endTime = Time.realtimeSinceStartup + clip.length;
            Host.Print("sound " + clip.name);
        }

        public void Stop() => endTime = -1;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null)
                Host.Print("sound " + clip.name);
        }
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation)
        {
            Host.Print("animation " + gameObject.name + " " + animation);
            // This always returns true, even for an animation name that does not exist. Unity
            // returns false in that case.
            return true;
        }
    }

    public class GUIElement : Behaviour
    {
        /// <summary>
        /// An element that does not override this has an empty rectangle, so HitTest on a GUIText
        /// is always false here, unlike Unity.
        /// </summary>
        public virtual Rect GetScreenRect() => default;
        public bool HitTest(Vector3 screenPosition) => GetScreenRect().Contains(screenPosition);
    }

    /// <summary>Placed at its object's position in viewport units (0..1) plus pixelInset.</summary>
    public class GUITexture : GUIElement
    {
        public Rect pixelInset;

        public override Rect GetScreenRect() => new Rect(transform.position.x * Screen.width + pixelInset.x,
            transform.position.y * Screen.height + pixelInset.y, pixelInset.width, pixelInset.height);
    }

    public class GUIText : GUIElement
    {
        public string text = "";
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    /// <summary>Drawing does nothing here.</summary>
    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static void Label(Rect position, string text) { }
        public static void Box(Rect position, GUIContent content) { }
    }

    public class GUIContent
    {
        public static readonly GUIContent none = new GUIContent();
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) => Host.Print("log: " + message);
        public static void LogWarning(object message, Object context = null) => Host.Print("warning: " + message);
        public static void LogError(object message, Object context = null) => Host.Print("error: " + message);
    }

    /// <summary>Kept for the run.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.GetValueOrDefault(key);
    }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) => Host.pendingLevel = name;
    }
}
