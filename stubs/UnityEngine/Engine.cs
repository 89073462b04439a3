// Plain stand-in for the Unity engine that lets the project's code run: the host-facing entry (EngineHost)
// and the frame loop with Unity's lifecycle messages, coroutines, invokes and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Video;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_PrefsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity-stand-in", "PlayerPrefs.txt");

        // One frame: time advances by deltaTime, then Start, FixedUpdate, Update, invokes, coroutines, tweens, video events, destruction.
        public static void RunFrame(float deltaTime) => Engine.RunFrame(deltaTime);

        // The key is down (Input.GetKeyDown) during the next RunFrame only.
        public static void PressKey(KeyCode key) => Engine.keysPending.Add(key);

        // build returns the scene's root, still inactive; SceneManager.LoadScene names it, activates it and remembers it.
        public static void RegisterScene(string name, Func<GameObject> build) => Engine.sceneBuilders[name] = build;

        // Destroys every object at once (no messages) and clears scenes, time, input, invokes, coroutines, tweens.
        public static void Reset() => Engine.Reset();

        public static bool QuitRequested { get; set; }
        public static IReadOnlyList<GameObject> Roots => Engine.rootsView;

        public static string PrefsPath
        {
            get => s_PrefsPath;
            set { s_PrefsPath = value; PlayerPrefs.Forget(); }
        }
    }

    // Lifecycle messages of a behaviour type, found by name (any access, no parameters), most derived first.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> s_Cache = new Dictionary<Type, Messages>();
        /// <summary>
        /// Only these messages are ever sent here; Unity also calls LateUpdate every frame after
        /// Update, plus others such as OnGUI and OnApplicationPause, none of which this stub calls.
        /// </summary>
        internal MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy, OnApplicationQuit;

        internal static Messages Get(Type type)
        {
            if (s_Cache.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Find(type, "Awake"), OnEnable = Find(type, "OnEnable"), Start = Find(type, "Start"),
                Update = Find(type, "Update"), FixedUpdate = Find(type, "FixedUpdate"), OnDisable = Find(type, "OnDisable"),
                OnDestroy = Find(type, "OnDestroy"), OnApplicationQuit = Find(type, "OnApplicationQuit"),
            };
            s_Cache[type] = m;
            return m;
        }

        internal static MethodInfo Find(Type type, string name)
        {
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo mi = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
                if (mi != null && !mi.IsAbstract && !mi.ContainsGenericParameters) return mi;
            }
            return null;
        }
    }

    internal sealed class InvokeTimer
    {
        internal MonoBehaviour owner;
        internal string method;
        internal double due;
        internal float rate;   // < 0: once
        internal bool cancelled;
    }

    internal static class Engine
    {
        internal const float FixedStep = 0.02f;
        internal const double Epsilon = 1e-5;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly ReadOnlyCollection<GameObject> rootsView = roots.AsReadOnly();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly List<VideoPlayer> videos = new List<VideoPlayer>();
        internal static readonly Dictionary<string, Func<GameObject>> sceneBuilders = new Dictionary<string, Func<GameObject>>();
        internal static readonly List<KeyValuePair<string, GameObject>> scenes = new List<KeyValuePair<string, GameObject>>();
        internal static HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Queue<float> s_RecentDeltas = new Queue<float>();

        internal static int frame;
        internal static double time;
        internal static float deltaTime, smoothDeltaTime;
        static double s_FixedAccumulator;
        static bool s_Quitting;

        // ---- frame loop ----

        internal static void RunFrame(float dt)
        {
            if (dt < 0 || float.IsNaN(dt)) dt = 0;
            frame++;
            time += dt;
            deltaTime = dt;
            s_RecentDeltas.Enqueue(dt);
            if (s_RecentDeltas.Count > 8) s_RecentDeltas.Dequeue();
            float sum = 0;
            foreach (float d in s_RecentDeltas) sum += d;
            smoothDeltaTime = sum / s_RecentDeltas.Count;
            keysDown = keysPending;
            keysPending = new HashSet<KeyCode>();

            RunStarts();

            s_FixedAccumulator += dt;
            // Unity caps catch-up with Time.maximumDeltaTime, but nothing limits the steps here,
            // so one long frame runs every FixedUpdate it owes.
            while (s_FixedAccumulator >= FixedStep - Epsilon)
            {
                s_FixedAccumulator -= FixedStep;
                deltaTime = FixedStep;
                foreach (Behaviour b in behaviours.ToArray())
                    if (b.m_Started && b.isActiveAndEnabled) Send(b, Messages.Get(b.GetType()).FixedUpdate);
            }
            deltaTime = dt;

            foreach (Behaviour b in behaviours.ToArray())
                if (b.m_Started && b.isActiveAndEnabled) Send(b, Messages.Get(b.GetType()).Update);

            RunInvokes();
            RunCoroutines();
            LeanTween.Update(dt);
            foreach (VideoPlayer v in videos.ToArray()) { if (v.m_Destroyed) videos.Remove(v); else v.Tick(); }
            ProcessDestroys();
            keysDown = new HashSet<KeyCode>();
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (Behaviour b in behaviours.ToArray())
                {
                    if (b.m_Started || !b.m_Awoken || !b.isActiveAndEnabled) continue;
                    b.m_Started = true;
                    any = true;
                    Send(b, Messages.Get(b.GetType()).Start, true);
                }
                if (!any) break;
            }
        }

        internal static void Send(Behaviour b, MethodInfo method, bool mayBeCoroutine = false)
        {
            if (method is null || b.m_Destroyed) return;
            try
            {
                object result = method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
                if (mayBeCoroutine && result is IEnumerator routine && b is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogError(e); }
        }

        // ---- activation ----

        // go has just become active in the hierarchy: Awake + OnEnable per behaviour, depth first.
        internal static void Activate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (c is Behaviour b && !b.m_Destroyed) AwakeAndEnable(b);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (ReferenceEquals(child.m_Parent, go.m_Transform) && child.m_GameObject.m_ActiveSelf) Activate(child.m_GameObject);
            }
        }

        internal static void AwakeAndEnable(Behaviour b)
        {
            Messages m = Messages.Get(b.GetType());
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, m.Awake);
            }
            if (b.m_Destroyed || !b.m_GameObject.activeInHierarchy) return;
            if (b.enabled && !b.m_EnableCalled)
            {
                b.m_EnableCalled = true;
                Send(b, m.OnEnable);
            }
        }

        // go has just stopped being active in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_EnableCalled)
                {
                    b.m_EnableCalled = false;
                    Send(b, Messages.Get(b.GetType()).OnDisable);
                }
                if (c is MonoBehaviour mb) StopCoroutines(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
        }

        internal static IEnumerable<GameObject> Walk(bool activeOnly)
        {
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in Walk(root, activeOnly)) yield return go;
        }

        static IEnumerable<GameObject> Walk(GameObject go, bool activeOnly)
        {
            if (go.m_Destroyed || (activeOnly && !go.m_ActiveSelf)) yield break;
            yield return go;
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                foreach (GameObject g in Walk(child.m_GameObject, activeOnly)) yield return g;
        }

        // ---- destruction ----

        internal static void Destroy(Object obj)
        {
            if (obj is null || obj.m_Destroyed || pendingDestroy.Contains(obj)) return;
            pendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            for (int pass = 0; pass < 64 && pendingDestroy.Count > 0; pass++)
            {
                Object[] batch = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
            behaviours.RemoveAll(b => b.m_Destroyed);
            scenes.RemoveAll(s => s.Value.m_Destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            switch (o)
            {
                case GameObject go:
                    if (go.activeInHierarchy) Deactivate(go);
                    SendDestroy(go);
                    Transform parent = go.m_Transform.m_Parent;
                    if (parent is null) roots.Remove(go); else parent.m_Children.Remove(go.m_Transform);
                    MarkDestroyed(go);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c is Behaviour b)
                    {
                        if (b.m_EnableCalled) { b.m_EnableCalled = false; Send(b, Messages.Get(b.GetType()).OnDisable); }
                        if (b.m_Awoken) Send(b, Messages.Get(b.GetType()).OnDestroy);
                    }
                    c.m_GameObject.m_Components.Remove(c);
                    Forget(c);
                    c.m_Destroyed = true;
                    break;
                default:
                    o.m_Destroyed = true;
                    break;
            }
        }

        static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is Behaviour b && b.m_Awoken && !b.m_Destroyed) Send(b, Messages.Get(b.GetType()).OnDestroy);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SendDestroy(child.m_GameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) { Forget(c); c.m_Destroyed = true; }
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb) { StopCoroutines(mb); CancelInvokes(mb, null); }
        }

        // ---- coroutines ----

        internal static void Step(Coroutine co)
        {
            co.m_LastFrame = frame;
            co.m_ResumeAt = double.NegativeInfinity;
            co.m_WaitFor = null;
            bool more;
            try { more = co.m_Routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (co.m_Done) return;
            if (!more) { co.m_Done = true; coroutines.Remove(co); return; }
            // Only WaitForSeconds and Coroutine values make the routine wait. Unity runs a yielded
            // IEnumerator as a nested routine, but here it is not awaited, and the routine simply
            // resumes on the next frame.
            switch (co.m_Routine.Current)
            {
                case WaitForSeconds w: co.m_ResumeAt = time + w.m_Seconds; break;
                case Coroutine c: co.m_WaitFor = c; break;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.m_Done || co.m_LastFrame == frame) continue;
                if (co.m_ResumeAt > time + Epsilon) continue;
                if (!(co.m_WaitFor is null) && !co.m_WaitFor.m_Done) continue;
                Step(co);
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (ReferenceEquals(co.m_Owner, owner)) { co.m_Done = true; coroutines.Remove(co); }
        }

        // ---- invokes ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay, float rate)
        {
            if (owner.m_Destroyed) return;
            invokes.Add(new InvokeTimer { owner = owner, method = method, due = time + delay, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeTimer t in invokes)
                if (ReferenceEquals(t.owner, owner) && (method is null || t.method == method)) t.cancelled = true;
            invokes.RemoveAll(t => t.cancelled);
        }

        static void RunInvokes()
        {
            foreach (InvokeTimer t in invokes.ToArray())
            {
                if (t.cancelled || t.owner.m_Destroyed) { t.cancelled = true; continue; }
                if (t.due > time + Epsilon) continue;
                if (t.rate > 0) t.due += t.rate; else t.cancelled = true;
                MethodInfo mi = Messages.Find(t.owner.GetType(), t.method);
                if (mi is null) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                else Send(t.owner, mi);
            }
            invokes.RemoveAll(t => t.cancelled);
        }

        // ---- scenes, quit, reset ----

        internal static void LoadScene(string name, SceneManagement.LoadSceneMode mode)
        {
            if (name is null || !sceneBuilders.TryGetValue(name, out Func<GameObject> build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return;
            }
            if (mode == SceneManagement.LoadSceneMode.Single)
            {
                foreach (GameObject root in roots.ToArray())
                    if (!root.m_DontDestroy) Destroy(root);
                scenes.Clear();
            }
            // Unity loads a scene in the next frame, but here the new root is built and activated
            // at once. Its Awake and OnEnable therefore run inside this call, while the old roots
            // wait on the destroy list until the frame ends.
            GameObject sceneRoot = build();
            if (sceneRoot is null) return;
            sceneRoot.name = name;
            scenes.Add(new KeyValuePair<string, GameObject>(name, sceneRoot));
            sceneRoot.SetActive(true);
        }

        internal static AsyncOperation UnloadScene(string name)
        {
            int i = scenes.FindIndex(s => s.Key == name && !s.Value.m_Destroyed);
            if (i < 0) throw new ArgumentException("Scene to unload is invalid");
            Destroy(scenes[i].Value);
            scenes.RemoveAt(i);
            return new AsyncOperation();
        }

        internal static void Quit()
        {
            if (s_Quitting) return;
            s_Quitting = true;
            foreach (Behaviour b in behaviours.ToArray())
                if (!b.m_Destroyed) Send(b, Messages.Get(b.GetType()).OnApplicationQuit);
            try { PlayerPrefs.Save(); } catch (Exception e) { Debug.LogError(e); }
            EngineHost.QuitRequested = true;
        }

        internal static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) MarkDestroyed(root);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            videos.Clear();
            sceneBuilders.Clear();
            scenes.Clear();
            keysPending = new HashSet<KeyCode>();
            keysDown = new HashSet<KeyCode>();
            s_RecentDeltas.Clear();
            frame = 0;
            time = 0;
            deltaTime = smoothDeltaTime = 0;
            s_FixedAccumulator = 0;
            s_Quitting = false;
            EngineHost.QuitRequested = false;
            LeanTween.Clear();
            EventSystem.ResetAll();
            PlayerPrefs.Forget();
        }
    }
}
