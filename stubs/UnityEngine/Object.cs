// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component,
// Behaviour, MonoBehaviour and Transform, with Instantiate and Destroy as Unity defines them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object compares equal to null and converts to false, as in Unity.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Destroys at the end of this frame, or t seconds later; the earliest pending destroy wins.</summary>
        public static void Destroy(Object obj, float t = 0) => Engine.ScheduleDestroy(obj, t);

        /// <summary>Components of the type on active objects, in the order the objects were created.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.Objects.Where(g => g.IsLive && g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();

        public static T Instantiate<T>(T original) where T : Object => Engine.Instantiate(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original, null, true, position, rotation);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, new Type[0]) { }

        /// <summary>A RectTransform among the types becomes the object's transform, as for UI objects.</summary>
        public GameObject(string name, params Type[] componentTypes)
        {
            this.name = name;
            Transform t = componentTypes.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.owner = this;
            components.Add(t);
            Engine.Register(this);
            foreach (Type type in componentTypes)
            {
                if (type != typeof(RectTransform)) AddComponent(type);
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool IsLive => !destroyed && !transform.root.gameObject.isPrefab;

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            // Deactivating here only clears the flag. Unity also calls OnDisable on the object's
            // behaviours when it goes inactive.
            if (value) Engine.AwakeTree(this);
        }

        public Component AddComponent(Type type)
        {
            // The RequireComponent and DisallowMultipleComponent markers are not read here. Unity
            // adds required components and refuses a second disallowed one.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = this;
            components.Add(c);
            if (IsLive && activeInHierarchy) Engine.AwakeComponent(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>Depth first from this object; only active objects are searched.</summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transform, found);
            return found.ToArray();
        }
        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            found.AddRange(t.gameObject.GetComponents<T>());
            foreach (Transform child in t.children) Collect(child, found);
        }

        /// <summary>Finds an active object by name, in the order objects were created.</summary>
        public static GameObject Find(string name) =>
            Engine.Objects.FirstOrDefault(g => g.IsLive && g.name == name && g.activeInHierarchy);
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        /// <summary>
        /// This tag is read-only here. Unity's Component.tag can also be set and then retags the
        /// game object.
        /// </summary>
        public string tag => owner.tag;

        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => owner.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        /// <summary>
        /// Toggling this only flips the flag. Unity calls OnEnable or OnDisable when a
        /// MonoBehaviour's enabled value changes.
        /// </summary>
        public bool enabled { get => isEnabled; set => isEnabled = value; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now; the player loop resumes it later.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>Calls the named method after time seconds and then every repeatRate seconds.</summary>
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.InvokeRepeating(this, methodName, time, repeatRate);
    }

    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
    }

    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPositionValue;
        internal Quaternion localRotationValue = Quaternion.identity;
        internal Vector3 localScaleValue = Vector3.one;
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // A zero quaternion set on a transform becomes identity; any other is normalised.
        static Quaternion Clean(Quaternion q) => Quaternion.Dot(q, q) < 1E-12f ? Quaternion.identity : q.normalized;

        public Vector3 localPosition { get => localPositionValue; set => localPositionValue = value; }
        public Quaternion localRotation { get => localRotationValue; set => localRotationValue = Clean(value); }
        /// <summary>
        /// This property is write-only here. Unity's localScale can also be read.
        /// </summary>
        public Vector3 localScale { set => localScaleValue = value; }
        /// <summary>
        /// This is read-only here. Unity's localEulerAngles can also be set to rotate the
        /// transform.
        /// </summary>
        public Vector3 localEulerAngles => localRotationValue.eulerAngles;

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.TransformPoint(localPositionValue);
            set => localPositionValue = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTransform == null ? localRotationValue : parentTransform.rotation * localRotationValue;
            set => localRotationValue = parentTransform == null ? Clean(value) : Clean(Quaternion.Inverse(parentTransform.rotation) * Clean(value));
        }
        /// <summary>
        /// This is read-only here. Unity's eulerAngles can also be set.
        /// </summary>
        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 lossyScale => parentTransform == null ? localScaleValue : Vector3.Scale(parentTransform.lossyScale, localScaleValue);

        /// <summary>
        /// This is read-only here. Unity's forward can also be set, which turns the transform to
        /// face the given direction.
        /// </summary>
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPositionValue + localRotationValue * Vector3.Scale(localScaleValue, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if (parentTransform != null) point = parentTransform.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(localRotationValue) * (point - localPositionValue);
            return new Vector3(p.x / localScaleValue.x, p.y / localScaleValue.y, p.z / localScaleValue.z);
        }
        public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulers);
            if (relativeTo == Space.Self) localRotation = localRotationValue * q;
            else rotation = q * rotation;
        }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) =>
            Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Vector3 worldAxis = relativeTo == Space.Self ? TransformDirection(axis) : axis;
            rotation = Quaternion.AngleAxis(angle, worldAxis) * rotation;
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? TransformDirection(translation) : translation;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) =>
            Translate(new Vector3(x, y, z), relativeTo);

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            // Only world position and rotation are kept here. Unity also adjusts the local scale
            // so that the world scale stays the same.
            if (worldPositionStays)
            {
                position = p;
                rotation = r;
            }
        }

        /// <summary>Finds a descendant by a path of child names; a trailing slash is ignored.</summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.TrimEnd('/').Split('/'))
            {
                current = current.children.FirstOrDefault(c => c.name == part);
                if (current == null) return null;
            }
            return current;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    // Inspector attributes: plain markers.
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute() { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class HelpURLAttribute : Attribute { public HelpURLAttribute(string url) { } }
}
