// Stand-in for the Unity engine's player loop and scene (life cycle, frames, coroutines, Invoke,
// Destroy, Instantiate, the main-thread SynchronizationContext) so the game's scripts run
// without Unity. Not the real UnityEngine. The scene is not written: objects and components a
// scene or prefab would hold are supplied on first use, by the rules described on EngineHost.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    internal static class Engine
    {
        /// <summary>
        /// Game time advances by this fixed amount on each Step, however much real time passes; in
        /// Unity the frame time follows the real frame rate.
        /// </summary>
        internal const double FrameTime = 1.0 / 30.0;
        internal const int BlankArrayLength = 300;
        internal static readonly Assembly StandIn = typeof(Engine).Assembly;

        internal static double time;
        internal static int frameCount;

        internal static List<GameObject> roots = new List<GameObject>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static List<MonoBehaviour> startPending = new List<MonoBehaviour>();
        static List<MonoBehaviour> updaters = new List<MonoBehaviour>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static List<InvokeItem> invokes = new List<InvokeItem>();
        static List<Object> destroyQueue = new List<Object>();
        static HashSet<Object> destroyQueued = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static List<Object> everything = new List<Object>();
        internal static bool holdAwake;
        static List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
        static List<Component> fillQueue = new List<Component>();
        static readonly HashSet<Type> filling = new HashSet<Type>();
        internal static FrameSyncContext sync = new FrameSyncContext();
        internal static bool quitting;

        class InvokeItem
        {
            public MonoBehaviour target;
            public MethodInfo method;
            public double due;
            public int frame;
        }

        // ---------------------------------------------------------------- reset

        internal static void Reset()
        {
            foreach (var o in everything) o.destroyed = true;
            foreach (var p in prefabs.Values) MarkTreeDestroyed(p);
            everything = new List<Object>();
            roots = new List<GameObject>();
            prefabs = new Dictionary<string, GameObject>();
            startPending = new List<MonoBehaviour>();
            updaters = new List<MonoBehaviour>();
            coroutines = new List<Coroutine>();
            invokes = new List<InvokeItem>();
            destroyQueue = new List<Object>();
            destroyQueued = new HashSet<Object>(ReferenceEqualityComparer.Instance);
            awakeQueue = new List<MonoBehaviour>();
            fillQueue = new List<Component>();
            filling.Clear();
            holdAwake = false;
            quitting = false;
            time = 0;
            frameCount = 0;
            Input.Reset();
            Application.Reset();
            Screen.Reset();
            Random.InitState(Environment.TickCount);
            sync = new FrameSyncContext();
            SynchronizationContext.SetSynchronizationContext(sync);
        }

        static void MarkTreeDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.components) c.destroyed = true;
            foreach (var ch in g.transform.children) MarkTreeDestroyed(ch.go);
        }

        // ---------------------------------------------------------------- errors

        /// <summary>What the engine's console does with an exception from a script: print it
        /// with its stack trace (here on standard error) and go on.</summary>
        internal static void LogException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            Console.Error.WriteLine(e.ToString());
        }

        // ---------------------------------------------------------------- hierarchy

        internal static void AddRoot(GameObject g)
        {
            roots.Add(g);
            everything.Add(g);
        }

        internal static int RootIndex(GameObject g) => roots.IndexOf(g);

        internal static void SetParent(Transform t, Transform p, bool worldPositionStays)
        {
            bool before = t.go.activeInHierarchy;
            Vector3 world = t.position;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else roots.Remove(t.go);
            t.parentT = p;
            if (p != null) p.children.Add(t);
            else roots.Add(t.go);
            if (worldPositionStays) t.position = world;
            HierarchyActiveChanged(t.go, before);
        }

        internal static void SetSiblingIndex(Transform t, int index)
        {
            List<Transform> list = t.parentT?.children;
            if (list == null)
            {
                roots.Remove(t.go);
                roots.Insert(Math.Clamp(index, 0, roots.Count), t.go);
                return;
            }
            list.Remove(t);
            list.Insert(Math.Clamp(index, 0, list.Count), t);
        }

        static GameObject NewChild(Transform parent, string name)
        {
            var g = new GameObject(name);
            SetParent(g.transform, parent, false);
            return g;
        }

        static Transform ChildNamed(Transform t, string name)
        {
            foreach (var c in t.children)
                if (c.go.name == name) return c;
            return null;
        }

        static string[] Segments(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        /// <summary>
        /// Creates any missing object along the path and returns the last one, where Unity's
        /// lookups by name or path give null for an object that does not exist.
        /// </summary>
        internal static GameObject FindOrCreatePath(string path)
        {
            var seg = Segments(path);
            if (seg.Length == 0) return null;
            // A plain name: a top-level object first, then any active object of that name
            GameObject g = roots.FirstOrDefault(r => r.name == seg[0])
                ?? (seg.Length == 1 ? roots.Where(r => r.activeSelf).Select(r => FirstActive(r, x => x.name == seg[0] ? x : null)).FirstOrDefault(f => f != null) : null)
                ?? new GameObject(seg[0]);
            return ChildPath(g.transform, seg.Skip(1)).go;
        }

        internal static Transform FindOrCreateChildPath(Transform t, string path) => ChildPath(t, Segments(path));

        static Transform ChildPath(Transform t, IEnumerable<string> segments)
        {
            foreach (var s in segments)
                t = ChildNamed(t, s) ?? NewChild(t, s).transform;
            return t;
        }

        /// <summary>
        /// An index at or past the child count adds children named child0, child1, and so on up to
        /// it, where Unity's Transform.GetChild throws for an index out of bounds; here only a
        /// negative index throws.
        /// </summary>
        internal static Transform GetOrCreateChild(Transform t, int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            while (t.children.Count <= index) NewChild(t, "child" + t.children.Count);
            return t.children[index];
        }

        // ---------------------------------------------------------------- components

        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>();

        // For an abstract component type, a plain concrete one from its assembly (by name:
        // BoxCollider2D for Collider2D, TextMeshProUGUI for TMP_Text); null when there is none.
        static Type TryConcrete(Type type)
        {
            if (!type.IsAbstract) return type;
            if (!concrete.TryGetValue(type, out var sub))
                concrete[type] = sub = type.Assembly.GetTypes()
                    .Where(t => !t.IsAbstract && type.IsAssignableFrom(t))
                    .OrderBy(t => t.Name, StringComparer.Ordinal).FirstOrDefault();
            return sub;
        }

        /// <summary>
        /// An abstract type is swapped for a concrete subclass from its assembly, where Unity
        /// cannot add a component of an abstract type.
        /// </summary>
        internal static Type Concrete(Type type) =>
            TryConcrete(type) ?? throw new ArgumentException("No concrete component for " + type.Name);

        internal static Component AddComponent(GameObject g, Type type, bool fill)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return g.transform;
            var c = (Component)Activator.CreateInstance(Concrete(type), true);
            c.go = g;
            g.components.Add(c);
            everything.Add(c);
            if (fill)
            {
                // While Awake is held, fields are filled once every held component exists.
                if (holdAwake && filling.Count == 0) fillQueue.Add(c);
                else FillFields(c);
            }
            if (c is MonoBehaviour mb && g.activeInHierarchy) Activate(mb);
            return c;
        }

        static Component FindComponent(GameObject g, Type type)
        {
            foreach (var c in g.components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        /// <summary>
        /// A missing component is added, has its fields filled and is activated, where a Unity
        /// GetComponent lookup gives null.
        /// </summary>
        internal static Component GetOrAdd(GameObject g, Type type)
        {
            var c = FindComponent(g, type);
            if (c != null || !typeof(Component).IsAssignableFrom(type)) return c;
            return AddComponent(g, type, true);
        }

        static Component FindInChildren(GameObject g, Type type) => FirstActive(g, x => FindComponent(x, type));

        // What pick finds first on g or, depth first, on its active children
        static T FirstActive<T>(GameObject g, Func<GameObject, T> pick) where T : class
        {
            var found = pick(g);
            if (found != null) return found;
            foreach (var ch in g.transform.children)
                if (ch.go.activeSelf && (found = FirstActive(ch.go, pick)) != null) return found;
            return null;
        }

        internal static Component GetInChildrenOrAdd(GameObject g, Type type)
        {
            var c = FindInChildren(g, type);
            if (c != null || !typeof(Component).IsAssignableFrom(type)) return c;
            return AddComponent(g, type, true);
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (var r in roots.ToArray())
            {
                if (!r.activeInHierarchy) continue;
                var c = FindInChildren(r, type);
                if (c != null) return c;
            }
            return null;
        }

        // ---------------------------------------------------------------- blank fillers

        static bool IsSerialized(FieldInfo f) =>
            !f.IsStatic && !f.IsInitOnly && !f.IsLiteral &&
            (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) &&
            !f.IsDefined(typeof(NonSerializedAttribute), false);

        // Components made with `new` from arguments (data classes such as FloorData) are not
        // scene-wired, so only ones with a parameterless constructor are filled.
        static bool IsFillable(Type t) =>
            t == typeof(GameObject) || t == typeof(Sprite) || t == typeof(Material) ||
            (typeof(Component).IsAssignableFrom(t) && TryConcrete(t)?.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null);

        /// <summary>A component's null serialized fields (not [HideInInspector]) of GameObject,
        /// Component, Sprite or Material type, and its null or empty arrays of those, get blank
        /// objects, as the scene would have wired them; its other null serialized fields of
        /// string, array, List or [Serializable] class type get empty values, as Unity's
        /// serializer gives them.</summary>
        static void FillFields(Component c)
        {
            // A component type met again while filling its own fields is left unfilled there.
            if (!filling.Add(c.GetType())) return;
            try { FillFieldsOf(c); }
            finally { filling.Remove(c.GetType()); }
        }

        static void FillFieldsOf(Component c)
        {
            for (Type ty = c.GetType(); ty != null && ty.Assembly != StandIn; ty = ty.BaseType)
            {
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!IsSerialized(f)) continue;
                    Type ft = f.FieldType;
                    if (!IsFillable(ft) && !(ft.IsArray && IsFillable(ft.GetElementType())))
                    {
                        // As Unity's serializer: a serialized string, array, list or
                        // [Serializable] class field is never null.
                        if (f.GetValue(c) is null && SerializedDefault(ft, 0) is object v) f.SetValue(c, v);
                        continue;
                    }
                    if (f.IsDefined(typeof(HideInInspector), false)) continue;
                    if (IsFillable(ft))
                    {
                        if (f.GetValue(c) is null) f.SetValue(c, Blank(c, ft, f.Name));
                    }
                    else if (ft.IsArray && ft.GetArrayRank() == 1 && IsFillable(ft.GetElementType()))
                    {
                        // A null or empty array gets 300 blank elements; an array already sized
                        // (by the host, as the scene sizes it) gets its null elements filled.
                        var arr = (Array)f.GetValue(c);
                        if (arr == null || arr.Length == 0)
                            f.SetValue(c, arr = Array.CreateInstance(ft.GetElementType(), BlankArrayLength));
                        for (int i = 0; i < arr.Length; i++)
                            if (arr.GetValue(i) is null)
                                arr.SetValue(Blank(c, ft.GetElementType(), f.Name + "[" + i + "]"), i);
                    }
                }
            }
        }

        static bool IsSerializableClass(Type t) =>
            t.IsClass && !t.IsAbstract && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t) &&
            !typeof(Delegate).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly &&
            t.IsDefined(typeof(SerializableAttribute), false);

        static object SerializedDefault(Type t, int depth)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray && t.GetArrayRank() == 1) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (!IsSerializableClass(t) || depth > 6) return null;
            object o = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true)
                : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (IsSerialized(f) && f.GetValue(o) is null && SerializedDefault(f.FieldType, depth + 1) is object v) f.SetValue(o, v);
            return o;
        }

        static object Blank(Component owner, Type type, string name)
        {
            if (type == typeof(Sprite)) return new Sprite { name = name };
            if (type == typeof(Material)) return new Material { name = name };
            if (type.Assembly != StandIn && typeof(Component).IsAssignableFrom(type))
            {
                // A game component that the "Scripts" object holds is the one the scene wires.
                var scripts = roots.FirstOrDefault(r => r.name == "Scripts");
                var onScripts = scripts != null ? FindComponent(scripts, type) : null;
                if (onScripts != null) return onScripts;
            }
            GameObject g;
            if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                // A prefab field gets a blank prefab, not in the scene (as Resources.Load's).
                g = new GameObject(name, true);
                everything.Add(g);
            }
            else if (owner.transform.root.go.isPrefabAsset)
            {
                // On a prefab, the blank object is part of the prefab, so each copy has its own.
                g = NewChild(owner.transform, name);
            }
            else
            {
                string rootName = owner.GetType().Name;
                var root = roots.FirstOrDefault(r => r.name == rootName) ?? new GameObject(rootName);
                g = NewChild(root.transform, name);
            }
            if (type == typeof(GameObject)) return g;
            return GetOrAdd(g, type);
        }

        // ---------------------------------------------------------------- life cycle

        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, Type[] args)
        {
            var key = (type, name + "/" + string.Join(",", args.Select(a => a.Name)));
            if (methodCache.TryGetValue(key, out var mi)) return mi;
            for (Type ty = type; ty != null && ty != typeof(Object); ty = ty.BaseType)
            {
                mi = ty.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (mi != null) break;
            }
            methodCache[key] = mi;
            return mi;
        }

        /// <summary>Sends a message (Awake, Start, OnEnable, OnCollisionEnter2D, ...) if the
        /// script has it; an exception is printed and the caller goes on.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            var mi = FindMethod(mb.GetType(), message, args.Select(a => a.GetType()).ToArray());
            if (mi == null) return;
            try
            {
                if (args.Length == 0 && mi.ReturnType == typeof(void))
                {
                    ((Action)Delegate.CreateDelegate(typeof(Action), mb, mi))();
                    return;
                }
                object r = mi.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (Exception e) { LogException(e); }
        }

        internal static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (holdAwake)
            {
                if (!mb.awakeQueued) { mb.awakeQueued = true; awakeQueue.Add(mb); }
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                // One with no Start has nothing to wait for before its first Update
                if (FindMethod(mb.GetType(), "Start", Type.EmptyTypes) == null) mb.started = true;
                else startPending.Add(mb);
                var upd = FindMethod(mb.GetType(), "Update", Type.EmptyTypes);
                if (upd != null && upd.ReturnType == typeof(void))
                {
                    mb.updateFn = (Action)Delegate.CreateDelegate(typeof(Action), mb, upd);
                    updaters.Add(mb);
                }
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.enableCalled && !mb.destroyed && mb.go.activeInHierarchy)
            {
                mb.enableCalled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb) co.done = true;
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.awoken || mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.enabled) Activate(mb);
            else if (mb.enableCalled) { mb.enableCalled = false; Send(mb, "OnDisable"); }
        }

        internal static void HierarchyActiveChanged(GameObject g, bool before)
        {
            bool after = g.activeInHierarchy;
            if (before == after) return;
            if (after) ActivateTree(g);
            else DeactivateTree(g);
        }

        static void ActivateTree(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && g.activeInHierarchy) Activate(mb);
            foreach (var ch in g.transform.children.ToArray())
                if (ch.go.activeSelf && !ch.go.destroyed) ActivateTree(ch.go);
        }

        static void DeactivateTree(GameObject g)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb) Deactivate(mb);
            foreach (var ch in g.transform.children.ToArray())
                if (ch.go.activeSelf) DeactivateTree(ch.go);
        }

        internal static void RunHeldAwake()
        {
            while (fillQueue.Count > 0)
            {
                var fills = fillQueue;
                fillQueue = new List<Component>();
                foreach (var c in fills)
                    if (!c.destroyed) FillFields(c);
            }
            holdAwake = false;
            var queue = awakeQueue;
            awakeQueue = new List<MonoBehaviour>();
            foreach (var mb in queue)
            {
                mb.awakeQueued = false;
                if (mb.go.activeInHierarchy) Activate(mb);
            }
        }

        internal static void RunStarts()
        {
            bool any = true;
            while (any)
            {
                any = false;
                foreach (var mb in startPending.ToArray())
                {
                    if (mb.destroyed || mb.started || !mb.enabled || !mb.go.activeInHierarchy) continue;
                    mb.started = true;
                    any = true;
                    Send(mb, "Start");
                }
                startPending.RemoveAll(m => m.started || m.destroyed);
            }
        }

        static void RunUpdates()
        {
            foreach (var mb in updaters.ToArray())
            {
                if (mb.destroyed || !mb.started || !mb.enabled || !mb.go.activeInHierarchy) continue;
                try { mb.updateFn(); }
                catch (Exception e) { LogException(e); }
            }
            updaters.RemoveAll(m => m.destroyed);
        }

        /// <summary>One frame: 1/30 s of game time, Start for new components, Update, coroutines,
        /// Invoke, posted async continuations, then the frame's Destroy calls.</summary>
        internal static void Step()
        {
            frameCount++;
            time += FrameTime;
            RunStarts();
            RunUpdates();
            TickCoroutines();
            TickInvokes();
            sync.Drain();
            ProcessDestroys();
            Input.EndFrame();
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = mb, routine = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { co.done = true; LogException(e); return; }
                if (co.done) return; // it stopped itself
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                co.wakeTime = -1;
                co.waitFor = null;
                co.resumeFrame = frameCount + 1;
                // Only a nested IEnumerator, a WaitForSeconds and an unfinished Coroutine are told
                // apart. Any other yielded value just resumes on the next frame, where Unity
                // resumes some yield instructions at other points in the frame.
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) co.wakeTime = time + w.seconds;
                else if (y is Coroutine other && !other.done) co.waitFor = other;
                return;
            }
        }

        static void TickCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (frameCount < co.resumeFrame) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                // 1e-4 s (far under a frame) absorbs the float delays' rounding: 0.1f is 0.1000000015,
                // and three frames of 1/30 s must end a WaitForSeconds(0.1f) as they do in the engine
                if (co.wakeTime >= 0 && time + 1e-4 < co.wakeTime) continue;
                Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutine(MonoBehaviour mb, Coroutine co)
        {
            if (co != null) co.done = true;
        }

        internal static void StopCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)mb && co.routine == routine) co.done = true;
        }

        // ---------------------------------------------------------------- Invoke

        internal static void Invoke(MonoBehaviour mb, string methodName, float delay)
        {
            var mi = FindMethod(mb.GetType(), methodName, Type.EmptyTypes);
            if (mi == null)
            {
                Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new InvokeItem { target = mb, method = mi, due = time + delay, frame = frameCount });
        }

        static void TickInvokes()
        {
            var due = invokes.Where(i => i.frame < frameCount && i.due <= time + 1e-4)
                .OrderBy(i => i.due).ToList();
            if (due.Count == 0) return;
            foreach (var i in due) invokes.Remove(i);
            foreach (var i in due)
            {
                if (i.target.destroyed) continue;
                try { i.method.Invoke(i.target, BindingFlags.DoNotWrapExceptions, null, null, null); }
                catch (Exception e) { LogException(e); }
            }
        }

        // ---------------------------------------------------------------- Destroy / Instantiate

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (destroyQueued.Add(obj)) destroyQueue.Add(obj);
        }

        internal static void ProcessDestroys()
        {
            while (destroyQueue.Count > 0)
            {
                var list = destroyQueue;
                destroyQueue = new List<Object>();
                destroyQueued.Clear();
                foreach (var o in list) DestroyNow(o);
            }
            if (frameCount % 300 == 0) everything.RemoveAll(o => o.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) DeactivateTree(g);
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                else roots.Remove(g);
                DestroyTree(g);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted.");
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.go.activeInHierarchy) Deactivate(mb);
                    if (mb.awoken) Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.go?.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyTree(GameObject g)
        {
            foreach (var ch in g.transform.children.ToArray()) DestroyTree(ch.go);
            foreach (var c in g.components)
            {
                if (c is MonoBehaviour mb && mb.awoken) Send(mb, "OnDestroy");
                c.destroyed = true;
            }
            g.destroyed = true;
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is GameObject g) return CloneGameObject(g, parent, worldSpace);
            if (original is Component c)
            {
                int index = c.go.components.IndexOf(c);
                return CloneGameObject(c.go, parent, worldSpace).components[index];
            }
            var copy = original.ShallowCopy();
            copy.name = original.name + "(Clone)";
            everything.Add(copy);
            return copy;
        }

        static GameObject CloneGameObject(GameObject src, Transform parent, bool worldSpace)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var copy = CopyTree(src, map);
            foreach (var pair in map)
                if (pair.Key is Component oc && !(oc is Transform)) CopyFields(oc, (Component)pair.Value, map);
            copy.name = src.name + "(Clone)";
            copy.isPrefabAsset = false;
            Transform t = copy.transform;
            t.parentT = parent;
            if (parent != null) parent.children.Add(t);
            else roots.Add(copy);
            if (parent == null || worldSpace) t.position = src.transform.position;
            if (copy.activeInHierarchy) ActivateTree(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(src.name, true) { tag = src.tag };
            g.activeSelfValue = src.activeSelfValue;
            everything.Add(g);
            map[src] = g;
            Transform st = src.transform, gt = g.transform;
            map[st] = gt;
            gt.localPosition = st.localPosition;
            gt.localScale = st.localScale;
            gt.eulerAngles = st.eulerAngles;
            gt.rotation = st.rotation;
            ((RectTransform)gt).sizeDelta = ((RectTransform)st).sizeDelta;
            ((RectTransform)gt).pivot = ((RectTransform)st).pivot;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = g;
                g.components.Add(cc);
                everything.Add(cc);
                map[c] = cc;
            }
            foreach (var ch in st.children)
            {
                if (ch.go.destroyed) continue;
                var cg = CopyTree(ch.go, map);
                cg.isPrefabAsset = false;
                cg.transform.parentT = gt;
                gt.children.Add(cg.transform);
            }
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (Type ty = from.GetType(); ty != typeof(MonoBehaviour) && ty != typeof(Behaviour) && ty != typeof(Component); ty = ty.BaseType)
            {
                bool standIn = ty.Assembly == StandIn;
                foreach (var f in ty.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(from) is Events.UnityEventBase ev)
                        foreach (var (target, method, args) in ev.persistentCalls)
                            ((Events.UnityEventBase)f.GetValue(to)).persistentCalls.Add(((Object)Remap(target, map), method, (object[])Remap(args, map)));
                    if (f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType) || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    if (!standIn && !IsSerialized(f)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        /// <summary>
        /// Arrays and List&lt;&gt; values are copied element by element. Any other non-Object
        /// reference, such as a [Serializable] class instance, is shared with the original, where
        /// Unity's Instantiate gives the clone its own copy of serialized data.
        /// </summary>
        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array arr)
            {
                var a = (Array)arr.Clone();
                if (!arr.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) l.Add(Remap(item, map));
                return l;
            }
            return value;
        }

        /// <summary>
        /// A name seen for the first time gets a new empty prefab, where Unity's Resources.Load
        /// gives null for a path with no asset.
        /// </summary>
        internal static GameObject LoadPrefab(string name)
        {
            if (!prefabs.TryGetValue(name, out var g))
                prefabs[name] = g = new GameObject(name, true);
            return g;
        }

        // ---------------------------------------------------------------- quit

        internal static bool RequestQuit()
        {
            if (!Application.AskWantsToQuit()) return false;
            quitting = true;
            foreach (var o in everything.ToArray())
                if (o is MonoBehaviour mb && mb.awoken && !mb.destroyed && mb.go.activeInHierarchy)
                    Send(mb, "OnApplicationQuit");
            return true;
        }
    }

    /// <summary>The main thread's SynchronizationContext, as Unity installs one: continuations
    /// posted from async methods run in the frame loop; an exception from one is printed.</summary>
    internal sealed class FrameSyncContext : SynchronizationContext
    {
        readonly ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

        public override void Post(SendOrPostCallback d, object state) => queue.Enqueue((d, state));

        public override void Send(SendOrPostCallback d, object state) => d(state);

        public override SynchronizationContext CreateCopy() => this;

        internal void Drain()
        {
            var prev = Current;
            SetSynchronizationContext(this);
            int n = queue.Count;
            while (n-- > 0 && queue.TryDequeue(out var item))
            {
                try { item.Item1(item.Item2); }
                catch (Exception e) { Engine.LogException(e); }
            }
            SetSynchronizationContext(prev);
        }
    }
}
