// Stand-in for UnityEngine.Events (UnityAction, UnityEvent): holds the listeners added at run time; nothing here invokes them (the host calls the game's handlers itself).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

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
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
    }
}
