// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T>) so the game's scripts
// run without Unity. Not the real UnityEngine: runtime listeners, as the scripts add them, and the
// calls a scene or prefab binds (EngineHost.Bind).
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // The Inspector's calls: a public method of an object with fixed arguments; they run
        // before the runtime listeners, and a copy made by Instantiate calls the copied objects.
        internal readonly List<(Object target, string method, object[] args)> persistentCalls = new List<(Object, string, object[])>();

        protected void InvokePersistent()
        {
            foreach (var (target, method, args) in persistentCalls.ToArray())
                target.GetType().GetMethod(method).Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke()
        {
            InvokePersistent();
            foreach (var l in listeners.ToArray()) l();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var l in listeners.ToArray()) l(arg0);
        }
    }
}
