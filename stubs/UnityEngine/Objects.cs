// Stand-in for the Unity engine, not the engine: objects, components and transforms, with the
// lifecycle messages (Awake, OnEnable, OnDisable, OnDestroy) sent as Unity sends them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        public static T Instantiate<T>(T original) where T : Object => StandIn.Copy(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => StandIn.Copy(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            StandIn.Copy(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            StandIn.Copy(original, parent, position, rotation);

        /// <summary>Destroys the object at the end of the frame, or after t seconds of game time.</summary>
        public static void Destroy(Object obj, float t = 0) => StandIn.doomed.Add((obj, Time.time + t));
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => StandIn.DestroyNow(obj);

        public static T FindObjectOfType<T>() where T : Object =>
            StandIn.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, destroyed;
        /// <summary>
        /// Any string is accepted here, unlike Unity, where setting a tag that is not defined in
        /// the project throws.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            StandIn.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            StandIn.Refresh(this);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            c.gameObject = this;
            StandIn.FillSerialized(c);
            components.Add(c);
            StandIn.Refresh(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>Self first, then children, on active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            T found = activeInHierarchy ? GetComponent<T>() : default;
            foreach (Transform child in transform.children)
                if (found == null) found = child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public bool CompareTag(string t) => tag == t;

        /// <summary>Calls the named method, whatever its access, on each MonoBehaviour of this object, if it is active.</summary>
        public void SendMessage(string methodName, object value)
        {
            if (!activeInHierarchy) return;
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) StandIn.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.CompareTag(t);
    }

    /// <summary>World pose only: moving a parent does not carry its children.</summary>
    public class Transform : Component
    {
        Quaternion rot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = Vector3.one;

        internal Transform() { }

        /// <summary>A zero quaternion, such as default(Quaternion), is taken as no rotation.</summary>
        public Quaternion rotation
        {
            get => rot;
            set => rot = value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0 ? Quaternion.identity : value;
        }
        public Vector3 eulerAngles { get => rot.eulerAngles; set => rot = Quaternion.Euler(value); }
        public Vector3 up => rot * Vector3.up;
        public Vector3 forward => rot * Vector3.forward;
        public Vector3 right => rot * Vector3.right;
        public Vector3 TransformDirection(Vector3 direction) => rot * direction;
        public void Translate(Vector3 translation) => position += rot * translation;
        public void Rotate(Vector3 eulers) => rot = rot * Quaternion.Euler(eulers);
        public void Rotate(Vector3 axis, float angle) => rot = rot * Quaternion.AngleAxis(angle, axis);

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                StandIn.Refresh(gameObject);
            }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { isEnabled = value; if (gameObject != null) StandIn.Refresh(gameObject); }
        }
        internal void SetEnabledQuietly(bool value) => isEnabled = value;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        /// <summary>Runs the named IEnumerator method at once up to its first yield.</summary>
        public void StartCoroutine(string methodName) => StandIn.StartCoroutine(this, methodName);
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Only the constructor runs, unlike Unity, which calls Awake and OnEnable on a
        /// ScriptableObject it creates this way.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
    }
}
