// Stand-in for the Unity engine: UnityEvents. Listeners on objects inside a copied hierarchy are
// re-pointed at the copies, as Unity does for the ones set in a scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();

        /// <summary>
        /// Unlike Unity, whose copies keep only listeners set in the inspector, this copies every
        /// listener, including ones added with AddListener.
        /// </summary>
        internal UnityEventBase CopyFor(Dictionary<Object, Object> map)
        {
            UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (Delegate call in calls)
            {
                copy.calls.Add(call.Target is Object target && map.TryGetValue(target, out Object mapped)
                    ? Delegate.CreateDelegate(call.GetType(), mapped, call.Method)
                    : call);
            }
            return copy;
        }

        protected IEnumerable<Delegate> Snapshot() => calls.ToList();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => calls.Add(call);
        public void RemoveListener(UnityAction call) => calls.Remove(call);

        public void Invoke()
        {
            foreach (Delegate call in Snapshot()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void RemoveListener(UnityAction<T0> call) => calls.Remove(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in Snapshot()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
