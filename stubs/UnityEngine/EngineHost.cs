// Stand-in only, not part of Unity: the host-facing side of the engine stand-in, used by the
// start (example/Program.cs) and by tests to play the host's part.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// The host's controls over the engine stand-in (this class is not part of Unity). The scene
    /// is not written; the stand-in supplies, on first use, what a scene or prefab would hold:
    /// <list type="bullet">
    /// <item>GameObject.Find(path), Transform.Find(path) and GetChild(i) create missing objects
    /// (an existing object of that path is returned even when inactive);</item>
    /// <item>GetComponent&lt;T&gt;() and GetComponentInChildren&lt;T&gt;() add a T when there is
    /// none (for an abstract T, a concrete one: TextMeshProUGUI for TMP_Text, BoxCollider2D for
    /// Collider2D);</item>
    /// <item>Resources.Load(name) gives a blank prefab of that name, not in the scene;</item>
    /// <item>a component, when created, gets its null serialized fields (public or
    /// [SerializeField], not [HideInInspector]) of GameObject, Component, Sprite or Material
    /// type filled with blank objects, its null or empty arrays of those with 300 blank
    /// elements, and the null elements of an array the host sized; as Unity's serializer does,
    /// its null serialized strings, arrays, lists and [Serializable] class fields get empty
    /// values. A game component the "Scripts" object holds is used as it is; other blank
    /// objects sit under a root named after the component (Main/_notifContainer); blank sprites
    /// are named after field and index (PinsImages[12]). A field whose name says "prefab" gets a
    /// blank prefab, not in the scene; a component on a prefab gets its blank objects as
    /// children of its own object, so each copy has its own.</item>
    /// </list>
    /// One frame is 1/30 s of game time; time moves only when the host steps frames.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Destroys the whole scene and starts a fresh one: clock at 0, no objects, no
        /// input, a new main-thread SynchronizationContext installed on the calling thread.</summary>
        public static void Reset() => Engine.Reset();

        /// <summary>Adds a component without running its Awake (nor that of components created
        /// meanwhile) until RunAwake.</summary>
        public static Component AddComponentWithoutAwake(GameObject go, Type type)
        {
            Engine.holdAwake = true;
            return go.AddComponent(type);
        }


        /// <summary>Runs the held Awake and OnEnable calls, in the order the components were added.</summary>
        public static void RunAwake() => Engine.RunHeldAwake();

        /// <summary>Runs Start for every active component that has not started yet.</summary>
        public static void RunStart() => Engine.RunStarts();

        /// <summary>Runs frames: each advances game time by 1/30 s.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !Engine.quitting; i++)
            {
                if (System.Threading.SynchronizationContext.Current != Engine.sync)
                    System.Threading.SynchronizationContext.SetSynchronizationContext(Engine.sync);
                Engine.Step();
            }
        }

        /// <summary>Runs that many seconds of game time, frame by frame.</summary>
        public static void Wait(double seconds) => Step((int)Math.Round(seconds / Engine.FrameTime));

        /// <summary>The key goes down now and comes up after the next frame.</summary>
        public static void PressKey(KeyCode key) => Input.Press(key, true);
        public static void HoldKey(KeyCode key) => Input.Press(key, false);
        public static void ReleaseKey(KeyCode key) => Input.Release(key);

        /// <summary>True once a quit went through (Application.Quit or Quit below).</summary>
        public static bool HasQuit => Engine.quitting;

        /// <summary>Asks Application.wantsToQuit's handlers; if none refuses, sends
        /// OnApplicationQuit and returns true.</summary>
        public static bool Quit() => Engine.quitting || Engine.RequestQuit();

        /// <summary>Binds an event to a public method of an object with fixed arguments, as the
        /// Inspector binds a scene's or prefab's button; Instantiate binds the copy to the copied
        /// objects.</summary>
        public static void Bind(Events.UnityEventBase ev, Object target, string method, params object[] args) =>
            ev.persistentCalls.Add((target, method, args));

        /// <summary>Prints an exception as the engine's console does (standard error).</summary>
        public static void LogException(Exception e) => Engine.LogException(e);

        public static IReadOnlyList<GameObject> Children(GameObject go) =>
            go.transform.children.Select(t => t.gameObject).ToList();

        /// <summary>The object's components, without adding any.</summary>
        public static IReadOnlyList<Component> Components(GameObject go) => go.components.Where(c => !c.destroyed).ToList();

        /// <summary>The object at a slash path from a root, without creating anything; a segment
        /// may end in [n] for the n-th object of that name (from 0). Null when there is none.</summary>
        public static GameObject Resolve(string path)
        {
            IReadOnlyList<GameObject> level = Engine.roots.Where(r => !r.destroyed).ToList();
            GameObject found = null;
            foreach (var seg in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                string name = seg;
                int index = 0;
                if (!level.Any(g => g.name == seg) && seg.EndsWith("]") && seg.LastIndexOf('[') > 0)
                {
                    int open = seg.LastIndexOf('[');
                    if (!int.TryParse(seg.Substring(open + 1, seg.Length - open - 2), out index)) return null;
                    name = seg.Substring(0, open);
                }
                found = level.Where(g => g.name == name && !g.destroyed).Skip(index).FirstOrDefault();
                if (found == null) return null;
                level = Children(found);
            }
            return found;
        }

        /// <summary>Whether a pointer can reach the object: active, and no CanvasGroup on it or
        /// its parents stops raycasts.</summary>
        public static bool TakesPointer(GameObject go)
        {
            if (!go.activeInHierarchy) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components)
                    if (c is CanvasGroup cg && !cg.destroyed && cg.enabled && !cg.blocksRaycasts) return false;
            return true;
        }

        static bool Live(Component c) => !c.destroyed && (!(c is Behaviour b) || b.isActiveAndEnabled);

        // The first object from go upwards with a live handler of that kind (or, not first, every
        // one); all its handlers run.
        static void Execute<T>(GameObject go, Action<T> call, bool first = true) where T : class
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                var handlers = t.gameObject.components.Where(c => c is T && Live(c)).Cast<T>().ToList();
                if (handlers.Count == 0) continue;
                foreach (var h in handlers)
                {
                    try { call(h); }
                    catch (Exception e) { Engine.LogException(e); }
                }
                if (first) return;
            }
        }

        /// <summary>A click: pointer down and click, each to the nearest handler from the
        /// object upwards (Button.onClick, IPointerClickHandler, EventTrigger entries, ...).</summary>
        public static void Click(GameObject go)
        {
            Input.mousePosition = go.transform.position;
            var data = new PointerEventData { position = go.transform.position };
            Execute<IPointerDownHandler>(go, h => h.OnPointerDown(data));
            Execute<IPointerClickHandler>(go, h => h.OnPointerClick(data));
        }

        /// <summary>The pointer enters the object: every enter handler on it and its parents.</summary>
        public static void PointerEnter(GameObject go)
        {
            Input.mousePosition = go.transform.position;
            var data = new PointerEventData { position = go.transform.position };
            Execute<IPointerEnterHandler>(go, h => h.OnPointerEnter(data), false);
        }

        /// <summary>The pointer leaves the object: every exit handler on it and its parents.</summary>
        public static void PointerExit(GameObject go)
        {
            var data = new PointerEventData { position = Input.mousePosition };
            Execute<IPointerExitHandler>(go, h => h.OnPointerExit(data), false);
        }

        /// <summary>Drags the object onto the target, one frame between steps: OnBeginDrag,
        /// OnDrag with the pointer at the target, OnCollisionEnter2D between the two (unless one
        /// has only disabled colliders), OnEndDrag. A handler that sets pointerDrag to null
        /// cancels the rest of the drag. False when nothing on the object or its parents handles a drag.</summary>
        public static bool Drag(GameObject go, GameObject target)
        {
            GameObject dragged = null;
            for (Transform t = go.transform; t != null && dragged == null; t = t.parent)
                if (t.gameObject.components.Any(c => (c is IDragHandler || c is IBeginDragHandler) && Live(c))) dragged = t.gameObject;
            if (dragged == null) return false;

            Input.mousePosition = dragged.transform.position;
            var data = new PointerEventData { position = dragged.transform.position, pointerDrag = dragged };
            Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
            Step();
            if (data.pointerDrag == null) return true;

            Input.mousePosition = target.transform.position;
            data.position = target.transform.position;
            Execute<IDragHandler>(dragged, h => h.OnDrag(data));
            Step();
            if (data.pointerDrag == null) return true;

            if (Collides(dragged) && Collides(target)) Collide(dragged, target);
            Step();
            if (data.pointerDrag == null) return true;

            Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
            return true;
        }

        /// <summary>Delivers OnCollisionEnter2D between the two objects, to each one's scripts.</summary>
        public static void Collide(GameObject a, GameObject b)
        {
            SendCollision(a, b);
            SendCollision(b, a);
        }

        static bool Collides(GameObject g)
        {
            var colliders = g.components.OfType<Collider2D>().Where(c => !c.destroyed).ToList();
            return colliders.Count == 0 || colliders.Any(c => c.enabled);
        }

        static void SendCollision(GameObject g, GameObject other)
        {
            if (g.destroyed || other.destroyed) return;
            foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => m.awoken && !m.destroyed).ToList())
                Engine.Send(mb, "OnCollisionEnter2D", new Collision2D(other));
        }

        /// <summary>Sets an input field's text (InputField or TMP_InputField on the object) as
        /// the player typing it; false when there is none.</summary>
        public static bool Type(GameObject go, string text)
        {
            foreach (var c in go.components.Where(c => !c.destroyed))
            {
                try
                {
                    if (c is UI.InputField f) { f.text = text; return true; }
                }
                catch (Exception e) { Engine.LogException(e); return true; }
            }
            return false;
        }
    }
}
