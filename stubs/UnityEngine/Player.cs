// Stand-in for the Unity player (not the real engine): the world of scene objects, the life cycle
// (Awake, OnEnable, Start, Update, OnGUI, OnDisable, OnDestroy), coroutines on simulated time,
// deferred Destroy and scene loads, and Instantiate. Exceptions in any of these are logged.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Holds the world as a list of root GameObjects and drives it. Refresh makes the Awake,
    /// OnEnable and OnDisable calls as state changes. RunFrame advances time and calls Start,
    /// Update, coroutines and OnGUI. EndOfFrame then applies due destroys and any pending scene
    /// load.
    /// </summary>
    public static class Player
    {
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loadingAsset;
        internal static int pendingScene = -1;
        public static int Frame { get; private set; }

        /// <summary>Forgets every object, listener, asset and time: a fresh world.</summary>
        public static void Reset()
        {
            foreach (var r in roots.ToList()) DestroyNow(r);
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); pendingScene = -1; Frame = 0;
            Time.time = 0; Time.realtimeSinceStartup = 0;
            Resources.cache.Clear();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Reset();
            GUI.lines.Clear();
        }

        internal static void Walk(GameObject go, Action<GameObject> act, bool includeSelf)
        {
            if (includeSelf) act(go);
            foreach (var t in go.transform.children.ToList()) Walk(t.gameObject, act, true);
        }
        public static IEnumerable<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots.ToList()) Walk(r, list.Add, true);
            return list.Where(g => !g.destroyed);
        }

        internal static MethodInfo Method(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }
        internal static void Call(MonoBehaviour mb, string name)
        {
            var m = Method(mb.GetType(), name);
            if (m == null) return;
            try { m.Invoke(mb, null); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }
        public static void LogException(Exception e) { Debug.LogException(e); }

        /// <summary>Brings the behaviours of go and below in line with their active and enabled state.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go.isAsset) return;
            Walk(go, g =>
            {
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (mb.destroyed || !g.components.Contains(mb)) continue;
                    bool shouldLive = g.activeInHierarchy && !g.destroyed;
                    if (shouldLive && !mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
                    shouldLive = shouldLive && mb.enabled && g.activeInHierarchy && !mb.destroyed;
                    if (shouldLive && !mb.live) { mb.live = true; Call(mb, "OnEnable"); }
                    else if (!shouldLive && mb.live)
                    {
                        mb.live = false;
                        if (!g.activeInHierarchy) mb.StopAllCoroutines();
                        Call(mb, "OnDisable");
                    }
                }
            }, true);
        }

        /// <summary>Fields of [Serializable] classes on a component are created with it, as Unity does.</summary>
        internal static void CreateSerializable(Component c)
        {
            foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null && f.FieldType.IsClass && !typeof(Object).IsAssignableFrom(f.FieldType)
                    && f.FieldType.IsSerializable && f.FieldType != typeof(string) && !f.FieldType.IsArray
                    && f.FieldType.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        /// <summary>Instantiate: a live copy of the hierarchy with its public fields, references inside it pointing into the copy.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            bool wasLoading = loadingAsset;
            loadingAsset = true;
            GameObject copy = CopyTree(original, null, map);
            loadingAsset = wasLoading;
            foreach (var pair in map.ToList())
                if (pair.Key is Component src && !(src is Transform))
                    CopyFields(src, (Component)pair.Value, map);
            Walk(copy, g => g.isAsset = false, true);
            copy.name = original.name + "(Clone)";
            roots.Add(copy);
            Refresh(copy);
            return copy;
        }
        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, activeSelf_ = src.activeSelf_ };
            map[src] = go;
            map[src.transform] = go.transform;
            var t = (RectTransform)go.transform;
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            t.sizeDelta = ((RectTransform)src.transform).sizeDelta;
            if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
            }
            foreach (var ct in src.transform.children) if (!ct.destroyed) CopyTree(ct.gameObject, t, map);
            return go;
        }
        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o && map.TryGetValue(o, out var n)) return n;
            if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(Remap(na.GetValue(i), map), i);
                return na;
            }
            if (v is ICopyable cp) return cp.Copy(x => Remap(x, map));
            return v;
        }
        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Assembly == typeof(Object).Assembly || (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System"));
        }
        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    bool serialized = ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType)
                        || t.Assembly == typeof(Object).Assembly;
                    if (!serialized || f.Name.StartsWith("<")) continue;
                    if (t.Assembly == typeof(Object).Assembly && (f.Name == "awoken" || f.Name == "live" || f.Name == "started")) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            CreateSerializable(dst);
        }

        /// <summary>One frame: Start, Update, coroutines, OnGUI, then the deferred destroys and scene load.</summary>
        public static void RunFrame()
        {
            Frame++;
            // deltaTime is fixed at 1/targetFrameRate, or 1/60 when no rate is set, and timeScale
            // is not applied. Unity measures the real frame time and scales it.
            float dt = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.deltaTime = dt;
            Time.time += dt;
            Time.realtimeSinceStartup += dt;
            for (int pass = 0; pass < 10; pass++)
            {
                var toStart = Live().Where(mb => !mb.started).ToList();
                if (toStart.Count == 0) break;
                foreach (var mb in toStart) if (mb.live && !mb.started) { mb.started = true; Call(mb, "Start"); }
            }
            foreach (var mb in Live().ToList()) if (mb.live && mb.started) Call(mb, "Update");
            foreach (var co in coroutines.ToList())
            {
                if (!coroutines.Contains(co)) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { coroutines.Remove(co); continue; }
                if (co.waitFor is WWW w && !w.isDone) continue;
                if (Time.time + 1e-4f < co.wakeAt) continue;
                Step(co);
            }
            GUI.lines.Clear();
            GUILayout.line = 0;
            foreach (var mb in Live().ToList()) if (mb.live) Call(mb, "OnGUI");
            EndOfFrame();
        }
        static IEnumerable<MonoBehaviour> Live()
        {
            return AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(mb => mb.live && !mb.destroyed);
        }

        internal static void Step(Coroutine co)
        {
            try
            {
                while (co.stack.Count > 0)
                {
                    var it = co.stack.Peek();
                    if (!it.MoveNext()) { co.stack.Pop(); continue; }
                    object y = it.Current;
                    co.waitFor = y;
                    if (y is WaitForSeconds ws) { co.wakeAt = Time.time + ws.seconds; return; }
                    if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                    // Any other yielded value resumes on the next frame, including another
                    // Coroutine. Unity waits until a yielded Coroutine has finished.
                    co.wakeAt = Time.time + 1e-3f;
                    return;
                }
            }
            catch (Exception e) { LogException(e); }
            coroutines.Remove(co);
        }

        static void EndOfFrame()
        {
            foreach (var pair in destroyQueue.Where(p => p.Value <= Time.time + 1e-4f).ToList())
            {
                destroyQueue.Remove(pair);
                DestroyNow(pair.Key);
            }
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                foreach (var r in roots.ToList()) if (!r.dontDestroy) DestroyNow(r);
                SceneManagement.SceneManager.Loaded(scene);
            }
        }

        /// <summary>
        /// Destroying a Transform is silently ignored in this stub. Unity logs an error and leaves
        /// it in place.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Walk(go, all.Add, true);
                bool wasActive = go.activeInHierarchy;
                foreach (var g in all)
                    foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                    {
                        if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                        if (mb.awoken) Call(mb, "OnDestroy");
                        mb.StopAllCoroutines();
                    }
                foreach (var g in all) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
                if (go.transform.parent_ != null) go.transform.parent_.children.Remove(go.transform);
                roots.Remove(go);
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                    mb.StopAllCoroutines();
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }
    }

    /// <summary>A field value that Instantiate copies itself (events that point at objects of the view).</summary>
    public interface ICopyable
    {
        object Copy(Func<object, object> remap);
    }

    public class WaitForSeconds
    {
        public float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        /// <summary>
        /// timeScale is stored, but RunFrame never reads it. Setting it to 0 does not pause time,
        /// deltaTime or WaitForSeconds as it would in Unity.
        /// </summary>
        public static float timeScale = 1;
    }
}
