// Stand-in for the Unity engine's object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform, coroutines, Resources) so the game's scripts run
// without Unity. Not the real UnityEngine: only the members the scripts use. The scene is not
// written; what a scene or prefab would hold is supplied on first use (see EngineHost).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name
        {
            get => _name;
            set => _name = value;
        }

        // Unity's fake null: a destroyed object compares equal to null.
        static bool IsNull(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>True for a live object (not null, not destroyed).</summary>
        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is Object o ? this == o : (other == null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        internal Object ShallowCopy() => (Object)MemberwiseClone();

        /// <summary>A copy of the object, its children and its components' serialized fields,
        /// named "name(Clone)"; references inside the copied hierarchy point to the copies.</summary>
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Instantiate(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Engine.Instantiate(original, parent, instantiateInWorldSpace);

        /// <summary>Destroyed at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => (T)Engine.FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfValue = true;
        internal bool isPrefabAsset;
        readonly Transform _transform;

        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform.go = this;
            components.Add(_transform);
            Engine.AddRoot(this);
        }

        internal GameObject(string name, bool prefab)
        {
            this.name = name;
            isPrefabAsset = prefab;
            _transform = new RectTransform();
            _transform.go = this;
            components.Add(_transform);
            if (!prefab) Engine.AddRoot(this);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;

        /// <summary>Active itself and all its parents, and in the scene (not a prefab).</summary>
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed) return false;
                for (Transform t = _transform; t != null; t = t.parentT)
                {
                    if (!t.go.activeSelfValue) return false;
                    if (t.parentT == null && t.go.isPrefabAsset) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool before = activeInHierarchy;
            activeSelfValue = value;
            Engine.HierarchyActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type) => Engine.AddComponent(this, type, true);

        /// <summary>The component of that type; if the object has none, one is added, as the
        /// scene would have held it.</summary>
        public T GetComponent<T>() => (T)(object)Engine.GetOrAdd(this, typeof(T));

        public T GetComponentInChildren<T>() => (T)(object)Engine.GetInChildrenOrAdd(this, typeof(T));

        /// <summary>Finds an object by slash path from a root; a missing object on the path is
        /// created (the scene would have held it). An existing object is returned even when
        /// inactive.</summary>
        public static GameObject Find(string name) => Engine.FindOrCreatePath(name);
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;

        public override string name
        {
            get => go != null ? go.name : base.name;
            set { if (go != null) go.name = value; else base.name = value; }
        }

        public string tag
        {
            get => go.tag;
            set => go.tag = value;
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => _enabled && go != null && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        // Life-cycle bookkeeping used by the engine stand-in.
        internal bool awoken, started, enableCalled, awakeQueued;
        internal Action updateFn;

        /// <summary>Runs the coroutine to its first yield now; the rest in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(Coroutine routine) => Engine.StopCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(this, routine);

        /// <summary>Calls the named method (any visibility) after that many seconds of game time.</summary>
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 eulerAngles;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        public Transform parent
        {
            get => parentT;
            set => SetParent(value, true);
        }

        public Transform root => parentT == null ? this : parentT.root;

        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays) => Engine.SetParent(this, p, worldPositionStays);

        /// <summary>The child at that index; missing children up to it are created (the scene
        /// would have held them).</summary>
        public Transform GetChild(int index) => Engine.GetOrCreateChild(this, index);

        /// <summary>Finds a descendant by slash path; missing objects on the path are created.</summary>
        public Transform Find(string n) => Engine.FindOrCreateChildPath(this, n);

        public int GetSiblingIndex() => parentT == null ? Engine.RootIndex(go) : parentT.children.IndexOf(this);

        public void SetSiblingIndex(int index) => Engine.SetSiblingIndex(this, index);
        public void SetAsLastSibling() => Engine.SetSiblingIndex(this, int.MaxValue);
        public void Rotate(Vector3 euler) => eulerAngles = eulerAngles + euler;

        // Like Unity's, the enumerator walks the live child list by index.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
                yield return children[i];
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal double wakeTime = -1;
        internal int resumeFrame;
        internal Coroutine waitFor;
        internal Coroutine() { }
    }

    public static class Resources
    {
        /// <summary>A blank prefab of that name (not in the scene); the same object on each call.</summary>
        public static Object Load(string path) => Engine.LoadPrefab(path);
    }
}
