// Plain stand-in for the Unity engine that lets the project's code run: Object and the asset types.
using System;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        [NonSerialized] internal bool m_Destroyed;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string value) => m_Name = value;

        public static implicit operator bool(Object o) => !(o is null) && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.m_Destroyed, bNull = b is null || b.m_Destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original);
        public static void Destroy(Object obj) => Engine.Destroy(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!(go is null)) go.m_DontDestroy = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Engine.Walk(true))
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }
    public class Texture : Object { }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// The body is empty, whereas Unity frees the texture's memory.
        /// </summary>
        public void Release() { }
    }

    public class AssetBundle : Object
    {
        /// <summary>
        /// The argument is ignored: only the bundle is marked destroyed, whereas Unity with true
        /// also destroys the objects loaded from it.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => m_Destroyed = true;
    }
}
