// Stand-in for UnityEngine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with only the members that the game's scripts call. A destroyed
// object compares equal to null, and an engine call on it throws MissingReferenceException.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    public class Object
    {
        [NonSerialized] internal bool m_Destroyed;
        [NonSerialized] internal string m_Name;

        public virtual string name { get { Check(); return m_Name; } set { Check(); m_Name = value; } }

        internal void Check()
        {
            if (m_Destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Instantiate(original, parent);

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);

        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);

        public override string ToString() => (m_Name ?? "") + " (" + GetType().Name + ")";
    }
#pragma warning restore CS0660, CS0661

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool m_Active = true;
        [NonSerialized] internal readonly Transform m_Transform;
        [NonSerialized] internal string m_Tag = "Untagged";

        public GameObject(string name)
        {
            m_Name = name;
            // Every new GameObject gets a RectTransform in this stub, unlike Unity, where a plain
            // Transform is created unless a RectTransform is added.
            m_Transform = new RectTransform();
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            Engine.roots.Add(this);
        }

        public Transform transform { get { Check(); return m_Transform; } }

        public GameObject gameObject => this;

        public string tag { get { Check(); return m_Tag; } set { Check(); m_Tag = value; } }

        public bool activeSelf { get { Check(); return m_Active; } }

        internal bool ActiveInHierarchy => m_Active && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.ActiveInHierarchy);

        public void SetActive(bool value)
        {
            Check();
            m_Active = value;
            if (value && ActiveInHierarchy && Engine.InScene(this)) Engine.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            Check();
            T component = new T();
            component.m_GameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            Check();
            foreach (Component c in components)
                if (c is T t) return t;
            return default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            Check();
            var list = new List<T>();
            if (ActiveInHierarchy) Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list)
        {
            if (!go.m_Active) return;
            foreach (Component c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.m_Transform.children)
                Collect(child.m_GameObject, list);
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject root in Engine.roots.ToArray())
            {
                GameObject found = Find(root, name);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Find(GameObject go, string name)
        {
            if (!go.m_Active) return null;
            // Only exact name matches are found here, unlike Unity's GameObject.Find, which treats
            // a name containing '/' as a path through the hierarchy.
            if (go.m_Name == name) return go;
            foreach (Transform child in go.m_Transform.children)
            {
                GameObject found = Find(child.m_GameObject, name);
                if (found != null) return found;
            }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject { get { Check(); return m_GameObject; } }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so changing it runs no OnEnable or OnDisable callbacks, unlike
        /// Unity's Behaviour.enabled property.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public Coroutine StartCoroutine(string methodName)
        {
            var method = GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            return StartCoroutine((IEnumerator)method.Invoke(this, null));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine.done = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain stored field here, unaffected by any parent, unlike Unity, where world position
        /// is derived from the parent chain.
        /// </summary>
        public Vector3 position;

        public Transform parent { get { Check(); return m_Parent; } set => SetParent(value); }

        public int childCount { get { Check(); return children.Count; } }

        public Transform GetChild(int index) { Check(); return children[index]; }

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>
        /// worldPositionStays is ignored here, and position is left as it was, unlike Unity, which
        /// adjusts the local values to keep the world position when it is true.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Check();
            GameObject go = m_GameObject;
            if (m_Parent != null) m_Parent.children.Remove(this);
            else Engine.roots.Remove(go);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
            else Engine.roots.Add(go);
            if (go.ActiveInHierarchy && Engine.InScene(go)) Engine.AwakeTree(go);
        }

        public IEnumerator GetEnumerator() { Check(); return children.ToArray().GetEnumerator(); }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
