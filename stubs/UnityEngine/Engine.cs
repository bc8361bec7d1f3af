// Part of a plain stand-in for the Unity engine: the frame loop, messages, coroutines, destroys,
// cloning and the host's calls (scenes, pointer and keys) that the example and the tests drive.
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
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float at)> pendingDestroys = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int loading;
        static bool inFrame;
        internal static string activeScene = "";
        static string pendingScene;
        static GameObject pressed, pressTarget, releaseOver;
        static bool pressPending, releasePending;

        /// <summary>Scene builders by name, registered by the host: what the scene file would hold.</summary>
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

        /// <summary>A prefab being built in code: an asset, outside the scene, whose behaviours do not run.</summary>
        public static GameObject Prefab(string name) => new GameObject(name) { asset = true };

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene).ToList();

        //--- Frames -----------------------------------------------------------

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Frame()
        {
            inFrame = true;
            Time.frameCount++;
            Time.time += Time.deltaTime;
            for (bool again = true; again;)
            {
                again = false;
                foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started).ToList())
                {
                    if (Live(mb) && !mb.started)
                    {
                        mb.started = again = true;
                        Call(mb, "Start", null);
                    }
                }
            }
            // FixedUpdate and the physics step run once per frame, while Time.time grows by
            // deltaTime. Unity instead runs FixedUpdate zero or more times per frame, as fixed
            // time builds up.
            Broadcast("FixedUpdate");
            Physics2D.Simulate(Time.fixedDeltaTime);
            Pointer();
            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.owner == null || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                }
                Step(c);
            }
            foreach (Coroutine c in coroutines.Where(c => c.done).ToList())
            {
                coroutines.Remove(c);
                c.owner?.coroutines.Remove(c);
            }
            Broadcast("LateUpdate");
            foreach (var d in pendingDestroys.ToList())
            {
                if (d.at <= Time.time + 1e-4f)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.obj);
                }
            }
            Input.EndFrame();
            inFrame = false;
            if (pendingScene != null)
            {
                string s = pendingScene;
                pendingScene = null;
                LoadScene(s);
            }
        }

        static IEnumerable<MonoBehaviour> Behaviours() =>
            objects.ToArray().Where(g => g.InScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in Behaviours().ToList())
            {
                if (mb.started && Live(mb))
                {
                    Call(mb, message, null);
                }
            }
        }

        //--- Messages ---------------------------------------------------------

        static MethodInfo Find(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethod)
                        .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                }
                methods[(type, name)] = m;
            }
            return m;
        }

        /// <summary>Calls a message method found by name, as Unity does; an exception is logged and the frame goes on.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null)
            {
                return false;
            }
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                if (result is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        //--- Life cycle -------------------------------------------------------

        internal static Component Create(Type type)
        {
            if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return (Component)Activator.CreateInstance(type, true);
            }
            object o = RuntimeHelpers.GetUninitializedObject(type);
            Type b = type.BaseType;
            while (b.GetConstructor(Type.EmptyTypes) == null)
            {
                b = b.BaseType;
            }
            b.GetConstructor(Type.EmptyTypes).Invoke(o, null);
            return (Component)o;
        }

        /// <summary>Unity's serializer gives null public lists and arrays an empty value.</summary>
        internal static void FillSerializedDefaults(Component c)
        {
            // Only public fields are filled here, and only null one-dimensional arrays and List<T>
            // fields. Unity's serializer also fills private [SerializeField] fields, and it gives
            // null fields of [Serializable] classes a new instance.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(c) == null && f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1)
                {
                    f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                }
                else if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && loading == 0 && c.gameObject.InScene && c.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
                if (mb.enabled && !mb.destroyed)
                {
                    Call(mb, "OnEnable", null);
                }
            }
        }

        static IEnumerable<GameObject> Tree(GameObject go) =>
            new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        internal static List<MonoBehaviour> LiveBehaviours(GameObject go) =>
            Tree(go).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(Live).ToList();

        internal static void ActivationChanged(GameObject go, List<MonoBehaviour> before)
        {
            if (loading > 0 || !go.InScene)
            {
                return;
            }
            foreach (MonoBehaviour mb in before.Where(b => !b.gameObject.activeInHierarchy))
            {
                Call(mb, "OnDisable", null);
                mb.StopAllCoroutines();
            }
            Awaken(Tree(go).ToList(), before);
        }

        static void Awaken(List<GameObject> gos, List<MonoBehaviour> before)
        {
            foreach (GameObject g in gos)
            {
                foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!g.InScene || !g.activeInHierarchy || mb.destroyed)
                    {
                        continue;
                    }
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        Call(mb, "Awake", null);
                    }
                    if (mb.enabled && !mb.destroyed && !before.Contains(mb))
                    {
                        Call(mb, "OnEnable", null);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && loading == 0 && mb.awoken && mb.gameObject.InScene && mb.gameObject.activeInHierarchy)
            {
                Call(mb, mb.enabled ? "OnEnable" : "OnDisable", null);
            }
        }

        //--- Coroutines -------------------------------------------------------

        internal static void Step(Coroutine c)
        {
            if (c.done || c.steppedFrame == Time.frameCount || (c.waitFor != null && !c.waitFor.done) || Time.time + 1e-4f < c.resumeAt)
            {
                return;
            }
            c.steppedFrame = Time.frameCount;
            c.waitFor = null;
            while (true)
            {
                IEnumerator top = c.stack.Peek();
                bool more = false;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        c.done = true;
                        return;
                    }
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w:
                        c.resumeAt = Time.time + w.seconds;
                        return;
                    case IEnumerator nested:
                        c.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        c.waitFor = other;
                        return;
                    default:
                        return;
                }
            }
        }

        //--- Destroy ----------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj != null)
            {
                pendingDestroys.Add((obj, Time.time + t));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go).ToList();
                foreach (MonoBehaviour mb in LiveBehaviours(go))
                {
                    Call(mb, "OnDisable", null);
                }
                foreach (MonoBehaviour mb in tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.awoken).ToList())
                {
                    Call(mb, "OnDestroy", null);
                    mb.StopAllCoroutines();
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (Live(mb))
                    {
                        Call(mb, "OnDisable", null);
                    }
                    if (mb.awoken)
                    {
                        Call(mb, "OnDestroy", null);
                    }
                    mb.StopAllCoroutines();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        //--- Instantiate ------------------------------------------------------

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, (Vector3 position, Quaternion rotation)? place)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            loading++;
            GameObject root;
            try
            {
                root = CloneTree(source, map);
                foreach (var pair in map.ToList())
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                root.name = source.name + "(Clone)";
                if (parent != null)
                {
                    root.transform.SetParent(parent, worldPositionStays);
                }
                if (place.HasValue)
                {
                    root.transform.position = place.Value.position;
                    root.transform.rotation = place.Value.rotation;
                }
            }
            finally
            {
                loading--;
            }
            if (loading == 0)
            {
                Awaken(Tree(root).ToList(), new List<MonoBehaviour>());
            }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.active = source.activeSelf;
            map[source] = copy;
            foreach (Component c in source.components)
            {
                if (c is Transform t)
                {
                    if (t is RectTransform)
                    {
                        RectTransform rt = new RectTransform();
                        copy.Attach(rt);
                        copy.transform.ReplaceWith(rt);
                    }
                    map[t] = copy.transform;
                    continue;
                }
                Component n = Create(c.GetType());
                copy.Attach(n);
                map[c] = n;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.parentTransform = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || (!engineType && (f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))))
                    {
                        continue;
                    }
                    f.SetValue(target, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null)
            {
                return null;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object m) ? m : o;
            }
            Type t = v.GetType();
            // Values of System types other than lists, such as a Dictionary, are passed back as
            // they are, so the original and the clone share them. In Unity such a field is not
            // serialized, so the clone keeps the value its own field initializer gave it.
            if (t.IsValueType || v is string || v is Delegate || (t.Namespace ?? "").StartsWith("System") && !(v is IList))
            {
                return v;
            }
            if (v is Array a)
            {
                if (a.Rank != 1)
                {
                    return a.Clone();
                }
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(CopyValue(a.GetValue(i), map), i);
                }
                return r;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    list.Add(CopyValue(e, map));
                }
                return list;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false))
            {
                object n = RuntimeHelpers.GetUninitializedObject(t);
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }

        //--- Scenes -----------------------------------------------------------

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
                return;
            }
            foreach (GameObject root in SceneObjects().Where(g => g.transform.parent == null && !g.keep).ToList())
            {
                DestroyNow(root);
            }
            pendingDestroys.RemoveAll(d => d.obj == null);
            pressed = null;
            activeScene = name;
            Console.WriteLine("scene " + name);
            loading++;
            try
            {
                // A name with no registered builder still unloads the current scene and leaves an
                // empty one. Unity instead logs an error for a scene it cannot load and keeps the
                // current scene.
                if (Scenes.TryGetValue(name, out Action build))
                {
                    build();
                }
            }
            finally
            {
                loading--;
            }
            Awaken(SceneObjects().ToList(), new List<MonoBehaviour>());
        }

        /// <summary>Ends every object, kept ones too, and the input; for a fresh start between tests.</summary>
        public static void Reset()
        {
            foreach (GameObject go in SceneObjects().Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            pendingDestroys.Clear();
            coroutines.Clear();
            pendingScene = null;
            pressed = null;
            pressPending = releasePending = false;
            Input.EndFrame();
            Input.mouseHeld = false;
        }

        //--- Pointer and keys (the host's input) ------------------------------

        /// <summary>The topmost enabled non-trigger collider at a world point: the nearest to the camera, then the last drawn.</summary>
        public static GameObject PickAt(Vector2 world) =>
            Physics2D.OverlapPointAll(world).Where(c => !c.isTrigger)
                .OrderBy(c => c.transform.position.z)
                .ThenByDescending(c => c.GetComponent<Renderer>() != null ? c.GetComponent<Renderer>().sortingOrder : int.MinValue)
                .Select(c => c.gameObject).FirstOrDefault();

        /// <summary>Where an object is on screen (its collider's centre if it has one): a UI object's position is already in screen pixels.</summary>
        public static Vector2 ScreenPointOf(GameObject go)
        {
            Collider2D box = go.GetComponent<Collider2D>();
            Vector3 p = box != null ? box.bounds.center : go.transform.position;
            return go.transform is RectTransform || Camera.main == null ? (Vector2)p : (Vector2)Camera.main.WorldToScreenPoint(p);
        }

        public static void Press(GameObject target, Vector2 screen)
        {
            Input.mousePosition = screen;
            pressTarget = target;
            pressPending = true;
            Frame();
        }

        public static void Release(GameObject over, Vector2 screen)
        {
            Input.mousePosition = screen;
            releaseOver = over;
            releasePending = true;
            Frame();
        }

        public static void MovePointer(Vector2 screen)
        {
            Input.mousePosition = screen;
            Frame();
        }

        public static void Key(KeyCode key)
        {
            Input.keysDown.Add(key);
            Frame();
        }

        static void Pointer()
        {
            // OnMouseDown goes to the object the host names in Press, not to one found by a camera
            // raycast. A press and a release are each handled in their own frame.
            if (pressPending)
            {
                pressPending = false;
                Input.mouseDown = Input.mouseHeld = true;
                pressed = pressTarget;
                SendMouse(pressed, "OnMouseDown");
            }
            else if (releasePending)
            {
                releasePending = false;
                Input.mouseHeld = false;
                GameObject was = pressed;
                pressed = null;
                SendMouse(was, "OnMouseUp");
                if (was != null && was == releaseOver)
                {
                    SendMouse(was, "OnMouseUpAsButton");
                }
            }
            else if (Input.mouseHeld)
            {
                SendMouse(pressed, "OnMouseDrag");
            }
        }

        static void SendMouse(GameObject go, string message)
        {
            if (go != null && go.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
                {
                    Call(mb, message, null);
                }
            }
        }
    }
}
