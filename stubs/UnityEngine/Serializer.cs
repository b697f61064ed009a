// Stand-in for the Unity engine (UnityEngine): what its serializer does for the game's scripts. New
// components get empty arrays and lists and constructed [Serializable] fields; Object.Instantiate
// copies the serialized fields of a whole hierarchy and points references inside it at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) yield return f;
                }
            }
        }

        static bool IsSerializableClass(Type t)
        {
            return t.IsClass && !t.IsAbstract && !t.IsArray && !t.IsGenericType && t != typeof(string)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t)
                && t.IsDefined(typeof(SerializableAttribute), false) && t.GetConstructor(Type.EmptyTypes) != null;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        static object New(Type t, int depth)
        {
            object o = Activator.CreateInstance(t);
            InitDefaults(o, depth + 1);
            return o;
        }

        /// <summary>Leaves a new object's serialized fields as Unity's serializer does.</summary>
        internal static void InitDefaults(object obj, int depth)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(obj.GetType()))
            {
                Type t = f.FieldType;
                object v = f.GetValue(obj);
                if (t.IsArray)
                {
                    Type e = t.GetElementType();
                    Array a = (Array)v ?? Array.CreateInstance(e, 0);
                    if (IsSerializableClass(e))
                    {
                        for (int i = 0; i < a.Length; i++) if (a.GetValue(i) == null) a.SetValue(New(e, depth), i);
                    }
                    f.SetValue(obj, a);
                }
                else if (IsList(t))
                {
                    if (v == null) f.SetValue(obj, Activator.CreateInstance(t));
                }
                else if (IsSerializableClass(t))
                {
                    if (v == null) f.SetValue(obj, New(t, depth));
                    else InitDefaults(v, depth + 1);
                }
            }
        }

        internal static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            if (original is ScriptableObject)
            {
                object so = Activator.CreateInstance(original.GetType(), true);
                Copy(original, so, new Dictionary<Object, Object>());
                ((Object)so).name = original.name + "(Clone)";
                return (T)so;
            }
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (pair.Key is Component) Copy(pair.Key, pair.Value, map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            PlayerLoop.RefreshTree(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.SetActiveSilently(source.activeSelf);
            copy.layer = source.layer;
            map[source] = copy;
            Transform st = source.transform, ct = copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition;
            ct.localRotation = st.localRotation;
            ct.localScale = st.localScale;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in st.children)
            {
                GameObject cg = CloneTree(child.gameObject, map);
                cg.transform.SetParentSilently(ct);
            }
            return copy;
        }

        static void Copy(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Value(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).SetEnabledSilently(b.enabled);
        }

        static object Value(object v, Dictionary<Object, Object> map)
        {
            // A null array, list or plain [Serializable] class value stays null in the clone in
            // this stub. Unity cannot store null for these, so its clone gets an empty array or
            // list, or a new instance of the class.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Value(a.GetValue(i), map), i);
                return na;
            }
            if (IsList(t))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v) nl.Add(Value(item, map));
                return nl;
            }
            if (IsSerializableClass(t))
            {
                object n = Activator.CreateInstance(t);
                Copy(v, n, map);
                return n;
            }
            return v;
        }
    }
}
