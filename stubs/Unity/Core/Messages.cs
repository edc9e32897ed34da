// Stand-in for Unity's script message dispatch: finds a message method (any visibility) on the most derived type that declares it.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount || (argCount == 1 && n == 0) || (argCount == 0 && n == 1 && m.GetParameters()[0].IsOptional))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null) break;
            }
            s_Cache[key] = found;
            return found;
        }

        public static object Invoke(object target, string name, object arg = null)
        {
            MethodInfo m = Find(target.GetType(), name, arg == null ? 0 : 1) ?? (arg == null ? Find(target.GetType(), name, 1) : null);
            if (m == null) return null;
            int n = m.GetParameters().Length;
            object[] args = n == 0 ? null : new[] { arg ?? m.GetParameters()[0].DefaultValue };
            if (args != null && args[0] == DBNull.Value) args[0] = null;
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        public static bool Call(object target, string name, object arg, bool startCoroutine)
        {
            MethodInfo m = Find(target.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return false;
            object result = Invoke(target, name, arg);
            if (startCoroutine && result is System.Collections.IEnumerator routine && target is MonoBehaviour mb)
                mb.StartCoroutine(routine);
            return true;
        }
    }
}
