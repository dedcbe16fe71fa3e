// A plain stand-in for the Unity engine (UnityEngine): objects, components and messages, only as
// far as the game's scripts use them. It is not Unity.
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
        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            return Engine.Awaken(Clone(original, parent));
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            return Instantiate(original, position, rotation, null);
        }
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = Clone(original, parent);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return Engine.Awaken(copy);
        }
        public static void Destroy(GameObject obj)
        {
            if (obj != null)
            {
                Engine.doomed.Add(obj);
            }
        }
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }

        // Copies the object, its children and their components; references into the copied
        // hierarchy are pointed at the copies.
        static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                // Every field from the concrete type up to Behaviour is copied here, private ones
                // included, whereas Unity's Instantiate copies only serialized fields and leaves
                // the others at their defaults.
                for (Type t = pair.Key.GetType(); pair.Key is Component && t != typeof(Component); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
                    }
                }
            }
            copy.SetParent(parent == null ? null : parent.gameObject);
            return copy;
        }
        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, null) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = copy;
            foreach (Component c in source.components)
            {
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            }
            foreach (GameObject child in source.children)
            {
                Copy(child, map).SetParent(copy);
            }
            return copy;
        }
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out Object mapped) ? mapped : o;
            }
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++)
                {
                    copy.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        internal bool prefab, kept;
        internal GameObject parent;
        internal readonly List<GameObject> children = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, null)
        {
            Attach(new Transform());
        }
        internal GameObject(string name, object bare)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);
        internal bool InScene => !prefab && !destroyed;
        internal bool Kept => kept || (parent != null && parent.Kept);

        public static GameObject Find(string name)
        {
            // This matches only the whole name, while Unity's Find also reads a name containing
            // '/' as a path through parents.
            return Engine.Live().FirstOrDefault(g => g.name == name);
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.Live().Where(g => g.tag == tag).ToArray();
        }

        public void SetActive(bool value)
        {
            // Only Awake runs here, and only for behaviours not yet awoken; Unity also sends
            // OnEnable when an object becomes active and OnDisable when it goes inactive.
            activeSelf = value;
            Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T[] GetComponentsInChildren<T>()
        {
            return activeInHierarchy ? GetComponents<T>().Concat(children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray() : new T[0];
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            if (component is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, as in Unity.
                t.localPosition = transform.localPosition;
                t.localEulerAngles = transform.localEulerAngles;
                t.localScale = transform.localScale;
                components[0] = t;
                t.gameObject = this;
                return component;
            }
            Attach(component);
            Engine.Awaken(this);
            return component;
        }

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        internal void SetParent(GameObject newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped here, while in Unity it labels the field in the Inspector.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }
}
