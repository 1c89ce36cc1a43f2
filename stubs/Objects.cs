// Stand-in for the Unity engine: objects, components, transforms and behaviours. Not Unity's code.
using System.Collections;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Clone(original, null, t => { t.position = position; t.rotation = rotation; });

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);

        /// <summary>Destroys the GameObject (or a component's GameObject) at the end of the frame, or t seconds later.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj as GameObject ?? ((Component)obj).gameObject, t);
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, destroyed, awoken, started;
        /// <summary>Host only: a prefab stays outside the scene, and so do its children.</summary>
        public bool isPrefab;
        public string tag = "Untagged";
        public int layer;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy =>
            activeSelf && !isPrefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Adds a component; its serialized UnityEvent fields are made, as Unity's serializer does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            foreach (var field in typeof(T).GetFields())
            {
                if (typeof(UnityEventBase).IsAssignableFrom(field.FieldType) && field.GetValue(component) == null)
                {
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
                }
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public bool CompareTag(string tag) => this.tag == tag;

        /// <summary>An object that becomes active for the first time gets Awake at once, and Start at the next frame.</summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && Engine.loaded)
            {
                Engine.Wake(Engine.Tree(this).ToList());
            }
        }

        public static GameObject Find(string name) => Engine.Active().FirstOrDefault(o => o.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    /// <summary>A child keeps its offset from its parent; scale and rotation are its own.</summary>
    public class Transform : Component
    {
        public Transform parent { get; private set; }
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>Keeps the local position, so the child moves with its new parent.</summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>Runs the routine at once up to its first yield; the frames carry it on.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class Camera : Component
    {
        public static Camera main => Engine.Active().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        /// <summary>Screen units are world units.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public static class Time
    {
        public static float deltaTime, fixedDeltaTime = 0.02f, timeScale = 1, realtimeSinceStartup;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
