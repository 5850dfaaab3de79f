// Stand-in for Unity's serializer rules: which fields are serialized, their defaults, and field copying for Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Picks by reflection which fields of a type are serialized, caching the list per type, fills
    /// a new script's null arrays, lists, strings and serializable class fields with fresh
    /// defaults, and copies serialized fields into a clone, pointing references to objects in the
    /// copied tree at their copies.
    /// </summary>
    internal static class Serializer
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>Engine-side components (this assembly) keep all their state; scripts only their serialized fields.</summary>
        static bool IsEngineType(Type t) => t.Assembly == typeof(Object).Assembly;

        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] fs)) return fs;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Inst))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) continue;
                    if (t == typeof(Transform) || t == typeof(GameObject)) continue;
                    if (IsEngineType(t) ? true : (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && IsSerializable(f.FieldType))
                        list.Add(f);
                }
            return s_Fields[type] = list.ToArray();
        }
        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }
        static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsGenericTypeDefinition) return false;
            if (t.IsValueType) return t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            return t.IsDefined(typeof(SerializableAttribute), false) && t.Namespace?.StartsWith("System") != true;
        }
        static bool IsSerializableClass(Type t) => !t.IsValueType && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t) && IsSerializableElement(t)
            && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;

        /// <summary>What Unity's serializer gives a new script: lists and arrays empty, [Serializable] class fields a new instance.</summary>
        internal static void ApplyDefaults(object obj, bool deep, int depth = 0)
        {
            if (depth > 7 || obj == null || IsEngineType(obj.GetType())) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                object v = NewDefault(f.FieldType, depth);
                if (v != null) f.SetValue(obj, v);
            }
        }
        internal static object NewDefault(Type t, int depth)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(string)) return "";
            // Nested serializable class defaults stop at depth 7 in this stub, and CloneValue
            // likewise stops copying past depth 7, whereas Unity's serializer goes down to a depth
            // limit of 10.
            if (depth < 7 && IsSerializableClass(t))
            {
                object o = Activator.CreateInstance(t, true);
                ApplyDefaults(o, true, depth + 1);
                return o;
            }
            return null;
        }

        internal static Object ShallowClone(Object o)
        {
            var c = (Object)s_MemberwiseClone.Invoke(o, null);
            c.m_Id = new Object().m_Id;
            return c;
        }

        /// <summary>Copies the serialized fields of a component into its clone; references into the copied tree point at the copies.</summary>
        internal static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(dst, CloneValue(f.GetValue(src), map, IsEngineType(f.DeclaringType), 0));
        }
        static object CloneValue(object v, Dictionary<Object, Object> map, bool shallow, int depth)
        {
            if (v == null) return null;
            if (v is Object uo) return uo != null && map.TryGetValue(uo, out Object mapped) ? mapped : v;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || shallow || depth > 7) return v;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CloneValue(arr.GetValue(i), map, false, depth + 1), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list) copy.Add(CloneValue(item, map, false, depth + 1));
                return copy;
            }
            if (!IsSerializableElement(t)) return v;
            object o = t.IsValueType ? v : t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : s_MemberwiseClone.Invoke(v, null);
            foreach (FieldInfo f in Fields(t)) f.SetValue(o, CloneValue(f.GetValue(v), map, false, depth + 1));
            return o;
        }
    }
}
