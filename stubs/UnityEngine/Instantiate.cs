// Plain stand-in for the Unity engine that lets the project's code run: Object.Instantiate, a deep copy of an object
// tree whose references into the tree point at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> s_Copyable = new Dictionary<Type, FieldInfo[]>();

        internal static T Instantiate<T>(T original) where T : Object
        {
            if (original is null || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source is null)
            {
                var asset = (Object)New(original.GetType());
                CopyFields(original, asset, map, 0);
                asset.name = original.name + "(Clone)";
                return (T)asset;
            }
            GameObject root = CreateTree(source, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map, 0);
            root.name = source.name + "(Clone)";
            root.m_Transform.m_LocalPosition = source.m_Transform.position;
            root.m_Transform.m_LocalEuler = source.m_Transform.WorldEuler;
            if (root.activeInHierarchy) Engine.Activate(root);
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }

        static GameObject CreateTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, parent is null) { blank = source.blank };
            go.m_ActiveSelf = source.m_ActiveSelf;
            map[source] = go;
            map[source.m_Transform] = go.m_Transform;
            if (!(parent is null)) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            foreach (Component c in source.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (copy is Behaviour b) Engine.behaviours.Add(b);
                map[c] = copy;
            }
            foreach (Transform child in source.m_Transform.m_Children)
                if (!child.m_Destroyed) CreateTree(child.m_GameObject, go.m_Transform, map);
            return go;
        }

        // The stub's own fields unless [NonSerialized]; other fields as Unity serializes them. Delegates never.
        static FieldInfo[] Copyable(Type type)
        {
            if (s_Copyable.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                if (t == typeof(GameObject)) break;
                if (!Placeholders.IsStubType(t)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            }
            foreach (FieldInfo f in Placeholders.SerializedFields(type))
                if (!Placeholders.IsStubType(f.DeclaringType) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) list.Add(f);
            return s_Copyable[type] = list.ToArray();
        }

        static void CopyFields(object source, object target, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Copyable(source.GetType()))
                if (TryCopy(f.GetValue(source), map, depth, out object value)) f.SetValue(target, value);
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, int depth, out object result)
        {
            result = v;
            switch (v)
            {
                case null: return true;
                case Object o: result = map.TryGetValue(o, out Object copy) ? copy : o; return true;
                case string _: return true;
                case Delegate _: return false;
                // A UnityEvent is replaced by a new empty one, so listeners set in the Inspector
                // are lost, whereas Unity's Instantiate copies persistent listeners.
                case UnityEvent e: result = New(e.GetType()); return true;
                case Array a when a.Rank == 1:
                    {
                        Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                        for (int i = 0; i < a.Length; i++)
                            if (TryCopy(a.GetValue(i), map, depth + 1, out object x)) na.SetValue(x, i);
                        result = na;
                        return true;
                    }
            }
            Type t = v.GetType();
            // Structs are kept as they are, so Object references inside a serializable struct
            // still point into the source tree, whereas Unity remaps them to the copies.
            if (t.IsValueType) return true;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)New(t);
                foreach (object item in (IList)v) nl.Add(TryCopy(item, map, depth + 1, out object x) ? x : null);
                result = nl;
                return true;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System") && depth < 10)
            {
                object n = New(t);
                CopyFields(v, n, map, depth + 1);
                result = n;
                return true;
            }
            return false;
        }

        static object New(Type t)
        {
            try { return Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }
    }
}
