// Stand-in only, no Unity API: what Unity's player does for the game and has no public call for.
// The host (the example, the tests) registers scene builders, sets each frame's input and steps
// frames: Start, Update, coroutines, physics, destruction and scene loads, in Unity's order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<Object> Doomed = new List<Object>();
        internal static string pendingLevel;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Takes the object and its children out of the scene: a prefab is not found, updated or hit.</summary>
        public static GameObject Prefab(GameObject prefab)
        {
            Objects.Remove(prefab);
            foreach (Transform child in prefab.transform)
                Prefab(child.gameObject);
            return prefab;
        }

        /// <summary>The fingers on the screen in the next frame.</summary>
        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        /// <summary>The mouse in the next frame: its position and whether the left button is down.</summary>
        public static void SetMouse(Vector3 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.mouseDown = pressed && !Input.mouse;
            Input.mouseUp = !pressed && Input.mouse;
            Input.mouse = pressed;
        }

        public static void Frame()
        {
            Time.deltaTime = Time.frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Time.frameTime;

            var scripts = Object.FindObjectsOfType<MonoBehaviour>();
            // In this stub, Start runs for an enabled script even when its object is inactive;
            // Unity calls Start only once the object is active as well.
            foreach (var script in scripts.Where(s => !s.started && s.enabled && !s.destroyed))
            {
                script.started = true;
                if (Call(script, "Start") is IEnumerator routine)
                    script.StartCoroutine(routine);
            }
            foreach (var script in scripts.Where(s => s.started && s.enabled && !s.destroyed && s.gameObject.activeInHierarchy))
                Call(script, "Update");
            foreach (var coroutine in Coroutines.ToList())
                coroutine.Step();
            Coroutines.RemoveAll(c => c.done);
            StepPhysics();

            foreach (var doomed in Doomed.ToList())
                Kill(doomed);
            Doomed.Clear();
            // Touches and the mouse's press and release last one frame here, so input must be set
            // again for each frame. In Unity, a held finger stays in Input.touches until it is
            // lifted.
            Input.touches = new Touch[0];
            Input.mouseDown = Input.mouseUp = false;
            if (pendingLevel != null)
                Load();
        }

        /// <summary>Destroys every object, the kept ones too, and starts the clock and PlayerPrefs anew.</summary>
        public static void Reset()
        {
            foreach (var gameObject in Objects.ToList())
                Kill(gameObject);
            Coroutines.Clear();
            Doomed.Clear();
            PlayerPrefs.values.Clear();
            pendingLevel = Application.loadedLevelName = null;
            Time.time = Time.realtimeSinceStartup = 0;
            Time.timeScale = 1;
            SetMouse(Vector3.zero, false);
            Input.touches = new Touch[0];
        }

        internal static void Print(string line) => Console.WriteLine(line);

        /// <summary>Calls the named method with these arguments, if the object has it.</summary>
        internal static object Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method?.Invoke(target, args);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            var components = original.components.Where(c => !(c is Transform)).Select(c => c.Copy()).ToList();
            foreach (var component in components)
            {
                component.gameObject = copy;
                copy.components.Add(component);
            }
            foreach (Transform child in original.transform)
                Clone(child.gameObject, copy.transform);
            foreach (var component in components)
                Call(component, "Awake");
            return copy;
        }

        static void Load()
        {
            var level = pendingLevel;
            pendingLevel = null;
            if (!scenes.TryGetValue(level, out var build))
            {
                Debug.LogError("Level '" + level + "' couldn't be loaded");
                return;
            }
            foreach (var gameObject in Objects.Where(g => !g.kept && g.transform.parent == null).ToList())
                Kill(gameObject);
            Application.loadedLevelName = level;
            build();
        }

        static void Kill(Object doomed)
        {
            if (doomed is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var gameObject = (GameObject) doomed;
            foreach (Transform child in gameObject.transform)
                Kill(child.gameObject);
            gameObject.transform.parent = null;
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
            Objects.Remove(gameObject);
        }

        /// <summary>Moves the rigid bodies, then sends OnCollisionEnter to both objects of each pair of boxes that begin to overlap.</summary>
        static void StepPhysics()
        {
            // Unity's physics steps on a fixed timestep and pushes colliding bodies apart. This
            // stub moves each body once per frame by velocity and gravity, tests only box
            // colliders, and reports overlaps without resolving them.
            foreach (var body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.useGravity)
                    body.velocity += Physics.gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
            }
            var boxes = Object.FindObjectsOfType<BoxCollider>();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (var i = 0; i < boxes.Length; i++)
                for (var j = i + 1; j < boxes.Length; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!(a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) || !a.Overlaps(b))
                        continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                        continue;
                    var contact = new ContactPoint { point = (Vector3.Max(a.min, b.min) + Vector3.Min(a.max, b.max)) / 2 };
                    a.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = b.gameObject, contacts = new[] { contact } });
                    b.gameObject.SendMessage("OnCollisionEnter", new Collision { gameObject = a.gameObject, contacts = new[] { contact } });
                }
            touching = now;
        }
    }
}
