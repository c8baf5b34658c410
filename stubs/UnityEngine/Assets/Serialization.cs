// Stand-in for Unity's serializer (serialized fields, JSON value decoding, value copying) for Resources, Instantiate and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    // One serialized member: a field, or for engine types a property.
    internal sealed class SerializedMember
    {
        public string Name;
        public Type Type;
        public bool IsField;
        public Func<object, object> Get;
        public Action<object, object> Set;
    }

    internal static class Serialization
    {
        // Unity stops nesting serializable classes at depth 10.
        private const int MaxDepth = 10;
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Assembly engine = typeof(Object).Assembly;
        private static readonly Dictionary<Type, List<SerializedMember>> cache = new Dictionary<Type, List<SerializedMember>>();

        // The serialized members of a type, base classes first: public or [SerializeField] instance fields that are
        // not [NonSerialized], readonly or const and whose type Unity serializes. Engine (stub) objects add their
        // public read/write auto-properties, Transform/RectTransform their local pose and rect values, and every
        // Behaviour ends with "enabled".
        internal static List<SerializedMember> Members(Type type)
        {
            lock (cache)
            {
                List<SerializedMember> list;
                if (!cache.TryGetValue(type, out list))
                {
                    list = BuildMembers(type);
                    cache[type] = list;
                }
                return list;
            }
        }

        // A member by name for decoding: a serialized member, or any public writable property of an engine type
        // (so a prefab may set e.g. "localEulerAngles" or "offsetMin").
        internal static SerializedMember Find(Type type, string name)
        {
            foreach (SerializedMember m in Members(type))
            {
                if (m.Name == name)
                {
                    return m;
                }
            }
            if (type.Assembly == engine && typeof(Object).IsAssignableFrom(type))
            {
                foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (p.Name == name && IsPlainProperty(p))
                    {
                        return PropertyMember(p);
                    }
                }
            }
            return null;
        }

        private static List<SerializedMember> BuildMembers(Type type)
        {
            var list = new List<SerializedMember>();
            if (typeof(Transform).IsAssignableFrom(type))
            {
                AddTransformMembers(list, type);
                return list;
            }
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && !IsEngineBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                var fields = new List<FieldInfo>(t.GetFields(Declared));
                fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
                foreach (FieldInfo f in fields)
                {
                    if (IsSerializedField(f))
                    {
                        list.Add(FieldMember(f));
                    }
                }
            }
            // Public read/write auto-properties of engine types count as serialized members here,
            // whereas Unity's serializer stores fields only and never serializes C# properties.
            if (type.Assembly == engine && typeof(Object).IsAssignableFrom(type))
            {
                var seen = new HashSet<string>();
                foreach (SerializedMember m in list)
                {
                    seen.Add(m.Name);
                }
                for (int i = chain.Count - 1; i >= 0; i--)
                {
                    foreach (PropertyInfo p in chain[i].GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                    {
                        if (IsPlainProperty(p) && IsAutoProperty(p) && IsSerializable(p.PropertyType) && seen.Add(p.Name))
                        {
                            list.Add(PropertyMember(p));
                        }
                    }
                }
            }
            if (typeof(Behaviour).IsAssignableFrom(type))
            {
                Add(list, "enabled", typeof(bool), o => ((Behaviour)o).enabled, (o, v) => ((Behaviour)o).enabled = (bool)v);
            }
            return list;
        }

        // Set in this order: pose first, then the rect values (anchoredPosition last, it decides the x/y position).
        private static void AddTransformMembers(List<SerializedMember> list, Type type)
        {
            Add(list, "localPosition", typeof(Vector3), o => ((Transform)o).localPosition, (o, v) => ((Transform)o).localPosition = (Vector3)v);
            Add(list, "localRotation", typeof(Quaternion), o => ((Transform)o).localRotation, (o, v) => ((Transform)o).localRotation = (Quaternion)v);
            Add(list, "localScale", typeof(Vector3), o => ((Transform)o).localScale, (o, v) => ((Transform)o).localScale = (Vector3)v);
            if (typeof(RectTransform).IsAssignableFrom(type))
            {
                Add(list, "anchorMin", typeof(Vector2), o => ((RectTransform)o).anchorMin, (o, v) => ((RectTransform)o).anchorMin = (Vector2)v);
                Add(list, "anchorMax", typeof(Vector2), o => ((RectTransform)o).anchorMax, (o, v) => ((RectTransform)o).anchorMax = (Vector2)v);
                Add(list, "pivot", typeof(Vector2), o => ((RectTransform)o).pivot, (o, v) => ((RectTransform)o).pivot = (Vector2)v);
                Add(list, "sizeDelta", typeof(Vector2), o => ((RectTransform)o).sizeDelta, (o, v) => ((RectTransform)o).sizeDelta = (Vector2)v);
                Add(list, "anchoredPosition", typeof(Vector2), o => ((RectTransform)o).anchoredPosition, (o, v) => ((RectTransform)o).anchoredPosition = (Vector2)v);
            }
        }

        private static void Add(List<SerializedMember> list, string name, Type type, Func<object, object> get, Action<object, object> set)
        {
            list.Add(new SerializedMember { Name = name, Type = type, Get = get, Set = set });
        }

        private static SerializedMember FieldMember(FieldInfo f)
        {
            return new SerializedMember { Name = f.Name, Type = f.FieldType, IsField = true, Get = f.GetValue, Set = f.SetValue };
        }

        private static SerializedMember PropertyMember(PropertyInfo p)
        {
            return new SerializedMember { Name = p.Name, Type = p.PropertyType, Get = p.GetValue, Set = p.SetValue };
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(ScriptableObject) || t == typeof(GameObject);
        }

        private static bool IsPlainProperty(PropertyInfo p)
        {
            return p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0;
        }

        // Only auto-properties count as stored state; computed ones (fallbacks, side effects) are left alone.
        private static bool IsAutoProperty(PropertyInfo p)
        {
            return p.DeclaringType.GetField("<" + p.Name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic) != null;
        }

        private static bool IsSerializedField(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || (f.Attributes & FieldAttributes.NotSerialized) != 0)
            {
                return false;
            }
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false))
            {
                return false;
            }
            return IsSerializable(f.FieldType);
        }

        // Kinds Unity serializes: primitives, string, enums, Object references, engine value types, AnimationCurve,
        // [Serializable] classes/structs of the game or engine, and one-level arrays and List<> of those.
        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray)
            {
                return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            }
            if (IsList(t))
            {
                return IsElement(t.GetGenericArguments()[0]);
            }
            return IsElement(t);
        }

        private static bool IsElement(Type t)
        {
            if (t.IsArray || IsList(t))
            {
                return false;
            }
            if ((t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr)) || t == typeof(string) || t.IsEnum)
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Assembly == engine))
            {
                return true;
            }
            return IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t)
        {
            return (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsAbstract && !t.IsGenericTypeDefinition && !t.IsPrimitive
                && !t.IsEnum && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t)
                && !typeof(Object).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                return Activator.CreateInstance(t, true);
            }
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        // What Unity's serializer makes of a null value: "" for strings, empty arrays and lists, a new instance for
        // [Serializable] classes; null for Object references.
        internal static object DefaultFor(Type t, int depth)
        {
            if (t == typeof(string))
            {
                return "";
            }
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (t.IsValueType)
            {
                return Activator.CreateInstance(t);
            }
            if (IsSerializableClass(t) && depth < MaxDepth)
            {
                object o = New(t);
                FillNulls(o, depth + 1);
                return o;
            }
            return null;
        }

        // Replaces null serialized fields (also inside nested serializable values) as Unity's serializer would.
        internal static void FillNulls(object target, int depth = 0)
        {
            foreach (SerializedMember m in Members(target.GetType()))
            {
                if (!m.IsField)
                {
                    continue;
                }
                object value = m.Get(target);
                if (value == null)
                {
                    m.Set(target, DefaultFor(m.Type, depth));
                }
                else if (IsSerializableClass(m.Type) && depth < MaxDepth)
                {
                    FillNulls(value, depth + 1);
                    if (m.Type.IsValueType)
                    {
                        m.Set(target, value);
                    }
                }
            }
        }

        // ---- Copying (Instantiate) ----

        // A copy of a serialized value: references to objects in map point at their clones, other Object
        // references stay; arrays, lists and [Serializable] classes are deep-copied.
        internal static object Copy(object value, Type t, IDictionary<Object, Object> map, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                Object o = value as Object;
                Object clone;
                if (!(o is null) && map != null && map.TryGetValue(o, out clone))
                {
                    return clone;
                }
                return value;
            }
            if (value == null)
            {
                return DefaultFor(t, depth);
            }
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || (t.IsValueType && t.Assembly == engine))
            {
                return value;
            }
            if (t.IsArray)
            {
                var source = (Array)value;
                Type elementType = t.GetElementType();
                Array copy = Array.CreateInstance(elementType, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(Copy(source.GetValue(i), elementType, map, depth + 1), i);
                }
                return copy;
            }
            if (IsList(t))
            {
                Type elementType = t.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(Copy(item, elementType, map, depth + 1));
                }
                return copy;
            }
            if (IsSerializableClass(t))
            {
                if (depth >= MaxDepth)
                {
                    return null;
                }
                object copy = New(t);
                CopyMembers(value, copy, map, depth + 1);
                return copy;
            }
            return value;
        }

        // Copies every serialized member of source into target (same type). Engine properties that throw are skipped.
        internal static void CopyMembers(object source, object target, IDictionary<Object, Object> map, int depth = 0)
        {
            foreach (SerializedMember m in Members(target.GetType()))
            {
                if (m.IsField)
                {
                    m.Set(target, Copy(m.Get(source), m.Type, map, depth));
                    continue;
                }
                try
                {
                    m.Set(target, Copy(m.Get(source), m.Type, map, depth));
                }
                catch (Exception)
                {
                }
            }
        }

        // ---- Decoding (prefabs, assets, JsonUtility) ----

        // Sets the members named in a JSON object. With a context (resource files) unknown names and bad values are
        // warnings naming the context; without one (JsonUtility) unknown names are ignored and bad values throw.
        // A key "@name" sets member "name" (for fields called like the format's own keys, e.g. "@type").
        internal static void Populate(object target, JsonElement json, Func<string, Type, Object> refs, string context, bool skipType, int depth = 0)
        {
            if (json.ValueKind != JsonValueKind.Object)
            {
                throw new FormatException("expected a JSON object for " + target.GetType().Name);
            }
            foreach (JsonProperty p in json.EnumerateObject())
            {
                if (skipType && p.Name == "type")
                {
                    continue;
                }
                string name = p.Name.StartsWith("@", StringComparison.Ordinal) ? p.Name.Substring(1) : p.Name;
                SerializedMember m = Find(target.GetType(), name);
                if (m == null)
                {
                    if (context != null)
                    {
                        Debug.LogWarning(context + ": " + target.GetType().Name + " has no serialized field '" + name + "'");
                    }
                    continue;
                }
                if (context == null)
                {
                    m.Set(target, Decode(p.Value, m.Type, refs, null, depth));
                    continue;
                }
                try
                {
                    m.Set(target, Decode(p.Value, m.Type, refs, context, depth));
                }
                catch (Exception e)
                {
                    Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                    Debug.LogWarning(context + ": " + target.GetType().Name + "." + name + ": " + inner.Message);
                }
            }
        }

        // A JSON value as a value of type t. refs resolves {"ref": path} (null: not allowed here).
        internal static object Decode(JsonElement e, Type t, Func<string, Type, Object> refs, string context, int depth)
        {
            if (typeof(Object).IsAssignableFrom(t))
            {
                return DecodeReference(e, t, refs);
            }
            if (e.ValueKind == JsonValueKind.Null)
            {
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            }
            if (t == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (t == typeof(bool))
            {
                return e.GetBoolean();
            }
            if (t.IsEnum)
            {
                return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive)
            {
                return DecodeNumber(e, t);
            }
            if (t.IsArray)
            {
                Type elementType = t.GetElementType();
                Array array = Array.CreateInstance(elementType, e.GetArrayLength());
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    array.SetValue(Decode(item, elementType, refs, context, depth + 1), i++);
                }
                return array;
            }
            if (IsList(t))
            {
                Type elementType = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                foreach (JsonElement item in e.EnumerateArray())
                {
                    list.Add(Decode(item, elementType, refs, context, depth + 1));
                }
                return list;
            }
            if (t == typeof(Color))
            {
                return DecodeColor(e);
            }
            if (t == typeof(AnimationCurve))
            {
                return DecodeCurve(e, refs, context, depth);
            }
            if (t.IsValueType && t.Assembly == engine)
            {
                return DecodeStruct(e, t, refs, context, depth);
            }
            if (IsSerializableClass(t))
            {
                object o = New(t);
                Populate(o, e, refs, context, false, depth + 1);
                return o;
            }
            throw new FormatException("can't decode a " + t.Name);
        }

        // {"ref": path} (an object in the same prefab), {"res": path} (Resources.Load(path, t)), null.
        private static Object DecodeReference(JsonElement e, Type t, Func<string, Type, Object> refs)
        {
            if (e.ValueKind == JsonValueKind.Null)
            {
                return null;
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                JsonElement path;
                if (e.TryGetProperty("ref", out path))
                {
                    if (refs == null)
                    {
                        throw new FormatException("{\"ref\": ...} can't be used here");
                    }
                    return refs(path.GetString(), t);
                }
                if (e.TryGetProperty("res", out path))
                {
                    return Resources.Load(path.GetString(), t);
                }
            }
            throw new FormatException("expected {\"ref\": path}, {\"res\": path} or null for a " + t.Name);
        }

        private static object DecodeNumber(JsonElement e, Type t)
        {
            if (t == typeof(float))
            {
                return e.GetSingle();
            }
            if (t == typeof(double))
            {
                return e.GetDouble();
            }
            long l;
            if (e.TryGetInt64(out l))
            {
                return Convert.ChangeType(l, t, CultureInfo.InvariantCulture);
            }
            return Convert.ChangeType((long)e.GetDouble(), t, CultureInfo.InvariantCulture);
        }

        // [r,g,b(,a)] or "#RRGGBB(AA)"; alpha defaults to 1.
        private static Color DecodeColor(JsonElement e)
        {
            if (e.ValueKind == JsonValueKind.String)
            {
                string hex = e.GetString().TrimStart('#');
                if (hex.Length != 6 && hex.Length != 8)
                {
                    throw new FormatException("bad colour \"" + e.GetString() + "\"");
                }
                float[] c = { 0f, 0f, 0f, 1f };
                for (int i = 0; i < hex.Length / 2; i++)
                {
                    c[i] = int.Parse(hex.Substring(i * 2, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture) / 255f;
                }
                return new Color(c[0], c[1], c[2], c[3]);
            }
            float[] rgba = { 0f, 0f, 0f, 1f };
            int n = 0;
            foreach (JsonElement item in e.EnumerateArray())
            {
                rgba[n++] = item.GetSingle();
            }
            return new Color(rgba[0], rgba[1], rgba[2], rgba[3]);
        }

        // [[time, value], ...]; linear between keys.
        private static AnimationCurve DecodeCurve(JsonElement e, Func<string, Type, Object> refs, string context, int depth)
        {
            var list = new List<Keyframe>();
            foreach (JsonElement k in e.EnumerateArray())
            {
                list.Add((Keyframe)DecodeStruct(k, typeof(Keyframe), refs, context, depth));
            }
            return new AnimationCurve(list.ToArray());
        }

        // Engine value types (Vector2/3/4, Quaternion, Rect, Keyframe, ...): an array gives the public fields in
        // declaration order, an object sets fields or properties by name.
        private static object DecodeStruct(JsonElement e, Type t, Func<string, Type, Object> refs, string context, int depth)
        {
            object box = Activator.CreateInstance(t);
            if (e.ValueKind == JsonValueKind.Array)
            {
                List<FieldInfo> fields = PublicFields(t);
                int i = 0;
                foreach (JsonElement item in e.EnumerateArray())
                {
                    if (i >= fields.Count)
                    {
                        throw new FormatException("too many values for a " + t.Name);
                    }
                    fields[i].SetValue(box, Decode(item, fields[i].FieldType, refs, context, depth + 1));
                    i++;
                }
                return box;
            }
            foreach (JsonProperty p in e.EnumerateObject())
            {
                FieldInfo f = t.GetField(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (f != null)
                {
                    f.SetValue(box, Decode(p.Value, f.FieldType, refs, context, depth + 1));
                    continue;
                }
                PropertyInfo prop = t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public);
                if (prop == null || !IsPlainProperty(prop))
                {
                    throw new FormatException(t.Name + " has no '" + p.Name + "'");
                }
                prop.SetValue(box, Decode(p.Value, prop.PropertyType, refs, context, depth + 1));
            }
            return box;
        }

        private static List<FieldInfo> PublicFields(Type t)
        {
            var fields = new List<FieldInfo>(t.GetFields(BindingFlags.Instance | BindingFlags.Public));
            fields.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            return fields;
        }
    }
}
