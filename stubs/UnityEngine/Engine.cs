// Stand-in for the Unity player itself: the scene's objects, Awake/Start/Update, coroutines on game
// time, Destroy at the end of the frame, Instantiate copying a prefab as Unity does, scene loading
// through a loader that the host sets. The host (example/) calls Step to run one frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> sceneLoader;
        /// <summary>Called once a frame after Update (Photon's message dispatch); returns whether it did anything.</summary>
        internal static Func<bool> frameHook;
        public static float time;
        public static bool mouseButtonDown;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static string activeScene = "";
        internal static string pendingScene;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static long sequence;

        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Takes a built object out of the scene: a prefab gets no Awake, Start or Update and is not found.</summary>
        public static void MakePrefab(GameObject go) => roots.Remove(go);

        /// <summary>Whether anything waits on game time (a timed coroutine, a delayed Destroy, a tween, a scene load, a Start) or a network message can be delivered.</summary>
        public static bool Waiting =>
            pendingScene != null || destroyQueue.Count > 0 || DG.Tweening.DOTween.tweens.Count > 0 || Photon.Pun.PhotonNetwork.Deliverable
            || coroutines.Any(c => !c.done && (c.wait == null || c.wait is WaitForSeconds))
            || Behaviours().Any(b => !b.m_Started);

        /// <summary>Runs one frame of dt seconds; returns whether anything happened beyond Update.</summary>
        public static bool Step(float dt)
        {
            time += dt;
            bool progress = false;
            foreach (MonoBehaviour b in Behaviours())
                if (!b.m_Started && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    progress = true;
                    Call(b, "Start");
                }
            // Update is the only per-frame message sent here; Unity also sends FixedUpdate and
            // LateUpdate each frame.
            foreach (MonoBehaviour b in Behaviours())
                if (!b.m_Destroyed) Call(b, "Update");
            if (frameHook != null && frameHook()) progress = true;
            foreach (Coroutine c in coroutines.OrderByDescending(c => c.seq).ToList())
                if (!c.done && c.Ready())
                {
                    progress = true;
                    c.Resume();
                }
            coroutines.RemoveAll(c => c.done);
            DG.Tweening.DOTween.Update();
            foreach (var item in destroyQueue.ToList())
                if (item.at <= time)
                {
                    destroyQueue.Remove(item);
                    DestroyNow(item.obj);
                    progress = true;
                }
            if (pendingScene != null)
            {
                LoadNow();
                progress = true;
            }
            return progress;
        }

        static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject root in roots.ToList()) DestroyNow(root);
            destroyQueue.Clear();
            activeScene = name;
            sceneLoader(name);
            foreach (GameObject root in roots.ToList())
                if (root.m_Active) AwakeTree(root);
        }

        internal static bool InScene(GameObject go)
        {
            while (go.m_Transform.m_Parent != null) go = go.m_Transform.m_Parent.m_GameObject;
            return roots.Contains(go);
        }

        internal static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToList()) CollectActive(root, list);
            return list;
        }

        static void CollectActive(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.m_Active || go.m_Destroyed) return;
            foreach (Component c in go.components)
                if (c is MonoBehaviour b && b.enabled) list.Add(b);
            foreach (Transform child in go.m_Transform.children.ToList()) CollectActive(child.m_GameObject, list);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.m_Active || go.m_Destroyed) return;
            foreach (Component c in go.components.ToList())
                if (c is MonoBehaviour b && !b.m_Awoken)
                {
                    b.m_Awoken = true;
                    Call(b, "Awake");
                }
            foreach (Transform child in go.m_Transform.children.ToList()) AwakeTree(child.m_GameObject);
        }

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static void Call(MonoBehaviour b, string method)
        {
            if (!messages.TryGetValue((b.GetType(), method), out MethodInfo m))
            {
                for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, Members | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(b.GetType(), method)] = m;
            }
            if (m == null) return;
            try
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator routine) StartCoroutine(b, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, seq = ++sequence };
            c.stack.Push(routine);
            coroutines.Add(c);
            c.Resume();
            return c;
        }

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            destroyQueue.Add((obj, time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                component.m_Destroyed = true;
                component.m_GameObject.components.Remove(component);
                return;
            }
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null) parent.children.Remove(go.m_Transform);
            else roots.Remove(go);
            MarkDestroyed(go);
        }

        /// <summary>
        /// No OnDestroy is sent to the destroyed behaviours here, unlike Unity, which calls
        /// OnDestroy on destroyed behaviours that had awoken.
        /// </summary>
        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.components) c.m_Destroyed = true;
            foreach (Coroutine c in coroutines)
                if (c.owner.m_GameObject == go) c.done = true;
            foreach (Transform child in go.m_Transform.children) MarkDestroyed(child.m_GameObject);
        }

        // ---- Instantiate: copies the hierarchy, points references into the copy, copies serialized values.

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            original.Check();
            GameObject source = original is Component oc ? oc.m_GameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            copy.m_Name = source.m_Name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, map);
            roots.Add(copy);
            copy.m_Transform.SetParent(parent, false);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.m_Name) { m_Active = source.m_Active, m_Tag = source.m_Tag };
            roots.Remove(copy);
            copy.m_Transform.position = source.m_Transform.position;
            ((RectTransform)copy.m_Transform).sizeDelta = ((RectTransform)source.m_Transform).sizeDelta;
            map[source] = copy;
            map[source.m_Transform] = copy.m_Transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_GameObject = copy;
                copy.components.Add(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.m_Transform.children)
            {
                GameObject childCopy = CloneTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = copy.m_Transform;
                copy.m_Transform.children.Add(childCopy.m_Transform);
            }
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Members | BindingFlags.DeclaredOnly))
                    if (Serialized(f) && Copied(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, 0));
        }

        /// <summary>
        /// Besides public and SerializeField fields, any field declared in a type of Engine's own
        /// assembly is copied, even a private one without SerializeField; Unity's Instantiate
        /// copies only serialized fields.
        /// </summary>
        static bool Serialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.Name.Contains('<')
            && (f.IsPublic || f.IsDefined(typeof(SerializeField)) || f.DeclaringType.Assembly == typeof(Engine).Assembly);

        static bool Copied(Type type) =>
            type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
            || (type.IsArray && Copied(type.GetElementType()))
            || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) && Copied(type.GetGenericArguments()[0]))
            || (type.IsClass && !type.IsAbstract && type.IsDefined(typeof(SerializableAttribute), false));

        static object CopyValue(object value, Type type, Dictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(type))
                return value != null && map.TryGetValue((Object)value, out Object mapped) ? mapped : value;
            if (type.IsValueType || type == typeof(string)) return value;
            if (depth > 7) return null;
            if (type.IsArray)
            {
                var source = (Array)value ?? Array.CreateInstance(type.GetElementType(), 0);
                var array = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    array.SetValue(CopyValue(source.GetValue(i), type.GetElementType(), map, depth + 1), i);
                return array;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                if (value != null)
                    foreach (object item in (IList)value)
                        list.Add(CopyValue(item, type.GetGenericArguments()[0], map, depth + 1));
                return list;
            }
            object copy = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            if (value != null) CopyFields(value, copy, map);
            return copy;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal long seq;
        internal bool done;
        internal object wait;
        internal float resumeAt;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();

        internal bool Ready()
        {
            switch (wait)
            {
                case WaitForSeconds _: return Engine.time >= resumeAt - 0.0001f;
                case WaitUntil w: return w.predicate();
                case WaitWhile w: return !w.predicate();
                case Coroutine c: return c.done;
                default: return true;
            }
        }

        internal void Resume()
        {
            try
            {
                while (!done)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        if (stack.Count == 0) done = true;
                        continue;
                    }
                    if (top.Current is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    wait = top.Current;
                    if (wait is WaitForSeconds s) resumeAt = Engine.time + s.seconds;
                    return;
                }
            }
            catch (Exception e)
            {
                done = true;
                Debug.LogException(e);
            }
        }
    }
}
