// Stand-in for the Unity engine, written from this game's calls: objects, components, their life cycle,
// Instantiate and Destroy. Not Unity's code: a plain engine that runs the game's scripts for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object counts as null, as in Unity
        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (!a && !b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        public static T FindObjectOfType<T>() => Host.Active<T>().FirstOrDefault();

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original, parent);
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, and any argument but a live GameObject is ignored;
        /// Unity delays destruction until after the current Update, removes just the component when
        /// given one, and sends OnDestroy, which this stub never calls.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (!(obj is GameObject go) || !go) return;
            go.activeSelf = false;
            Life.Sync(go);
            go.transform.SetParent(null, false);
            Host.roots.Remove(go);
            MarkDestroyed(go);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        // Copies the hierarchy, inactive until its position is set; references into it lead to the copies
        private static GameObject Copy(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CopyTree(original, map);
            copy.activeSelf = false;
            copy.transform.SetParent(parent, false);
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Transform || !(pair.Key is Component from)) continue;
                var to = (Component)pair.Value;
                if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
                foreach (FieldInfo field in Serialization.Fields(from.GetType()))
                    field.SetValue(to, Remap(field.GetValue(from), map));
            }
            return copy;
        }

        private static GameObject CopyTree(GameObject original, Dictionary<object, object> map)
        {
            // Each copy keeps the original's name here, whereas Unity adds "(Clone)" to the name
            // of the instantiated root.
            var copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.activeSelf = original.activeSelf;
            copy.layer = original.layer;
            map[original] = copy;
            map[original.transform] = copy.transform;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                var added = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(added);
                map[c] = added;
            }
            foreach (Transform child in original.transform.children)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out object copy) ? copy : o;
            if (value is UnityEvent e) return e.Copy(target => map.TryGetValue(target, out object copy) ? copy : target);
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // An instance of a [Serializable] class, such as a ShotNumberEvent, comes back as the
            // same object, so the original and the copy share it; Unity gives the copy its own
            // deep-copied instance.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        public int layer;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            Host.roots.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf == value) return;
            activeSelf = value;
            Life.Sync(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Serialization.FillNulls(component);
            Attach(component);
            Life.Sync(this);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }
    }

    public class Component : Object
    {
        internal bool awoken, live, started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => Alive().gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => Alive().gameObject.GetComponent<T>();

        // A script that still reaches into a destroyed component fails, as in Unity
        private Component Alive() => destroyed ? throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.") : this;

        // Searches this object and its children, active ones only, parents first
        public T GetComponentInChildren<T>()
        {
            if (!gameObject.activeInHierarchy) return default;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).GetComponentInChildren<T>();
            return found;
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                isEnabled = value;
                if (gameObject != null) Life.Sync(gameObject);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.stopped = true;
        }

        /// <summary>
        /// Writes to the console here, while Unity's print goes through Debug.Log.
        /// </summary>
        public static void print(object message) => Console.WriteLine(message);
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped, whereas Unity's TooltipAttribute keeps it in its tooltip field.
        /// </summary>
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The text is dropped, whereas Unity's HeaderAttribute keeps it in its header field.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    // The fields Unity serializes: public or [SerializeField]
    internal static class Serialization
    {
        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Unlike Unity, a public field marked [NonSerialized] or declared readonly still
            // counts here, and a field's type is not checked for being one Unity can serialize.
            for (; type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((field.IsPublic || field.IsDefined(typeof(SerializeField))))
                        yield return field;
        }

        // A serialized event, array, list, string or [Serializable] class is never null in Unity
        internal static void FillNulls(Component component)
        {
            foreach (FieldInfo field in Fields(component.GetType()))
            {
                Type type = field.FieldType;
                if (field.GetValue(component) != null || typeof(Object).IsAssignableFrom(type)) continue;
                if (type.IsArray) field.SetValue(component, Array.CreateInstance(type.GetElementType(), 0));
                else if (type == typeof(string)) field.SetValue(component, string.Empty);
                else if (type.IsClass && (type.IsDefined(typeof(SerializableAttribute)) || type == typeof(UnityEvent) || type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
                    field.SetValue(component, Activator.CreateInstance(type));
            }
        }
    }

    // Calls the scripts' messages (Awake, OnEnable, ...) by name, as Unity does
    internal static class Life
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static void Call(Component component, string message)
        {
            Type type = component.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(component, null);
        }

        // Brings each component of the object and its children to its active state: Awake once, then OnEnable/OnDisable
        internal static void Sync(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken && go.activeInHierarchy)
                {
                    c.awoken = true;
                    Call(c, "Awake");
                }
                bool live = go.activeInHierarchy && !(c is Behaviour b && !b.enabled);
                if (live && !c.live)
                {
                    c.live = true;
                    Call(c, "OnEnable");
                }
                else if (!live && c.live)
                {
                    c.live = false;
                    Call(c, "OnDisable");
                }
            }
            if (!go.activeInHierarchy) Host.StopCoroutines(go);
            foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject);
        }
    }
}
