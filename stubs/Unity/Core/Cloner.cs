// Stand-in for Unity's Object.Instantiate: clones a GameObject hierarchy with its components, copying serialized
// fields (engine components: their whole state) and pointing references inside the original at their clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly s_Engine = typeof(Object).Assembly;

        public static Object Clone(Object original, Transform parent, bool worldSpace, Vector3 position, Quaternion rotation, bool setPose)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                // Assets such as ScriptableObjects get every instance field copied, private and
                // unserialized ones included, whereas Unity's Instantiate copies only serialized
                // fields.
                Object copy = (Object)CopyObject(original, new Dictionary<object, object>(), true, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, map);
            root.name = source.name + "(Clone)";
            foreach (var pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map, from.GetType().Assembly == s_Engine);
            foreach (var pair in map)
                if (pair.Key is Transform ft) ((Transform)pair.Value).CopyLocalFrom(ft);

            if (parent != null) root.transform.SetParent(parent, false);
            if (setPose) { root.transform.position = position; root.transform.rotation = rotation; }
            else if (parent != null && worldSpace) { root.transform.position = source.transform.position; root.transform.rotation = source.transform.rotation; }
            root.SetActive(source.activeSelf);
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name);
            go.m_ActiveSelf = false;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component copy;
                if (c is Transform)
                {
                    if (c is RectTransform) go.ReplaceTransform(new RectTransform());
                    copy = go.transform;
                }
                else
                {
                    copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    go.Attach(copy);
                    Engine.ComponentAdded(copy);
                }
                map[c] = copy;
            }
            foreach (Transform child in source.transform.m_Children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
                cc.m_ActiveSelf = child.gameObject.m_ActiveSelf;
            }
            return go;
        }

        static bool IsSerialized(FieldInfo f, bool all)
        {
            if (f.IsStatic || f.IsDefined(typeof(NonSerializedAttribute))) return false;
            if (all) return true;
            if (f.IsInitOnly || f.IsLiteral) return false;
            return f.IsPublic || f.IsDefined(typeof(SerializeField));
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == s_Engine) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map, bool engineType)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool all = engineType || t.Assembly == s_Engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (!IsSerialized(f, all)) continue;
                    if (!all && !IsSerializableType(f.FieldType)) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map, all, 0));
                }
            }
            if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool all, int depth)
        {
            if (v == null) return null;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            if (v is Delegate d) return RemapDelegate(d, map);
            if (depth > 10) return null;
            if (v is Array a)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, all, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object e in list) copy.Add(CopyValue(e, map, all, depth + 1));
                return copy;
            }
            if (!all && t.Assembly != s_Engine && !IsSerializableType(t)) return t.IsValueType ? v : null;
            if (t.Assembly != s_Engine && !t.IsDefined(typeof(SerializableAttribute), false) && !t.IsValueType) return v;
            return CopyObject(v, map, all || t.Assembly == s_Engine, depth + 1);
        }

        static object CopyObject(object v, Dictionary<object, object> map, bool all, int depth)
        {
            Type t = v.GetType();
            object copy = RuntimeHelpers.GetUninitializedObject(t);
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(Fields))
                {
                    if (f.IsStatic) continue;
                    if (bt == typeof(Object))
                    {
                        if (f.Name == "m_InstanceId") continue;
                        f.SetValue(copy, f.GetValue(v));
                        continue;
                    }
                    bool keep = IsSerialized(f, all || bt.Assembly == s_Engine) && (all || bt.Assembly == s_Engine || IsSerializableType(f.FieldType));
                    f.SetValue(copy, keep ? CopyValue(f.GetValue(v), map, all, depth) : (f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null));
                }
            return copy;
        }

        static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate one = part;
                if (part.Target != null && map.TryGetValue(part.Target, out object target))
                    one = Delegate.CreateDelegate(part.GetType(), target, part.Method);
                result = Delegate.Combine(result, one);
            }
            return result;
        }
    }
}
