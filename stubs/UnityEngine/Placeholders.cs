// Plain stand-in for the Unity engine that lets the project's code run: no scene files exist, so AddComponent lays out
// blank placeholders for the unset engine-object fields of a component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Placeholders
    {
        static readonly Assembly s_Stub = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        [ThreadStatic] static HashSet<Type> s_Chain;

        internal static GameObject NewBlankChild(Transform parent, string name)
        {
            var go = new GameObject(name) { blank = true };
            go.m_Transform.SetParent(parent, false);
            return go;
        }

        internal static bool IsAddable(Type t)
            => typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
               && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && !typeof(Transform).IsAssignableFrom(t);

        // Serialized fields as Unity sees them: public or [SerializeField], instance, not [NonSerialized] or readonly; base class first.
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (s_Fields.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            var list = new List<FieldInfo>();
            // Field types are not checked here, unlike Unity, which does not serialize fields of
            // types it cannot store, such as a Dictionary or an interface.
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))) list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        internal static bool IsStubType(Type t) => t.Assembly == s_Stub;

        internal static void Fill(Component c)
        {
            Type type = c.GetType();
            if (s_Chain is null) s_Chain = new HashSet<Type>();
            bool added = s_Chain.Add(type);
            try
            {
                foreach (FieldInfo f in SerializedFields(type))
                {
                    if (IsStubType(f.DeclaringType) || !(f.GetValue(c) is null)) continue;
                    Type ft = f.FieldType;
                    object value = null;
                    if (ft == typeof(GameObject))
                        value = NewBlankChild(c.transform, f.Name);
                    else if (ft == typeof(Transform) || ft == typeof(RectTransform))
                        value = NewBlankChild(c.transform, f.Name).m_Transform;
                    else if (typeof(Component).IsAssignableFrom(ft))
                    {
                        if (IsAddable(ft) && !s_Chain.Contains(ft))
                            value = NewBlankChild(c.transform, f.Name).AddComponent(ft);
                    }
                    else if (ft == typeof(Sprite) || ft == typeof(AudioClip) || typeof(Texture).IsAssignableFrom(ft)
                             || (typeof(ScriptableObject).IsAssignableFrom(ft) && !ft.IsAbstract))
                    {
                        var asset = (Object)Activator.CreateInstance(ft, true);
                        asset.name = f.Name;
                        value = asset;
                    }
                    if (!(value is null) && !c.m_Destroyed) f.SetValue(c, value);
                }
            }
            finally
            {
                if (added) s_Chain.Remove(type);
            }
        }
    }
}
