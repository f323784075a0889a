// Stand-in for the Unity engine's object model: GameObject, Transform, components, the
// MonoBehaviour lifecycle (Awake, Start, Update, Invoke) and Instantiate, driven by one frame call
// that the host program makes. Written for this game's scripts; it is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;

        public virtual string name { get; set; }

        /// <summary>
        /// Only a GameObject is cloned here, because the argument is cast to GameObject. Unity also
        /// accepts a component, clones its object and returns the clone's matching component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)(Object)Engine.Instantiate(original as GameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.Join(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes and Awake may run. No OnEnable or OnDisable message is ever sent,
        /// unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy)
                Engine.Wake(this);
        }

        public T GetComponent<T>() where T : class
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return GetComponentsInChildren<T>(false).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                found.AddRange(components.OfType<T>());
                foreach (Transform child in transform.children)
                    found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
            }
            return found.ToArray();
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        internal Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(c => require.m_Type0.IsInstanceOfType(c)))
                    AddComponent(require.m_Type0);
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy)
                Engine.Wake(behaviour);
            return component;
        }

        /// <summary>
        /// Finds an active object by name or path. A path without a leading "/" may start at any
        /// depth of the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.objects)
            {
                if (!go.activeInHierarchy)
                    continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0 && (!rooted || t == null))
                    return go;
            }
            return null;
        }

        /// <summary>
        /// Any tag string is accepted here, and one that matches nothing gives an empty array.
        /// Unity throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class => gameObject.GetComponentsInChildren<T>(includeInactive);
    }

    /// <summary>
    /// 2D transform: the world position adds up the parents' local positions; rotation is the
    /// angle about z, kept in [0, 360).
    /// </summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal float angle;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        /// <summary>
        /// The local position is kept, so the world position shifts with the new parent. Unity's
        /// SetParent keeps the world position by default.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                    return null;
            }
            return t;
        }

        /// <summary>
        /// Only the parents' local positions are added up. Parent rotation and scale are ignored,
        /// unlike Unity.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Quaternion rotation
        {
            // Only the rotation about z is kept, and there is no getter. Unity stores and returns
            // the full 3D rotation.
            set => angle = Wrap(Math.Atan2(value.z, value.w) * 360 / Math.PI);
        }

        /// <summary>
        /// x and y always read as 0 and are dropped when set, unlike Unity's full Euler angles.
        /// </summary>
        public Vector3 eulerAngles { get => new Vector3(0, 0, angle); set => angle = Wrap(value.z); }
        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public Vector3 up
        {
            get => new Vector3(-(float)Math.Sin(angle * Math.PI / 180), (float)Math.Cos(angle * Math.PI / 180), 0);
            set => angle = Wrap(Math.Atan2(-value.x, value.y) * 180 / Math.PI);
        }

        static float Wrap(double degrees)
        {
            return (float)(((degrees % 360) + 360) % 360);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            Engine.Invoke(this, methodName, time);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;

        public RequireComponent(Type requiredComponent)
        {
            m_Type0 = requiredComponent;
        }
    }

    /// <summary>
    /// The host's side of the engine: the scene's objects, loading, and one call per frame that
    /// runs pending Awake and Start, Update, due Invokes and the physics step.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static double time;
        static bool running;
        static long invokeCount;
        static readonly List<(double due, long order, MonoBehaviour target, string method)> invokes = new List<(double, long, MonoBehaviour, string)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Empties the scene, so that a new one can be built and loaded.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            Physics.contacts.Clear();
            Resources.prefabs.Clear();
            running = false;
            time = 0;
            Input.mouseHeld = false;
        }

        /// <summary>Starts the scene that the host has built: every active behaviour wakes.</summary>
        public static void Load()
        {
            running = true;
            foreach (GameObject go in objects.Where(go => go.transform.parent == null && go.activeInHierarchy).ToList())
                Wake(go);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
            {
                Wake(behaviour);
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in ActiveBehaviours())
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            while (true)
            {
                var due = invokes.Where(i => i.due <= time + 1e-4).OrderBy(i => i.due).ThenBy(i => i.order).ToList();
                if (due.Count == 0)
                    break;
                invokes.Remove(due[0]);
                Call(due[0].target, due[0].method);
            }
            Physics.Step(objects.Where(go => go.activeInHierarchy).ToList(), deltaTime);
        }

        static List<MonoBehaviour> ActiveBehaviours()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Join(GameObject go)
        {
            go.inScene = true;
            objects.Add(go);
        }

        internal static void Leave(GameObject go)
        {
            go.inScene = false;
            objects.Remove(go);
            foreach (Transform child in go.transform.children)
                Leave(child.gameObject);
        }

        internal static void Wake(GameObject go)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                Wake(behaviour);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Wake(child.gameObject);
        }

        internal static void Wake(MonoBehaviour behaviour)
        {
            if (running && behaviour.gameObject.inScene && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invokes.Add((time + delay, invokeCount++, target, method));
        }

        internal static void Send(GameObject go, string method, object argument)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, method, argument);
        }

        static void Call(MonoBehaviour behaviour, string method, params object[] arguments)
        {
            Type type = behaviour.GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo info))
            {
                for (Type t = type; info == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    info = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == arguments.Length);
                methods[(type, method)] = info;
            }
            info?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }

        internal static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original, null, map);
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
                for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(pair.Key);
                        if (value is Object reference && map.TryGetValue(reference, out Object copy))
                            value = copy;
                        field.SetValue(pair.Value, value);
                    }
            clone.name = original.name + "(Clone)";
            if (clone.activeSelf)
                Wake(clone);
            return clone;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(original.name) { tag = original.tag, activeSelf = original.activeSelf };
            map[original] = go;
            map[original.transform] = go.transform;
            go.transform.SetParent(parent);
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localScale = original.transform.localScale;
            go.transform.angle = original.transform.angle;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = go;
                go.components.Add(copy);
                map[component] = copy;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, go.transform, map);
            return go;
        }
    }
}
