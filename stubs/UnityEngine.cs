// Stand-in for the Unity engine (UnityEngine): not the engine, only the part of its API that the
// game's scripts call, so that they run on .NET. There is no renderer, physics or Unity scene
// loading. EngineHost is the stand-in's own driver for a host program, not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, NotEditable = 8 }

    public class Object
    {
        public string name { get; set; }
        public HideFlags hideFlags { get; set; }

        // A null argument does nothing; the object goes at the end of the frame.
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                EngineHost.destroyed.Add(obj);
            }
        }

        // Only blank placeholder prefabs exist, so a clone is a new blank placeholder.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject clone = new GameObject(original.name + "(Clone)");
            // A T other than GameObject fails here, unlike Unity, which clones the component's
            // whole object and returns the copy's component.
            clone.placeholder = (original as GameObject).placeholder;
            return clone as T;
        }

        // The stand-in never loads a Unity scene, so every object already survives.
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return EngineHost.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<T>()).ToArray();
        }
    }

    public class GameObject : Object
    {
        internal bool placeholder;
        internal bool destroyed;
        internal List<Component> components = new List<Component>();
        private bool mActive = true;

        public GameObject(string name) : this(name, new Type[0])
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            EngineHost.objects.Add(this);
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
            {
                AddComponent(type);
            }
        }

        public Transform transform { get; private set; }
        public int layer { get; set; }
        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get { return mActive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            // No OnEnable or OnDisable message is sent, unlike Unity.
            mActive = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null)
            {
                EngineHost.behaviours.Add(behaviour);
                // Awake runs even on an inactive object, where Unity waits until the object is
                // first active.
                behaviour.Call("Awake");
            }
            return component;
        }

        // On a placeholder object a missing component is added, as if the prefab had it.
        public T GetComponent<T>() where T : Component
        {
            T component = GetComponents<T>().FirstOrDefault();
            return component == null && placeholder ? AddComponent<T>() : component;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return components.OfType<T>().ToArray();
        }

        public static GameObject Find(string name)
        {
            return EngineHost.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        public void SendMessage(string methodName)
        {
            MonoBehaviour[] receivers = GetComponents<MonoBehaviour>().Where(b => b.Call(methodName)).ToArray();
            if (receivers.Length == 0)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        // Calls the message method of that name, if the script has one.
        internal bool Call(string method)
        {
            MethodInfo info = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (info != null)
            {
                info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return info != null;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine(this, routine);
            EngineHost.coroutines.Add(coroutine);
            // An inactive owner does not stop the start, unlike Unity, which logs an error and
            // runs nothing.
            if (!coroutine.Resume())
            {
                EngineHost.coroutines.Remove(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            EngineHost.coroutines.Remove(routine);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        private IEnumerator mRoutine;
        private int mFrame = -1;
        private double mResumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            mRoutine = routine;
        }

        // Runs the routine to its next yield once that yield's wait is over; false when it ends.
        internal bool Resume()
        {
            if (mFrame == EngineHost.frame || EngineHost.time < mResumeAt)
            {
                return true;
            }
            mFrame = EngineHost.frame;
            if (!mRoutine.MoveNext())
            {
                return false;
            }
            // Any other yielded value, a Coroutine or nested IEnumerator included, waits one
            // frame, where Unity waits for that routine to finish.
            WaitForSeconds wait = mRoutine.Current as WaitForSeconds;
            mResumeAt = EngineHost.time + (wait != null ? wait.seconds : 0);
            return true;
        }
    }

    public class Transform : Component
    {
        private Vector3 mLocalPosition;
        private List<Transform> mChildren = new List<Transform>();

        public Transform parent { get; private set; }
        /// <summary>
        /// Kept as is whatever the parent does, unlike Unity, where a child turns with its parent.
        /// </summary>
        public Quaternion rotation { get; set; } = Quaternion.identity;
        internal Transform[] children { get { return mChildren.ToArray(); } }

        public Vector3 position
        {
            // Only offsets add up: the parent's rotation and scale are not applied, unlike Unity.
            get { return parent == null ? mLocalPosition : parent.position + mLocalPosition; }
            set { mLocalPosition = parent == null ? value : value - parent.position; }
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (this.parent != null)
            {
                this.parent.mChildren.Remove(this);
            }
            this.parent = parent;
            if (parent != null)
            {
                parent.mChildren.Add(this);
            }
            if (worldPositionStays)
            {
                position = world;
            }
        }

        // On a placeholder object a missing child is made blank, as if the prefab had it.
        public Transform Find(string name)
        {
            // Only a direct child's exact name matches; Unity also takes a path such as a/b.
            Transform child = mChildren.FirstOrDefault(c => c.gameObject.name == name);
            if (child == null && gameObject.placeholder)
            {
                GameObject blank = new GameObject(name, typeof(RectTransform));
                blank.placeholder = true;
                child = blank.transform;
                child.SetParent(this, false);
            }
            return child;
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 offsetMin { get; set; }
        public Vector2 offsetMax { get; set; }

        // A canvas is as large as its scaler's reference resolution; any other rect is worked
        // out from its parent's rect, its anchors and its offsets.
        public Rect rect
        {
            get
            {
                UI.CanvasScaler scaler = gameObject.GetComponents<UI.CanvasScaler>().FirstOrDefault();
                Vector2 size;
                if (scaler != null)
                {
                    size = scaler.referenceResolution;
                }
                else
                {
                    RectTransform rectParent = parent as RectTransform;
                    Rect area = rectParent != null ? rectParent.rect : new Rect(0, 0, 0, 0);
                    size = new Vector2(area.width * (anchorMax.x - anchorMin.x), area.height * (anchorMax.y - anchorMin.y)) + offsetMax - offsetMin;
                }
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }

    /// <summary>
    /// The stand-in's own driver (not a Unity API): a host advances the frames and puts the
    /// pointer down, as the engine does for a game.
    /// </summary>
    public static class EngineHost
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Object> destroyed = new List<Object>();
        internal static int frame;
        internal static double time;
        internal static bool pointerDown;
        internal static GameObject pointerOver;
        private static bool mPress;

        /// <summary>
        /// The pointer goes down in the next frame, on the given UI object or on none.
        /// </summary>
        public static void Press(GameObject over)
        {
            mPress = true;
            pointerOver = over;
        }

        /// <summary>
        /// One frame: new scripts start, active ones update, coroutines resume, destroyed
        /// objects go.
        /// </summary>
        public static void Step(float seconds)
        {
            frame++;
            time += seconds;
            Time.deltaTime = seconds;
            pointerDown = mPress;
            mPress = false;
            foreach (MonoBehaviour behaviour in behaviours.Where(Runs).ToArray())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => b.started && Runs(b)).ToArray())
            {
                behaviour.Call("Update");
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                // A routine stops only when its owner's object is destroyed; Unity also stops it
                // when the object is deactivated.
                if (coroutines.Contains(coroutine) && (coroutine.owner.gameObject.destroyed || !coroutine.Resume()))
                {
                    coroutines.Remove(coroutine);
                }
            }
            pointerDown = false;
            Object[] gone = destroyed.ToArray();
            destroyed.Clear();
            foreach (Object obj in gone)
            {
                Remove(obj);
            }
        }

        private static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy && !behaviour.gameObject.destroyed;
        }

        private static void Remove(Object obj)
        {
            GameObject gameObject = obj as GameObject;
            if (gameObject == null)
            {
                Component component = (Component)obj;
                component.gameObject.components.Remove(component);
                if (component is MonoBehaviour behaviour && behaviours.Remove(behaviour))
                {
                    behaviour.Call("OnDestroy");
                }
                return;
            }
            if (gameObject.destroyed)
            {
                return;
            }
            gameObject.destroyed = true;
            objects.Remove(gameObject);
            gameObject.transform.SetParent(null);
            foreach (Transform child in gameObject.transform.children)
            {
                Remove(child.gameObject);
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Remove(behaviour);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && EngineHost.pointerDown;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run draws the same numbers, unlike Unity, which seeds its
        /// generator differently at each start.
        /// </summary>
        private static System.Random mRandom = new System.Random(0);

        /// <summary>
        /// Values lie in 0 to 1 with 1 left out, so Range(float) never gives max; Unity includes
        /// both ends.
        /// </summary>
        public static float value { get { return (float)mRandom.NextDouble(); } }

        public static void InitState(int seed)
        {
            mRandom = new System.Random(seed);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }

        // The max is left out; an empty range gives min.
        public static int Range(int min, int max)
        {
            return max <= min ? min : mRandom.Next(min, max);
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed value, where Unity reports the device's model.
        /// </summary>
        public static string deviceModel { get { return "EngineHost"; } }
    }

    public class AnimationCurve
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenuAttribute : Attribute
    {
        public ContextMenuAttribute(string itemName)
        {
        }
    }
}
