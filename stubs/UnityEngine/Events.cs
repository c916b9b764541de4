// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    public enum UnityEventCallState { Off, EditorAndRuntime, RuntimeOnly }

    public abstract class UnityEventBase
    {
        public abstract void RemoveAllListeners();
        /// <summary>
        /// Always 0, and SetPersistentListenerState does nothing, because no Inspector listeners
        /// exist here. Unity counts and toggles those persistent listeners.
        /// </summary>
        public int GetPersistentEventCount() { return 0; }
        public void SetPersistentListenerState(int index, UnityEventCallState state) { }
    }

    public abstract class UnityEventOf<TAction> : UnityEventBase where TAction : System.Delegate
    {
        protected readonly List<TAction> m_Listeners = new List<TAction>();
        public void AddListener(TAction call) { m_Listeners.Add(call); }
        public void RemoveListener(TAction call) { m_Listeners.Remove(call); }
        public override void RemoveAllListeners() { m_Listeners.Clear(); }
        protected IEnumerable<TAction> Listeners { get { return m_Listeners.ToList(); } }
    }

    public class UnityEvent : UnityEventOf<UnityAction>
    {
        public void Invoke() { foreach (UnityAction a in Listeners) a(); }
    }
    public class UnityEvent<T0> : UnityEventOf<UnityAction<T0>>
    {
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Listeners) a(arg0); }
    }
    public class UnityEvent<T0, T1> : UnityEventOf<UnityAction<T0, T1>>
    {
        public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Listeners) a(arg0, arg1); }
    }
}
