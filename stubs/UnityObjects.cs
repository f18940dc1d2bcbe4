// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, the life cycle and
// the frame loop. Unity can't be had here; this plain stand-in does what the game's scripts call.
// Every transform is a RectTransform, so UI and plain objects share one kind.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; } = "";
        internal bool destroyed;

        public static implicit operator bool(Object obj)
        {
            return obj is not null && !obj.destroyed;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the hierarchy and its components' serialized field values; the copy wakes when it
        /// is active under its parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = source.Clone();
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            copy.Enter();
            if (copy.activeInHierarchy)
            {
                copy.Broadcast(true);
            }
            return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
        }

        /// <summary>
        /// Unlike Unity, which destroys at the end of the current frame and also removes a
        /// destroyed component, this stub destroys a GameObject at once and does nothing when given
        /// a component or any other Object.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj && obj is GameObject go)
            {
                go.Kill(true);
            }
        }

        public static void DestroyObject(Object obj)
        {
            Destroy(obj);
        }

        /// <summary>
        /// The stand-in loads no scenes, so every object already lives until it is destroyed.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        // Prefab templates, and copies being built, are not in the scene and never wake.
        internal bool template;
        bool active = true;

        public Transform transform { get; }

        public GameObject gameObject => this;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, false)
        {
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
            if (!template)
            {
                scene.Add(this);
            }
            Engine.Attach();
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !template && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy)
            {
                Broadcast(value);
            }
        }

        /// <summary>
        /// Awake (once) and OnEnable, or OnDisable, component by component, then the active children.
        /// </summary>
        internal void Broadcast(bool enable)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                if (enable)
                {
                    behaviour.Enable();
                }
                else
                {
                    behaviour.Disable();
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                if (child.gameObject.active)
                {
                    child.gameObject.Broadcast(enable);
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return transform;
            }
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(required.m_Type0) == null)
                {
                    AddComponent(required.m_Type0);
                }
            }
            Component component = (Component)Activator.CreateInstance(type);
            Serializer.FillEmpty(component);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
            {
                behaviour.Enable();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        /// <summary>
        /// Finds an active object by path from a root, such as "Canvas_talk/Root".
        /// </summary>
        public static GameObject Find(string path)
        {
            // Unlike Unity, whose GameObject.Find matches a name without a slash against active
            // objects at any depth, this stub matches the first part only against root objects, so
            // Find("Root") finds no child named Root.
            string[] parts = path.Split('/', 2);
            foreach (GameObject root in scene.ToList())
            {
                if (root.transform.parent == null && root.name == parts[0] && root.activeInHierarchy)
                {
                    Transform found = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                    if (found != null && found.gameObject.activeInHierarchy)
                    {
                        return found.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Calls the method of that name, at any access level, on every behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // Unity sends no message to an inactive object and by default logs an error when no
            // behaviour has the method; this stub calls it on inactive objects too and stays
            // silent when none has it.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name, true) { active = active };
            copy.transform.CopyFrom(transform);
            foreach (Component component in components.Where(c => !(c is Transform)))
            {
                Serializer.Copy(component, copy.GetComponent(component.GetType()) ?? copy.AddComponent(component.GetType()));
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Clone().transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal void Enter()
        {
            template = false;
            scene.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Enter();
            }
        }

        internal void Kill(bool detach)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Disable();
                if (behaviour.awoken)
                {
                    behaviour.Call("OnDestroy");
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Kill(false);
            }
            components.ForEach(c => c.destroyed = true);
            destroyed = true;
            scene.Remove(this);
            if (detach)
            {
                transform.parent?.children.Remove(transform);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    /// <summary>
    /// Unity's Behaviour has an enabled property; this one has none, so a behaviour cannot be
    /// switched off alone and its OnEnable and OnDisable follow only its object's activity.
    /// </summary>
    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly ConcurrentDictionary<(Type, string), MethodInfo> methods = new ConcurrentDictionary<(Type, string), MethodInfo>();
        internal bool awoken, started, live;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (!live && !destroyed && gameObject.activeInHierarchy)
            {
                live = true;
                Call("OnEnable");
            }
        }

        internal void Disable()
        {
            if (live)
            {
                live = false;
                Call("OnDisable");
            }
        }

        /// <summary>
        /// Finds the method by name at any access level, base classes included; an exception is
        /// logged, as Unity logs it, and the frame goes on.
        /// </summary>
        internal void Call(string name, params object[] args)
        {
            MethodInfo method = methods.GetOrAdd((GetType(), name + args.Length), key =>
            {
                for (Type type = key.Item1; type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    MethodInfo found = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                    if (found != null)
                    {
                        return found;
                    }
                }
                return null;
            });
            try
            {
                method?.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get; set; }

        /// <summary>
        /// The parent's position plus localPosition (no rotation or scale is applied).
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // For a root object Unity gives its index among the scene's root objects; this stub
            // gives 0 for every root.
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string part in path.Split('/'))
            {
                found = found.children.FirstOrDefault(c => c.gameObject.name == part);
                if (found == null)
                {
                    return null;
                }
            }
            return found;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
            // Unity also keeps world rotation and scale when worldPositionStays is true; this stub
            // keeps only the position and leaves localScale and localEulerAngles unchanged.
            if (worldPositionStays)
            {
                position = world;
            }
            if (was != gameObject.activeInHierarchy)
            {
                gameObject.Broadcast(!was);
            }
        }

        internal virtual void CopyFrom(Transform other)
        {
            localPosition = other.localPosition;
            localScale = other.localScale;
            localEulerAngles = other.localEulerAngles;
        }
    }

    public struct Rect
    {
        public float width, height;
    }

    public class RectTransform : Transform
    {
        /// <summary>
        /// Unity computes rect from the anchors and size and gives it no setter; here it is a
        /// stored value that the scripts may set and that nothing recomputes.
        /// </summary>
        public Rect rect { get; set; }

        internal override void CopyFrom(Transform other)
        {
            base.CopyFrom(other);
            rect = ((RectTransform)other).rect;
        }
    }

    /// <summary>
    /// The stand-in's own API for the host (the example, tests): run one frame, or frames for some
    /// seconds or until a condition holds. The thread that runs frames gets a SynchronizationContext
    /// whose posts run at the next frame, so code after an await goes on in the frame loop.
    /// </summary>
    public static class Engine
    {
        class FrameContext : SynchronizationContext
        {
            internal readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue((d, state));
            }

            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        static readonly FrameContext context = new FrameContext();
        static readonly Stopwatch clock = Stopwatch.StartNew();
        static double last;

        internal static void Attach()
        {
            if (SynchronizationContext.Current != context)
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        /// <summary>
        /// Runs the action at the start of the next frame.
        /// </summary>
        internal static void NextFrame(Action action)
        {
            context.Post(_ => action(), null);
        }

        public static void Frame()
        {
            Attach();
            double now = clock.Elapsed.TotalSeconds;
            // As in Unity, one frame counts at most a third of a second.
            Time.deltaTime = (float)Math.Min(now - last, 1 / 3.0);
            last = now;
            for (int n = context.queue.Count; n > 0 && context.queue.TryDequeue(out var post); n--)
            {
                try
                {
                    post.Item1(post.Item2);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            List<MonoBehaviour> behaviours = GameObject.scene.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            // Unlike Unity, no FixedUpdate, LateUpdate or coroutines run: a frame here is the
            // queued posts, then Start, then Update.
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.live && b.started))
            {
                behaviour.Call("Update");
            }
        }

        public static void Run(float seconds)
        {
            double end = clock.Elapsed.TotalSeconds + seconds;
            RunUntil(() => clock.Elapsed.TotalSeconds >= end, seconds + 1);
        }

        /// <summary>
        /// Runs frames, about a hundred a second, until done holds after one; false when the timeout
        /// came first. The host's time between runs is no frame's time.
        /// </summary>
        public static bool RunUntil(Func<bool> done, float timeoutSeconds = 10)
        {
            double end = clock.Elapsed.TotalSeconds + timeoutSeconds;
            last = clock.Elapsed.TotalSeconds;
            while (true)
            {
                Frame();
                if (done())
                {
                    return true;
                }
                if (clock.Elapsed.TotalSeconds > end)
                {
                    return false;
                }
                Thread.Sleep(10);
            }
        }
    }
}
