// Stand-in for the Unity engine core (UnityEngine), which can't be had here: objects and components,
// messages found by reflection, coroutines, and the frame that Unity's player plays (Engine.Frame).
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        bool destroyed;
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        /// <summary>
        /// Destroy takes effect at once here, so the object tests false straight after, whereas
        /// Unity destroys it at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) { if ((object)obj != null) obj.destroyed = true; }
    }

    public class GameObject : Object
    {
        public string name;
        public Transform transform;
        public bool activeSelf = true;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (components.Find(required.type.IsInstanceOfType) == null) AddComponent(required.type);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            // A RectTransform takes the place of the Transform, as in Unity.
            if (component is Transform t) { components.Remove(transform); transform = t; }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            bool was = activeSelf;
            activeSelf = value;
            // Only OnDisable is sent here; activating sends no OnEnable, as Unity would.
            if (was && !value) Engine.Send(this, "OnDisable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public class WaitForEndOfFrame { }

    public class WaitUntil
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    /// <summary>The world and its frame: what Unity's player loop does for the scripts.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>
        /// Coroutines sit in one global list, so they keep running after their object is
        /// deactivated, unlike Unity, which stops them.
        /// </summary>
        public static readonly List<IEnumerator> coroutines = new List<IEnumerator>();

        internal static void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) coroutines.Add(routine);
        }

        /// <summary>Starts new behaviours, resumes coroutines, then renders each camera.</summary>
        public static void Frame()
        {
            var behaviours = objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>());
            foreach (var b in behaviours.Where(b => !b.started).ToList())
            {
                b.started = true;
                Send(b, "Start");
            }
            // A WaitForEndOfFrame yield resumes in the next frame's coroutine step, before that
            // frame renders, not at the end of the current frame as in Unity.
            foreach (var routine in coroutines.ToList())
                if (!(routine.Current is WaitUntil wait && !wait.predicate()) && !routine.MoveNext())
                    coroutines.Remove(routine);
            foreach (var cam in Camera.all.ToList()) cam.Render();
            // Once the frame is drawn, the screen is the active target again.
            RenderTexture.active = null;
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        static void Send(MonoBehaviour target, string message, params object[] args) =>
            target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public record struct Vector2(float x, float y)
    {
        public static Vector2 zero => default;
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(Vector3 euler) => new Quaternion(euler);
    }

    public record struct Rect(float x, float y, float width, float height);

    public enum DeviceOrientation { Unknown, Portrait, LandscapeLeft, LandscapeRight }

    /// <summary>The phone's state, set by the host.</summary>
    public static class Input
    {
        public static DeviceOrientation deviceOrientation;
    }

    public static class Screen
    {
        public static int width, height;
        public static float dpi;
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateTempSubdirectory("persistentData").FullName;
        public static bool runInBackground;
    }
}
