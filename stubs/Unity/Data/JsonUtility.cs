// Stand-in for UnityEngine.JsonUtility (Unity's JSON serializer): Unity's field rules, written by hand and read with System.Text.Json.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        enum Kind { Skip, Bool, Integer, Float, String, Enum, EngineObject, Array, List, Object }

        sealed class Field
        {
            public string name;
            public FieldInfo info;
        }

        const int MaxDepth = 10;
        static readonly ConcurrentDictionary<Type, Kind> s_Kinds = new ConcurrentDictionary<Type, Kind>();
        static readonly ConcurrentDictionary<Type, Field[]> s_Fields = new ConcurrentDictionary<Type, Field[]>();
        static readonly Dictionary<Type, string[]> s_EngineStructs = new Dictionary<Type, string[]>
        {
            { typeof(Vector2), new[] { "x", "y" } },
            { typeof(Vector3), new[] { "x", "y", "z" } },
            { typeof(Vector4), new[] { "x", "y", "z", "w" } },
            { typeof(Quaternion), new[] { "x", "y", "z", "w" } },
            { typeof(Color), new[] { "r", "g", "b", "a" } },
            { typeof(Color32), new[] { "r", "g", "b", "a" } },
            { typeof(Rect), new[] { "x", "y", "width", "height" } },
            { typeof(Bounds), new[] { "m_Center:center", "m_Extent:extents" } },
        };

        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            // An object whose type comes from the same assembly as Object, such as a GameObject or
            // Transform, writes "{}" here because FieldsOf stops at such types, whereas Unity
            // throws an ArgumentException for engine types.
            if (obj == null || obj is Object o && o == null) return "";
            var sb = new StringBuilder();
            WriteObject(sb, obj, obj.GetType(), 0, prettyPrint);
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(Object).IsAssignableFrom(type))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            using JsonDocument doc = Parse(json);
            object target = CreateInstance(type);
            Populate(target, type, doc.RootElement);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (objectToOverwrite == null) throw new ArgumentNullException(nameof(objectToOverwrite));
            if (string.IsNullOrEmpty(json)) return;
            using JsonDocument doc = Parse(json);
            // No engine-type check is made here, whereas Unity overwrites only MonoBehaviour and
            // ScriptableObject among engine objects and throws for the others.
            Populate(objectToOverwrite, objectToOverwrite.GetType(), doc.RootElement);
        }

        static JsonDocument Parse(string json)
        {
            JsonDocument doc;
            try { doc = JsonDocument.Parse(json); }
            catch (JsonException ex) { throw new ArgumentException("JSON parse error: " + ex.Message, ex); }
            if (doc.RootElement.ValueKind != JsonValueKind.Object)
            {
                doc.Dispose();
                throw new ArgumentException("JSON must represent an object type.");
            }
            return doc;
        }

        // Which fields are serialized: the type and its bases (base first), public or [SerializeField], not static, readonly or [NonSerialized].
        static Field[] FieldsOf(Type type)
        {
            return s_Fields.GetOrAdd(type, t =>
            {
                var result = new List<Field>();
                if (s_EngineStructs.TryGetValue(t, out string[] names))
                {
                    foreach (string n in names)
                    {
                        string[] parts = n.Split(':');
                        result.Add(new Field { name = parts[0], info = t.GetField(parts[parts.Length - 1]) });
                    }
                    return result.ToArray();
                }
                var chain = new List<Type>();
                for (Type b = t; b != null && b != typeof(object) && b != typeof(ValueType) && !IsEngineObjectBase(b); b = b.BaseType) chain.Add(b);
                chain.Reverse();
                var seen = new HashSet<string>();
                foreach (Type b in chain)
                {
                    foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || f.IsNotSerialized) continue;
                        if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
                        if (KindOf(f.FieldType) == Kind.Skip || !seen.Add(f.Name)) continue;
                        result.Add(new Field { name = f.Name, info = f });
                    }
                }
                return result.ToArray();
            });
        }

        static bool IsEngineObjectBase(Type t)
        {
            return t.Assembly == typeof(Object).Assembly && typeof(Object).IsAssignableFrom(t);
        }

        static Kind KindOf(Type t)
        {
            return s_Kinds.GetOrAdd(t, type =>
            {
                if (type == typeof(bool)) return Kind.Bool;
                if (type == typeof(float) || type == typeof(double)) return Kind.Float;
                if (type == typeof(string)) return Kind.String;
                if (type.IsEnum) return Kind.Enum;
                if (type.IsPrimitive) return type == typeof(IntPtr) || type == typeof(UIntPtr) ? Kind.Skip : Kind.Integer;
                if (typeof(Object).IsAssignableFrom(type)) return Kind.EngineObject;
                if (type.IsArray)
                    return type.GetArrayRank() == 1 && IsElementKind(KindOf(type.GetElementType())) ? Kind.Array : Kind.Skip;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                    return IsElementKind(KindOf(type.GetGenericArguments()[0])) ? Kind.List : Kind.Skip;
                if (s_EngineStructs.ContainsKey(type)) return Kind.Object;
                if ((type.Attributes & TypeAttributes.Serializable) == 0 || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters) return Kind.Skip;
                if (typeof(Delegate).IsAssignableFrom(type) || type.Assembly == typeof(object).Assembly) return Kind.Skip;
                if (type.Namespace != null && (type.Namespace == "System" || type.Namespace.StartsWith("System."))) return Kind.Skip;
                return Kind.Object;
            });
        }

        static bool IsElementKind(Kind k) { return k != Kind.Skip && k != Kind.Array && k != Kind.List; }

        static object CreateInstance(Type type)
        {
            if (type.IsValueType) return Activator.CreateInstance(type);
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor == null) return RuntimeHelpers.GetUninitializedObject(type);
            try { return ctor.Invoke(null); }
            catch (TargetInvocationException ex) when (ex.InnerException != null) { throw ex.InnerException; }
        }

        // ---- writing ----

        static void WriteObject(StringBuilder sb, object obj, Type type, int depth, bool pretty)
        {
            sb.Append('{');
            bool any = false;
            foreach (Field f in FieldsOf(type))
            {
                Type ft = f.info.FieldType;
                Kind k = KindOf(ft);
                if (depth >= MaxDepth && NestsObject(ft, k)) continue;
                sb.Append(any ? "," : "");
                any = true;
                NewLine(sb, depth + 1, pretty);
                WriteString(sb, f.name);
                sb.Append(pretty ? ": " : ":");
                WriteValue(sb, f.info.GetValue(obj), ft, k, depth + 1, pretty);
            }
            if (any) NewLine(sb, depth, pretty);
            sb.Append('}');
        }

        static bool NestsObject(Type t, Kind k)
        {
            if (k == Kind.Object) return true;
            if (k == Kind.Array) return KindOf(t.GetElementType()) == Kind.Object;
            if (k == Kind.List) return KindOf(t.GetGenericArguments()[0]) == Kind.Object;
            return false;
        }

        static void WriteValue(StringBuilder sb, object value, Type type, Kind kind, int depth, bool pretty)
        {
            switch (kind)
            {
                case Kind.Bool:
                    sb.Append((bool)value ? "true" : "false");
                    break;
                case Kind.Integer:
                    sb.Append(value is char c ? ((int)c).ToString(CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture));
                    break;
                case Kind.Float:
                    WriteFloat(sb, value is float f ? f.ToString("R", CultureInfo.InvariantCulture) : ((double)value).ToString("R", CultureInfo.InvariantCulture));
                    break;
                case Kind.String:
                    WriteString(sb, (string)value ?? "");
                    break;
                case Kind.Enum:
                    sb.Append(Convert.ToString(Convert.ChangeType(value, Enum.GetUnderlyingType(type)), CultureInfo.InvariantCulture));
                    break;
                case Kind.EngineObject:
                    Object o = value as Object;
                    sb.Append('{');
                    NewLine(sb, depth + 1, pretty);
                    sb.Append(pretty ? "\"instanceID\": " : "\"instanceID\":");
                    sb.Append((o == null ? 0 : o.GetInstanceID()).ToString(CultureInfo.InvariantCulture));
                    NewLine(sb, depth, pretty);
                    sb.Append('}');
                    break;
                case Kind.Array:
                case Kind.List:
                    Type et = kind == Kind.Array ? type.GetElementType() : type.GetGenericArguments()[0];
                    Kind ek = KindOf(et);
                    var list = value as IList;
                    sb.Append('[');
                    if (list != null && list.Count > 0)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            if (i > 0) sb.Append(',');
                            NewLine(sb, depth + 1, pretty);
                            WriteValue(sb, list[i], et, ek, depth + 1, pretty);
                        }
                        NewLine(sb, depth, pretty);
                    }
                    sb.Append(']');
                    break;
                case Kind.Object:
                    WriteObject(sb, value ?? CreateInstance(type), type, depth, pretty);
                    break;
            }
        }

        static void WriteFloat(StringBuilder sb, string s)
        {
            if (s == "NaN" || s.EndsWith("Infinity"))
            {
                WriteString(sb, s);
                return;
            }
            sb.Append(s);
            if (s.IndexOf('.') < 0 && s.IndexOf('E') < 0) sb.Append(".0");
        }

        static void WriteString(StringBuilder sb, string s)
        {
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("X4", CultureInfo.InvariantCulture));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }

        static void NewLine(StringBuilder sb, int depth, bool pretty)
        {
            if (!pretty) return;
            sb.Append('\n').Append(' ', depth * 4);
        }

        // ---- reading ----

        static void Populate(object target, Type type, JsonElement json)
        {
            foreach (Field f in FieldsOf(type))
            {
                if (!json.TryGetProperty(f.name, out JsonElement el)) continue;
                Type ft = f.info.FieldType;
                object current = f.info.GetValue(target);
                if (TryRead(el, ft, KindOf(ft), current, out object value)) f.info.SetValue(target, value);
            }
        }

        static bool TryRead(JsonElement el, Type type, Kind kind, object current, out object value)
        {
            value = null;
            if (el.ValueKind == JsonValueKind.Null || el.ValueKind == JsonValueKind.Undefined) return false;
            switch (kind)
            {
                case Kind.Bool:
                    if (el.ValueKind == JsonValueKind.True || el.ValueKind == JsonValueKind.False) value = el.GetBoolean();
                    else if (TryNumber(el, out double b)) value = b != 0;
                    else if (el.ValueKind == JsonValueKind.String && bool.TryParse(el.GetString(), out bool parsed)) value = parsed;
                    else return false;
                    return true;
                case Kind.Integer:
                case Kind.Enum:
                {
                    Type target = kind == Kind.Enum ? Enum.GetUnderlyingType(type) : type;
                    object n;
                    if (el.ValueKind == JsonValueKind.Number && el.TryGetInt64(out long l)) n = l;
                    else if (el.ValueKind == JsonValueKind.Number && el.TryGetUInt64(out ulong ul)) n = ul;
                    else if (TryNumber(el, out double d)) n = (long)d;
                    else if (el.ValueKind == JsonValueKind.True || el.ValueKind == JsonValueKind.False) n = el.GetBoolean() ? 1L : 0L;
                    else return false;
                    object converted = target == typeof(char) ? (char)(ushort)ConvertInteger(n, typeof(ushort)) : ConvertInteger(n, target);
                    value = kind == Kind.Enum ? Enum.ToObject(type, converted) : converted;
                    return true;
                }
                case Kind.Float:
                    if (!TryNumber(el, out double fl)) return false;
                    value = type == typeof(float) ? (object)(float)fl : fl;
                    return true;
                case Kind.String:
                    if (el.ValueKind == JsonValueKind.String) value = el.GetString();
                    else if (el.ValueKind == JsonValueKind.Number) value = el.GetRawText();
                    else if (el.ValueKind == JsonValueKind.True || el.ValueKind == JsonValueKind.False) value = el.GetBoolean() ? "true" : "false";
                    else return false;
                    return true;
                case Kind.EngineObject:
                    return false;
                case Kind.Array:
                case Kind.List:
                {
                    if (el.ValueKind != JsonValueKind.Array) return false;
                    Type et = kind == Kind.Array ? type.GetElementType() : type.GetGenericArguments()[0];
                    Kind ek = KindOf(et);
                    var items = new List<object>();
                    foreach (JsonElement item in el.EnumerateArray())
                    {
                        object fresh = ek == Kind.Object ? CreateInstance(et) : et.IsValueType ? Activator.CreateInstance(et) : null;
                        items.Add(TryRead(item, et, ek, fresh, out object v) ? v : fresh);
                    }
                    IList result = kind == Kind.Array ? Array.CreateInstance(et, items.Count) : (IList)Activator.CreateInstance(type);
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (kind == Kind.Array) result[i] = items[i];
                        else result.Add(items[i]);
                    }
                    value = result;
                    return true;
                }
                case Kind.Object:
                    if (el.ValueKind != JsonValueKind.Object) return false;
                    value = current ?? CreateInstance(type);
                    Populate(value, type, el);
                    return true;
            }
            return false;
        }

        static bool TryNumber(JsonElement el, out double d)
        {
            d = 0;
            if (el.ValueKind == JsonValueKind.Number) { d = el.GetDouble(); return true; }
            return el.ValueKind == JsonValueKind.String && double.TryParse(el.GetString(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
        }

        static object ConvertInteger(object n, Type target)
        {
            unchecked
            {
                if (n is ulong u)
                {
                    if (target == typeof(ulong)) return u;
                    n = (long)u;
                }
                long l = (long)n;
                if (target == typeof(int)) return (int)l;
                if (target == typeof(long)) return l;
                if (target == typeof(uint)) return (uint)l;
                if (target == typeof(ulong)) return (ulong)l;
                if (target == typeof(short)) return (short)l;
                if (target == typeof(ushort)) return (ushort)l;
                if (target == typeof(byte)) return (byte)l;
                if (target == typeof(sbyte)) return (sbyte)l;
                return Convert.ChangeType(l, target, CultureInfo.InvariantCulture);
            }
        }
    }
}
