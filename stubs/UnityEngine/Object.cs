// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour), written for the game's scripts to run without Unity. Only what the scripts and
// example/ call is here; PlayerLoop runs it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // As in Unity, a destroyed object compares equal to null.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in PlayerLoop.Objects)
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (!ReferenceEquals(found, null))
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, false);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);

        /// <summary>
        /// Clones the whole tree with its components. Every field that referred to an object inside
        /// the original's tree refers to the clone's counterpart; each UnityEvent starts empty.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            // The worldPositionStays argument is not used: the clone keeps its local position
            // under the new parent, which Unity does only when the argument is false.
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = source.CloneTree(map, parent);
            copy.name = source.name + "(Clone)";
            var added = map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList();
            foreach (Component c in added)
            {
                RemapFields(c, map);
            }
            foreach (Component c in added)
            {
                PlayerLoop.Added(c, false);
            }
            PlayerLoop.Activated(copy);
            return (T)map[original];
        }

        static void RemapFields(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = f.GetValue(c);
                    if (value is Events.UnityEvent)
                    {
                        // The clone gets a new, empty event, unlike Unity, where a clone keeps the
                        // event's persistent listeners.
                        f.SetValue(c, Activator.CreateInstance(value.GetType()));
                    }
                    else if (value is Array array && !(value is string))
                    {
                        var copy = (Array)array.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            copy.SetValue(Remap(copy.GetValue(i), map), i);
                        }
                        f.SetValue(c, copy);
                    }
                    else if (value is IList list && value.GetType().IsGenericType)
                    {
                        var copy = (IList)Activator.CreateInstance(value.GetType());
                        foreach (object item in list)
                        {
                            copy.Add(Remap(item, map));
                        }
                        f.SetValue(c, copy);
                    }
                    else
                    {
                        f.SetValue(c, Remap(value, map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map) =>
            value is Object o && map.TryGetValue(o, out Object counterpart) ? counterpart : value;

        /// <summary>
        /// Takes the object out at once; null is ignored.
        /// </summary>
        public static void Destroy(Object obj)
        {
            // Unity waits until after the current frame's updates and calls OnDestroy; this stub
            // does neither, so the object compares equal to null right after the call.
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.Reparent(null);
                go.MarkDestroyed();
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            // Each new object gets a RectTransform here, unlike Unity, which gives an object made
            // with this constructor a plain Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            PlayerLoop.Register(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            PlayerLoop.Activated(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            c.gameObject = this;
            components.Add(c);
            PlayerLoop.Added(c, true);
            return c;
        }

        /// <summary>
        /// The object itself, then its children depth-first; inactive objects are skipped.
        /// </summary>
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var found = new List<T>();
            if (includeInactive || activeInHierarchy)
            {
                Collect(found, includeInactive);
            }
            return found.ToArray();
        }

        void Collect<T>(List<T> found, bool includeInactive)
        {
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
            {
                if (includeInactive || child.gameObject.active)
                {
                    child.gameObject.Collect(found, includeInactive);
                }
            }
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        internal void MarkDestroyed()
        {
            foreach (GameObject go in Tree())
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
        }

        internal GameObject CloneTree(Dictionary<Object, Object> map, Transform parent)
        {
            var copy = new GameObject(name) { active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.Rotate(transform.rotation.eulerAngles);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.CloneTree(map, copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

        internal virtual Component Clone()
        {
            // MemberwiseClone copies every field, private and unserialized ones too, unlike
            // Unity's Instantiate, which copies serialized fields only.
            var clone = (Component)MemberwiseClone();
            clone.destroyed = false;
            return clone;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting it calls no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => PlayerLoop.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.done = true;
            }
        }

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awoken = false;
            clone.started = false;
            return clone;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        Vector3 angles;

        public Vector3 localPosition { get; set; }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // Parent rotation and scale are ignored: the world position is the local positions up
            // the chain added together, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion rotation => new Quaternion(angles);

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>
        /// A direct child by name, or null.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Reparent(p);
            if (worldPositionStays)
            {
                position = world;
            }
            PlayerLoop.Activated(gameObject);
        }

        internal void Reparent(Transform p)
        {
            parentTransform?.children.Remove(this);
            parentTransform = p;
            p?.children.Add(this);
        }

        public void SetAsLastSibling()
        {
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
                parentTransform.children.Add(this);
            }
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);

        /// <summary>
        /// Adds to the Euler angles, each kept in 0..360.
        /// </summary>
        public void Rotate(float x, float y, float z)
        {
            // Angles are added per axis, unlike Unity, which composes the rotations, so turns
            // about more than one axis can end differently.
            angles = new Vector3(Wrap(angles.x + x), Wrap(angles.y + y), Wrap(angles.z + z));
        }

        static float Wrap(float a) => ((a % 360) + 360) % 360;
    }

    public class RectTransform : Transform
    {
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal bool done;
    }
}
