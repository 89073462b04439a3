// Plain stand-in for the Unity engine that lets the project's code run: GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal readonly RectTransform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_DontDestroy;

        // Host-facing: a placeholder, which makes up what it is asked for (see GetComponent, Transform.GetChild/Find).
        public bool blank { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool asRoot)
        {
            this.name = name;
            // Every object gets a RectTransform here, so GetComponent<RectTransform>() always
            // finds one, whereas in Unity only UI objects carry a RectTransform.
            m_Transform = new RectTransform { m_GameObject = this };
            m_Components.Add(m_Transform);
            if (asRoot) Engine.roots.Add(this);
        }

        public Transform transform => m_Transform;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; !(t is null); t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf || t.m_GameObject.m_Destroyed) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here, whereas Unity throws
            // MissingReferenceException when a destroyed GameObject is used.
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool was = activeInHierarchy;
            m_ActiveSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && c is T found) return found;
            if (blank && !m_Destroyed && Placeholders.IsAddable(typeof(T)))
                return (T)(object)AddComponent(typeof(T));
            return default;
        }

        public T GetComponentInParent<T>() => m_Transform.GetComponentInParent<T>();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (m_Destroyed) throw new InvalidOperationException("The object of type 'GameObject' has been destroyed.");
            if (typeof(Transform).IsAssignableFrom(type)) return m_Transform;
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!(rc.m_Type0 is null) && !HasComponent(rc.m_Type0)) AddComponent(rc.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Behaviour b) Engine.behaviours.Add(b);
            Placeholders.Fill(c);
            if (c is Behaviour nb && !c.m_Destroyed && activeInHierarchy) Engine.AwakeAndEnable(nb);
            return c;
        }

        bool HasComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return true;
            return false;
        }

        // Finds an active object by name, or by a path "a/b" (a leading '/' anchors it at a root).
        public static GameObject Find(string name)
        {
            if (name is null) throw new ArgumentNullException(nameof(name));
            bool rooted = name.StartsWith("/");
            string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0) return null;
            foreach (GameObject go in Engine.Walk(true))
            {
                Transform t = go.m_Transform;
                int i = parts.Length - 1;
                for (; i >= 0 && !(t is null) && t.m_GameObject.name == parts[i]; i--) t = t.m_Parent;
                if (i < 0 && (!rooted || t is null)) return go;
            }
            return null;
        }
    }
}
