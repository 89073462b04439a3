// Plain stand-in for the Unity engine that lets the project's code run: Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.m_Transform;
        internal override string GetName() => m_GameObject.name;
        internal override void SetName(string value) => m_GameObject.name = value;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();

        // Self, then each ancestor; only objects active in the hierarchy are searched.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; !(t is null); t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (!c.m_Destroyed && c is T found) return found;
            }
            return default;
        }

        /// <summary>
        /// Only this overload exists here; Unity also has a parameterless GetComponentsInChildren,
        /// which skips inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (t.m_GameObject.m_Destroyed || (!includeInactive && !t.m_GameObject.activeInHierarchy)) return;
            foreach (Component c in t.m_GameObject.m_Components)
                if (!c.m_Destroyed && c is T found) list.Add(found);
            foreach (Transform child in t.m_Children) Collect(child, includeInactive, list);
        }
    }

    public class Behaviour : Component
    {
        bool m_Enabled = true;
        [NonSerialized] internal bool m_Awoken, m_EnableCalled, m_Started;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_Destroyed || !m_Awoken || !m_GameObject.activeInHierarchy) return;
                if (value && !m_EnableCalled) { m_EnableCalled = true; Engine.Send(this, Messages.Get(GetType()).OnEnable); }
                else if (!value && m_EnableCalled) { m_EnableCalled = false; Engine.Send(this, Messages.Get(GetType()).OnDisable); }
            }
        }

        /// <summary>
        /// This is internal in this stub, whereas Unity's Behaviour.isActiveAndEnabled is public,
        /// so game code cannot read it here.
        /// </summary>
        internal bool isActiveAndEnabled => !m_Destroyed && m_Enabled && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine is null) { Debug.LogError("Coroutine couldn't be started because the routine is null"); return null; }
            if (m_Destroyed || !m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopAllCoroutines() => Engine.StopCoroutines(this);

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
    }
}
