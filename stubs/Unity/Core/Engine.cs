// Stand-in for Unity's player loop (not a Unity API): keeps the scene's objects and runs Awake, OnEnable, Start,
// FixedUpdate, Update, coroutines, Invoke, LateUpdate, end-of-frame and Destroy, one frame per Step call of the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<CoroutineState> s_Coroutines = new List<CoroutineState>();
        static readonly List<InvokeState> s_Invokes = new List<InvokeState>();
        static readonly List<(Object obj, float time)> s_PendingDestroy = new List<(Object, float)>();
        static float s_FixedAccumulator;

        /// <summary>Called after each frame's input is read and before scripts' Update: the host hooks mouse dispatch here.</summary>
        public static event Action BeforeUpdate;

        internal static IEnumerable<GameObject> AllGameObjects() { return s_Objects.Where(g => !g.m_Destroyed).ToArray(); }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        /// <summary>Destroys every object (a scene unload, or a fresh start for a test) and resets the clock.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed && go.transform.parent == null) DestroyNow(go);
            s_Objects.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear();
            s_FixedAccumulator = 0f;
            Time.Reset();
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Add(mb);
                if (mb.gameObject.activeInHierarchy) Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Messages.Invoke(mb, "Awake");
                if (mb.m_Destroyed || !mb.gameObject.activeInHierarchy) return;
            }
            if (mb.enabled && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                Messages.Invoke(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                Messages.Invoke(mb, "OnDisable");
            }
        }

        internal static void HierarchyActiveChanged(GameObject go, bool active)
        {
            var list = new List<GameObject>();
            CollectHierarchy(go, list);
            if (active)
            {
                foreach (GameObject g in list)
                    if (g.activeInHierarchy)
                        foreach (Component c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && !mb.m_Destroyed && g.activeInHierarchy) Activate(mb);
            }
            else
            {
                foreach (GameObject g in list)
                {
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            Deactivate(mb);
                            StopAllCoroutines(mb);
                        }
                }
            }
        }

        static void CollectHierarchy(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.transform.m_Children.ToArray()) CollectHierarchy(child.gameObject, list);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || !mb.gameObject.activeInHierarchy) return;
            if (mb.enabled) Activate(mb); else Deactivate(mb);
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { s_PendingDestroy.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var list = new List<GameObject>();
                CollectHierarchy(go, list);
                bool wasActive = go.activeInHierarchy;
                foreach (GameObject g in list)
                    foreach (Component c in g.m_Components.ToArray())
                        if (c is MonoBehaviour mb)
                        {
                            if (wasActive) Deactivate(mb);
                            if (mb.m_Awoken) Messages.Invoke(mb, "OnDestroy");
                        }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (GameObject g in list)
                {
                    foreach (Component c in g.m_Components) Kill(c);
                    g.m_Destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.gameObject); return; }
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy) Deactivate(mb);
                    if (mb.m_Awoken) Messages.Invoke(mb, "OnDestroy");
                }
                c.gameObject.m_Components.Remove(c);
                Kill(c);
            }
            else obj.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is MonoBehaviour mb)
            {
                s_Behaviours.Remove(mb);
                StopAllCoroutines(mb);
                CancelInvoke(mb, null);
            }
        }

        // ---- Coroutines ----
        internal sealed class CoroutineState
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitingOn;
            public float resumeAt;
            public string methodName;
            public Coroutine handle;
            public bool done;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var state = new CoroutineState { owner = owner, methodName = methodName };
            state.handle = new Coroutine(state);
            state.stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                state.done = true;
                return state.handle;
            }
            s_Coroutines.Add(state);
            Advance(state);
            return state.handle;
        }

        internal static void StopAllCoroutines(MonoBehaviour owner) { Stop(s => s.owner == owner); }
        static void Stop(Func<CoroutineState, bool> which)
        {
            foreach (CoroutineState s in s_Coroutines.ToArray()) if (which(s)) { s.done = true; s_Coroutines.Remove(s); }
        }

        // Runs a coroutine until it yields something to wait for, or ends.
        static void Advance(CoroutineState state)
        {
            while (!state.done && state.stack.Count > 0)
            {
                IEnumerator top = state.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(state);
                    return;
                }
                if (state.done) return;
                if (!more)
                {
                    state.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    state.stack.Push(nested);
                    continue;
                }
                if (y is Coroutine other && other.m_State.done) continue;
                state.waitingOn = y;
                if (y is WaitForSeconds w) state.resumeAt = Time.time + w.m_Seconds;
                if (y is WaitForSecondsRealtime wr) state.resumeAt = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
            Finish(state);
        }

        static void Finish(CoroutineState state)
        {
            state.done = true;
            s_Coroutines.Remove(state);
        }

        static bool Ready(CoroutineState s, string phase)
        {
            object y = s.waitingOn;
            switch (y)
            {
                case WaitForEndOfFrame _: return phase == "end";
                case WaitForFixedUpdate _: return phase == "fixed";
                case WaitForSeconds _: return phase == "update" && Time.time >= s.resumeAt;
                case WaitForSecondsRealtime _: return phase == "update" && Time.realtimeSinceStartup >= s.resumeAt;
                case CustomYieldInstruction c: return phase == "update" && !c.keepWaiting;
                case AsyncOperation op: return phase == "update" && op.isDone;
                case Coroutine other: return phase == "update" && other.m_State.done;
                default: return phase == "update";
            }
        }

        static void ResumeCoroutines(string phase)
        {
            foreach (CoroutineState s in s_Coroutines.ToArray())
            {
                if (s.done || s.owner.m_Destroyed) continue;
                if (Ready(s, phase)) Advance(s);
            }
        }

        // ---- Invoke ----
        sealed class InvokeState { public MonoBehaviour owner; public string method; public float at; public float repeat; }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeState { owner = owner, method = method, at = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_Invokes.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (InvokeState i in s_Invokes.OrderBy(i => i.at).ToArray())
            {
                if (!s_Invokes.Contains(i) || Time.time < i.at) continue;
                if (i.repeat > 0f) i.at += i.repeat; else s_Invokes.Remove(i);
                if (!i.owner.m_Destroyed) Messages.Invoke(i.owner, i.method);
            }
        }

        // ---- The frame ----
        static void CallAll(string message, Func<MonoBehaviour, bool> filter = null)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy) continue;
                if (filter != null && !filter(mb)) continue;
                if (Messages.Find(mb.GetType(), message, 0) != null) Messages.Invoke(mb, message);
            }
        }

        static void RunStarts()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (mb.m_Started || mb.m_Destroyed || !mb.enabled || !mb.gameObject.activeInHierarchy || !mb.m_Awoken) continue;
                mb.m_Started = true;
                if (Messages.Invoke(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        /// <summary>Runs one frame of the given length in seconds (unscaled).</summary>
        public static void Step(float dt)
        {
            Time.BeginFrame(dt);
            RunStarts();
            s_FixedAccumulator += Time.deltaTime;
            while (s_FixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                CallAll("FixedUpdate");
                ResumeCoroutines("fixed");
            }
            BeforeUpdate?.Invoke();
            RunStarts();
            CallAll("Update", mb => mb.m_Started);
            ResumeCoroutines("update");
            RunInvokes();
            CallAll("LateUpdate", mb => mb.m_Started);
            ResumeCoroutines("end");
            // Pending destroys run after the end-of-frame coroutines. Unity destroys objects
            // before rendering, and so before WaitForEndOfFrame resumes. Here those coroutines
            // still see objects destroyed earlier in the frame.
            ProcessDestroys();
            Input.EndFrame();
        }

        static void ProcessDestroys()
        {
            foreach (var p in s_PendingDestroy.ToArray())
            {
                if (Time.time + 1e-5f < p.time) continue;
                s_PendingDestroy.Remove(p);
                DestroyNow(p.obj);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
        }
    }
}
