// Stand-in for Unity's coroutine types (YieldInstruction, WaitForSeconds, WaitForEndOfFrame, Coroutine, AsyncOperation...).
using System;
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        /// <summary>
        /// Never waits here and never reads waitTime, whereas Unity keeps waiting until that many
        /// unscaled seconds have passed.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Engine.CoroutineState m_State;
        internal Coroutine(Engine.CoroutineState state) { m_State = state; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Func<bool> m_IsDone;
        public bool isDone { get { return m_IsDone == null || m_IsDone(); } }
    }
}
