// Stand-in for the Unity engine's player loop (UnityEngine). Unity has no such public class: this is
// the host's side of the stand-in, which the example and the tests call in place of the editor.
// Each Frame() runs, in order: Start for new components, FixedUpdate and the physics step, Update,
// coroutines and InvokeRepeating, the animators' states and OnAnimatorIK, LateUpdate, OnGUI, and the
// destroys that are due. Components run in the order they were added, objects in the order they
// were created. Prefabs are templates and never run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<Object, float> pendingDestroy = new Dictionary<Object, float>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour owner, MethodInfo method, float next, float rate)> invokes =
            new List<(MonoBehaviour, MethodInfo, float, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> copiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static IEnumerable<GameObject> Objects => objects;

        /// <summary>Empties the world and sets the frame time; Mirror's state is cleared with it.</summary>
        public static void Reset(float frameTime = 0.02f)
        {
            foreach (GameObject g in objects) g.destroyed = true;
            objects.Clear();
            pendingDestroy.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.Reset(frameTime);
            Input.Reset();
            Random.InitState(0);
            Mirror.NetworkServer.Reset();
        }

        /// <summary>A new root object that is a template: it never runs, is never found and is never hit.</summary>
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.isPrefab = true;
            return prefab;
        }

        internal static void Register(GameObject g) => objects.Add(g);

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance();
            // Components created while Start runs get their own Start in the same frame.
            while (true)
            {
                var pending = Live().OfType<MonoBehaviour>().Where(m => !m.started && Runs(m)).ToList();
                if (pending.Count == 0) break;
                foreach (MonoBehaviour m in pending)
                {
                    if (m.started || !Runs(m)) continue;
                    m.started = true;
                    Send(m, "Start");
                }
            }
            // FixedUpdate and the physics step run exactly once per Frame, with the frame's
            // deltaTime. Unity instead runs them zero or more times per frame, at
            // Time.fixedDeltaTime.
            Broadcast("FixedUpdate");
            Physics.Step(Time.deltaTime);
            Broadcast("Update");
            RunCoroutines();
            RunInvokes();
            foreach (Animator animator in Live().OfType<Animator>().ToList())
            {
                if (!animator.enabled || !animator.gameObject.activeInHierarchy) continue;
                animator.Step(Time.deltaTime);
                foreach (MonoBehaviour m in animator.gameObject.GetComponents<MonoBehaviour>())
                {
                    // OnAnimatorIK goes to every started script on an enabled animator's object,
                    // always with layer 0. Unity calls it only for layers that have the IK pass
                    // turned on.
                    if (m.started && Runs(m)) Send(m, "OnAnimatorIK", 0);
                }
            }
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame, while Unity sends it once per GUI event, so at least
            // layout and repaint.
            Broadcast("OnGUI");
            DestroyDue();
            Input.EndFrame();
        }

        // Components of live, active objects, in creation order.
        static IEnumerable<Component> Live() =>
            objects.ToList().Where(g => g.IsLive && g.activeInHierarchy).SelectMany(g => g.components.ToList());

        static bool Runs(MonoBehaviour m) => !m.destroyed && m.enabled && m.awoken && m.gameObject.IsLive && m.gameObject.activeInHierarchy;

        static void Broadcast(string message)
        {
            foreach (Component c in Live().ToList())
            {
                if (c is MonoBehaviour m && m.started && Runs(m)) Send(m, message);
            }
        }

        /// <summary>Calls a message found on the class or any base class, private or not; an exception is logged and the loop goes on.</summary>
        internal static void Send(object target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
            }
            return messages[(type, message)] = found;
        }

        internal static void AwakeComponent(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            // Only Awake is sent here, with no OnEnable after it. Unity calls OnEnable right after
            // Awake for an enabled behaviour.
            if (c is MonoBehaviour) Send(c, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            if (!g.IsLive || !g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) AwakeComponent(c);
            foreach (Transform child in g.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            float due = Time.time + delay;
            if (!pendingDestroy.TryGetValue(obj, out float current) || due < current) pendingDestroy[obj] = due;
        }

        static void DestroyDue()
        {
            foreach (var item in pendingDestroy.Where(p => p.Value <= Time.time + 1E-4f).ToList())
            {
                pendingDestroy.Remove(item.Key);
                // Only GameObjects are destroyed: a component given to Destroy is dropped from the
                // list but stays on its object, unlike Unity, which removes it. No OnDisable or
                // OnDestroy is sent either.
                if (item.Key is GameObject g) DestroyObject(g);
            }
        }

        static void DestroyObject(GameObject g)
        {
            if (g.destroyed) return;
            g.transform.SetParent(null, false);
            foreach (Transform t in Descendants(g.transform).ToList())
            {
                t.gameObject.destroyed = true;
                foreach (Component c in t.gameObject.components) c.destroyed = true;
                objects.Remove(t.gameObject);
            }
        }

        static IEnumerable<Transform> Descendants(Transform t) =>
            new[] { t }.Concat(t.children.ToList().SelectMany(Descendants));

        internal static T Instantiate<T>(T original, Transform parent, bool place, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source.transform, parent, map);
            copy.name = source.name + "(Clone)";
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            Type[] kind = source is RectTransform ? new[] { typeof(RectTransform) } : new Type[0];
            var g = new GameObject(source.name, kind) { tag = source.gameObject.tag, layer = source.gameObject.layer };
            g.active = source.gameObject.active;
            map[source.gameObject] = g;
            map[source] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPositionValue = source.localPositionValue;
            g.transform.localRotationValue = source.localRotationValue;
            g.transform.localScaleValue = source.localScaleValue;
            if (source is RectTransform rect) ((RectTransform)g.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.gameObject.components.Skip(1).Where(c => !c.destroyed))
            {
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.owner = g;
                g.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.children.ToList()) CloneTree(child, g.transform, map);
            return g;
        }

        // Public and [SerializeField] fields are copied as Unity serialises them; the engine's own
        // components copy all their state. References into the copied hierarchy point into the copy.
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
            foreach (FieldInfo field in FieldsToCopy(from.GetType()))
            {
                if (TryCopy(field.GetValue(from), map, out object value)) field.SetValue(to, value);
            }
        }

        static FieldInfo[] FieldsToCopy(Type type)
        {
            if (copiedFields.TryGetValue(type, out FieldInfo[] found)) return found;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField)))));
            }
            return copiedFields[type] = fields.ToArray();
        }

        static bool TryCopy(object value, Dictionary<Object, Object> map, out object copy)
        {
            copy = value;
            switch (value)
            {
                case null:
                case string _:
                    return true;
                case Object o:
                    copy = map.TryGetValue(o, out Object mapped) ? mapped : o;
                    return true;
                case Array array:
                    var newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++)
                    {
                        if (TryCopy(array.GetValue(i), map, out object element)) newArray.SetValue(element, i);
                    }
                    copy = newArray;
                    return true;
            }
            Type type = value.GetType();
            if (type.IsValueType) return true;
            // A List or other [Serializable] class keeps its state in private fields, so it comes
            // out as a new empty instance. Only public and [SerializeField] fields of types
            // outside this assembly are copied, whereas Unity copies a List's elements.
            if (!type.IsDefined(typeof(SerializableAttribute), false)) return false;
            copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        // A routine goes on a frame after each yield; a web request it yields is already answered.
        static void RunCoroutines()
        {
            foreach (Coroutine coroutine in coroutines.ToList()) Resume(coroutine);
        }

        static void Resume(Coroutine coroutine)
        {
            try
            {
                // The yielded value is never read, so a WaitForSeconds or a nested routine waits
                // one frame here. A routine also goes on while its object is inactive. Unity
                // honours the wait and stops the routines of a deactivated object.
                if (!coroutine.owner.destroyed && coroutine.routine.MoveNext()) return;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            coroutines.Remove(coroutine);
        }

        internal static void InvokeRepeating(MonoBehaviour owner, string methodName, float time, float rate)
        {
            MethodInfo method = FindMessage(owner.GetType(), methodName);
            invokes.Add((owner, method, Time.time + time, rate));
        }

        static void RunInvokes()
        {
            for (int i = 0; i < invokes.Count; i++)
            {
                var invoke = invokes[i];
                if (invoke.owner.destroyed || invoke.next > Time.time + 1E-4f || !Runs(invoke.owner)) continue;
                invokes[i] = (invoke.owner, invoke.method, invoke.next + invoke.rate, invoke.rate);
                Send(invoke.owner, invoke.method.Name);
            }
        }
    }
}
