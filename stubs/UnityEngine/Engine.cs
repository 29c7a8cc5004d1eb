// Stand-in for the Unity engine: not a Unity class. The host and the tests drive the stand-in
// through it: frames, typed input, the object lifecycle, copies and the errors scripts threw.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();

        static readonly string[] MessageNames = { "Awake", "OnEnable", "OnDisable", "Start", "FixedUpdate", "Update", "OnGUI", "OnMouseDown" };
        internal const int AwakeMsg = 0, OnEnableMsg = 1, OnDisableMsg = 2, StartMsg = 3, FixedUpdateMsg = 4, UpdateMsg = 5, OnGUIMsg = 6, OnMouseDownMsg = 7;
        static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();

        static readonly HashSet<KeyCode> stagedKeys = new HashSet<KeyCode>();
        static Vector3 stagedMouse;
        static bool stagedButton;
        static float stagedScroll;

        class PendingInvoke
        {
            public MonoBehaviour target;
            public string name;
            public float due, repeat;
            public bool cancelled;
        }

        /// <summary>Exceptions thrown by game code, logged and kept as Unity's console would.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; private set; }
        public static string LoadedScene { get; private set; }

        /// <summary>The world object (one without a RectTransform) under the mouse, if any.</summary>
        public static GameObject WorldTarget { get; set; }

        public static IReadOnlyList<GameObject> Roots => roots;

        /// <summary>Drops the whole scene and every recorded state, as a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToList()) MarkDestroyed(root);
            roots.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            invokes.Clear();
            Errors.Clear();
            Resources.Clear();
            stagedKeys.Clear();
            stagedMouse = Vector3.zero;
            stagedButton = false;
            stagedScroll = 0;
            Input.Reset();
            PointerModule.Reset();
            Time.frameCount = 0;
            QuitRequested = false;
            LoadedScene = null;
            WorldTarget = null;
        }

        public static void PressKey(KeyCode key) => stagedKeys.Add(key);
        public static void MoveMouse(float x, float y) => stagedMouse = new Vector3(x, y, 0);
        public static void SetMouseButton(bool held) => stagedButton = held;
        public static void Scroll(float amount) => stagedScroll += amount;

        internal static void Quit() => QuitRequested = true;
        internal static void LoadScene(string name) => LoadedScene = name;

        /// <summary>Runs frames: input events, Start, FixedUpdate, Update, due invokes, OnGUI, destroys.</summary>
        public static void Step(int frames = 1)
        {
            for (int f = 0; f < frames; f++)
            {
                Time.frameCount++;
                Input.BeginFrame(stagedKeys, stagedMouse, stagedButton, stagedScroll);
                stagedKeys.Clear();
                stagedScroll = 0;

                Guard(PointerModule.Process);
                // Unity picks the OnMouseDown receiver by a physics raycast against colliders;
                // this stub uses only whatever object the host put in WorldTarget.
                if (Input.GetMouseButtonDown(0) && WorldTarget != null && WorldTarget.activeInHierarchy)
                {
                    foreach (MonoBehaviour mb in WorldTarget.components.OfType<MonoBehaviour>().ToList())
                        if (mb.isActiveAndEnabled) Send(mb, OnMouseDownMsg);
                }

                foreach (MonoBehaviour mb in behaviours.ToList())
                {
                    if (mb.awoken && !mb.started && !mb.pendingDestroy && !mb.destroyed && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        Send(mb, StartMsg);
                    }
                }
                // FixedUpdate runs exactly once per frame here, whereas Unity runs it zero or more
                // times a frame to keep its fixed timestep.
                RunFrameMessage(FixedUpdateMsg);
                RunFrameMessage(UpdateMsg);
                RunInvokes();
                // Unity calls OnGUI several times a frame, once for each event including layout
                // and repaint; here it runs once, with a scroll-wheel event when the wheel moved
                // this frame and a repaint event otherwise.
                Event.current = Input.scrollDelta != 0
                    ? new Event { type = EventType.ScrollWheel, delta = new Vector2(0, Input.scrollDelta) }
                    : new Event { type = EventType.Repaint };
                RunFrameMessage(OnGUIMsg);
                ProcessDestroys();
            }
        }

        static void RunFrameMessage(int message)
        {
            foreach (MonoBehaviour mb in behaviours.ToList())
            {
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, message);
            }
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Errors.Add(e);
                Console.Error.WriteLine("Exception: " + e);
            }
        }

        /// <summary>Calls one message on a behaviour, if its type declares it (whatever the access).</summary>
        internal static void Send(MonoBehaviour mb, int message)
        {
            if (mb.messages == null)
            {
                MethodInfo[] methods = MessagesOf(mb.GetType());
                mb.messages = methods.Select(m => m == null ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m)).ToArray();
            }
            Action call = mb.messages[message];
            if (call != null) Guard(call);
        }

        static MethodInfo[] MessagesOf(Type type)
        {
            if (!messageCache.TryGetValue(type, out MethodInfo[] methods))
            {
                methods = MessageNames.Select(n => FindMethod(type, n)).ToArray();
                messageCache[type] = methods;
            }
            return methods;
        }

        static MethodInfo FindMethod(Type type, string name)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        /// <summary>A copy (wake false) brings its own required components and wakes later.</summary>
        internal static Component AddComponent(GameObject go, Type type, bool wake)
        {
            foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
            {
                if (wake && go.GetComponent(req.type) == null) AddComponent(go, req.type, wake);
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = go;
            go.components.Add(component);
            FillSerializedDefaults(component);
            if (component is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (wake && go.activeInHierarchy) Wake(new List<MonoBehaviour> { mb });
            }
            return component;
        }

        /// <summary>
        /// All Awake calls in the list come before any OnEnable, whereas Unity calls each
        /// behaviour's OnEnable straight after that behaviour's own Awake, before the next
        /// behaviour wakes.
        /// </summary>
        static void Wake(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.awoken && !mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.awoken = true;
                    Send(mb, AwakeMsg);
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (mb.awoken && !mb.destroyed && mb.isActiveAndEnabled) Send(mb, OnEnableMsg);
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable to what changed with activeInHierarchy.</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            Collect(go, list, true);
            if (nowActive)
            {
                Wake(list);
            }
            else
            {
                foreach (MonoBehaviour mb in list)
                {
                    if (mb.awoken && mb.enabled && !mb.destroyed) Send(mb, OnDisableMsg);
                }
            }
        }

        static void Collect(GameObject go, List<MonoBehaviour> list, bool isRoot)
        {
            if (!isRoot && !go.activeSelf) return;
            list.AddRange(go.components.OfType<MonoBehaviour>());
            foreach (Transform child in go.transform.children.ToList()) Collect(child.gameObject, list, false);
        }

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.pendingDestroy) return;
            obj.pendingDestroy = true;
            toDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (toDestroy.Count > 0)
            {
                List<Object> batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (Object obj in batch)
                {
                    if (obj.destroyed) continue;
                    // No OnDestroy is sent to the behaviours of a destroyed object or to a
                    // destroyed component, unlike Unity, which calls it after OnDisable.
                    if (obj is GameObject go)
                    {
                        if (go.activeInHierarchy) ActiveChanged(go, false);
                        if (go.transform.parent is null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
                        MarkDestroyed(go);
                    }
                    else if (obj is Component c)
                    {
                        if (c is MonoBehaviour mb && mb.awoken && mb.isActiveAndEnabled) Send(mb, OnDisableMsg);
                        c.gameObject.components.Remove(c);
                        c.destroyed = true;
                        if (c is MonoBehaviour dead) behaviours.Remove(dead);
                    }
                    else
                    {
                        obj.destroyed = true;
                    }
                }
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        internal static IEnumerable<GameObject> AllActive()
        {
            foreach (GameObject root in roots.ToList())
            {
                foreach (GameObject go in Walk(root)) yield return go;
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeSelf || go.destroyed) yield break;
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                foreach (GameObject g in Walk(child.gameObject)) yield return g;
            }
        }

        /// <summary>Active objects only: by name, or by a path from a root when it holds '/'.</summary>
        internal static GameObject Find(string name)
        {
            if (!name.Contains('/')) return AllActive().FirstOrDefault(g => g.name == name);
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject root in roots.Where(r => r.activeSelf && r.name == parts[0]))
            {
                Transform found = root.transform.Find(parts[1]);
                if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
            }
            return null;
        }

        internal static void AddInvoke(MonoBehaviour target, string name, float delay, float repeat)
        {
            invokes.Add(new PendingInvoke { target = target, name = name, due = Time.time + delay, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour target, string name)
        {
            foreach (PendingInvoke p in invokes.Where(p => p.target == target && p.name == name)) p.cancelled = true;
            invokes.RemoveAll(p => p.cancelled);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke p in invokes.ToList())
            {
                if (p.cancelled || p.due > Time.time + 0.0001f) continue;
                if (p.target == null) { p.cancelled = true; continue; }
                if (p.repeat > 0) p.due += p.repeat; else p.cancelled = true;
                MethodInfo m = FindMethod(p.target.GetType(), p.name);
                Guard(() => m.Invoke(p.target, null));
            }
            invokes.RemoveAll(p => p.cancelled);
        }

        #region Copies

        internal static T Instantiate<T>(T original, Transform parent, Vector3? position) where T : Object
        {
            GameObject source = original is Component comp ? comp.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Only game objects and components can be copied here.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToList())
            {
                if (pair.Key is Component from && !(from is Transform)) CopySerializedFields(from, (Component)pair.Value, map);
            }
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            if (position.HasValue) copy.transform.position = position.Value;
            if (copy.activeInHierarchy)
            {
                List<MonoBehaviour> list = new List<MonoBehaviour>();
                Collect(copy, list, true);
                Wake(list);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            if (source.transform is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = AddComponent(copy, c.GetType(), false);
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
                        yield return f;
                }
            }
        }

        static bool SerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
            && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute), false);
            if (typeof(Object).IsAssignableFrom(t) || typeof(UnityEventBase).IsAssignableFrom(t) || t == typeof(AnimationCurve)) return true;
            // Arrays of arrays, and lists of arrays or lists, pass this check, though Unity's
            // serializer does not store nested containers.
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return SerializableClass(t);
        }

        /// <summary>What Unity gives a new component: empty events, arrays, lists, strings and curves.</summary>
        static void FillSerializedDefaults(object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                if (f.FieldType.IsValueType || f.GetValue(target) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(t))
                    f.SetValue(target, t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                        ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t));
            }
        }

        static void CopySerializedFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case UnityEventBase ev: return ev.CopyFor(map);
                case AnimationCurve curve: return new AnimationCurve(curve.keys.ToArray());
                case Array array:
                    Array newArray = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) newArray.SetValue(CopyValue(array.GetValue(i), map), i);
                    return newArray;
                case IList list when value.GetType().IsGenericType:
                    IList newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
            }
            if (SerializableClass(value.GetType()))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(value.GetType());
                CopySerializedFields(value, copy, map);
                return copy;
            }
            return value;
        }

        #endregion
    }
}
