// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): listeners added at run time, called in order by Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        // Run-time listeners are not serialized, so Instantiate does not copy them (as in Unity).
        [NonSerialized] List<Delegate> m_Calls;

        internal void AddCall(Delegate call)
        {
            if (m_Calls == null) m_Calls = new List<Delegate>();
            m_Calls.Add(call);
        }
        internal Delegate[] Calls { get { return m_Calls == null ? Array.Empty<Delegate>() : m_Calls.ToArray(); } }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0) { foreach (Delegate d in Calls) ((UnityAction<T0>)d)(arg0); }
    }

}
