// Stand-in for the Unity player loop: scenes, prefabs, frames and the hooks that the host drives it with.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Drives the scene in place of Unity's engine: the host registers scene builders, loads a
    /// scene, then steps frames. MonoBehaviours added while a builder runs are awoken once the
    /// outermost build ends, and objects destroyed during a frame are removed at its end. The lists
    /// of objects, coroutines and pending destroys are shared with the other stub classes, and each
    /// Frame runs them in a fixed order before advancing Time.
    /// </summary>
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool buildingPrefab;
        static int building;
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string sceneToLoad;

        public static string sceneName { get; private set; }
        public static List<string> guiLabels { get; } = new List<string>();
        public static List<string> openedUrls { get; } = new List<string>();
        public static string cameraPicture;
        public static bool realTime;

        public static IEnumerable<GameObject> sceneObjects { get { return objects.Where(o => !o.destroyed).ToList(); } }

        public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

        public static GameObject MakePrefab(Func<GameObject> build)
        {
            buildingPrefab = true;
            try
            {
                var prefab = build();
                prefab.builder = build;
                return prefab;
            }
            finally { buildingPrefab = false; }
        }

        internal static GameObject build(Func<GameObject> builder)
        {
            building++;
            GameObject made;
            try { made = builder(); }
            finally { building--; }
            if (building == 0) awakePending();
            return made;
        }

        internal static void added(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.gameObject.isPrefab) return;
            if (building > 0) pendingAwake.Add(mb);
            else if (c.gameObject.activeInHierarchy) awake(mb);
        }

        static void awakePending()
        {
            var list = pendingAwake.ToList();
            pendingAwake.Clear();
            foreach (var mb in list)
            {
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) awake(mb);
            }
        }

        internal static void awakeTree(GameObject go)
        {
            if (building > 0 || go.isPrefab || !go.activeInHierarchy) return;
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>()) awake(mb);
        }

        static void awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            call(mb, "Awake");
        }

        static readonly Dictionary<(Type, string), MethodInfo> lifecycle = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Lifecycle methods are looked up only without parameters and cached per type and name; an
        /// exception they throw is logged and the frame goes on.
        /// </summary>
        static void call(MonoBehaviour mb, string name)
        {
            var key = (mb.GetType(), name);
            if (!lifecycle.TryGetValue(key, out var method))
            {
                for (var t = mb.GetType(); t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                lifecycle[key] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo findMethod(Type type, string name, object value)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null || ps[0].ParameterType.IsInstanceOfType(value) || value is IConvertible))) return m;
                }
            }
            return null;
        }

        internal static object convertArg(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            return Convert.ChangeType(value, type);
        }

        public static void LoadScene(string name)
        {
            sceneToLoad = null;
            foreach (var go in objects.Where(o => !o.kept).ToList()) destroyNow(go);
            objects.RemoveAll(o => o.destroyed);
            sceneName = name;
            Time.levelLoadTime = Time.time;
            if (scenes.TryGetValue(name, out var builder)) build(() => { builder(); return null; });
            else Debug.Log("Scene '" + name + "' has no builder: loaded empty");
        }

        internal static void requestScene(string name) { sceneToLoad = name; }

        /// <summary>Every object goes, kept ones too; PlayerPrefs and the Parse user stay.</summary>
        public static void Restart(string firstScene)
        {
            foreach (var go in objects.ToList()) destroyNow(go);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            Input.reset();
            LoadScene(firstScene);
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetMouse(float x, float y, bool down)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.down = down;
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++) Frame();
        }

        public static void RunSeconds(float seconds) { RunFrames(Mathf.CeilToInt(seconds / Time.deltaTime)); }

        /// <summary>
        /// Only Awake, Start, Update and OnGUI are invoked by name, and OnGUI runs once per frame;
        /// Unity also calls LateUpdate, FixedUpdate, OnEnable and others, and calls OnGUI once for
        /// each GUI event.
        /// </summary>
        public static void Frame()
        {
            var started = DateTime.UtcNow;
            Input.beginFrame();
            guiLabels.Clear();
            var behaviours = objects.Where(o => !o.destroyed && o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var mb in behaviours)
            {
                if (live(mb) && mb.awoken && !mb.started)
                {
                    mb.started = true;
                    call(mb, "Start");
                }
            }
            foreach (var mb in behaviours)
            {
                if (live(mb) && mb.started) call(mb, "Update");
            }
            stepCoroutines(false);
            foreach (var mb in behaviours)
            {
                if (live(mb) && mb.started) call(mb, "OnGUI");
            }
            stepCoroutines(true);
            foreach (var g in behaviours.OfType<UI.Graphic>().Where(g => g.dirty && !g.destroyed)) g.rebuild();
            foreach (var o in destroyQueue.ToList()) destroyNow(o);
            destroyQueue.Clear();
            objects.RemoveAll(o => o.destroyed);
            if (sceneToLoad != null) LoadScene(sceneToLoad);
            Time.frameCount++;
            Time.time += Time.deltaTime;
            waitForWorkers();
            if (realTime)
            {
                var left = TimeSpan.FromSeconds(Time.deltaTime) - (DateTime.UtcNow - started);
                if (left > TimeSpan.Zero) Thread.Sleep(left);
            }
        }

        /// <summary>Lets server replies that run on the thread pool reach the job queues before the next frame.</summary>
        static void waitForWorkers()
        {
            var until = DateTime.UtcNow.AddMilliseconds(50);
            Thread.Sleep(0);
            while (ThreadPool.PendingWorkItemCount > 0 && DateTime.UtcNow < until) Thread.Sleep(1);
        }

        static bool live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

        static void stepCoroutines(bool endOfFrame)
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(co);
                    continue;
                }
                if (!co.ready(endOfFrame)) continue;
                try { co.step(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                }
                if (co.done) coroutines.Remove(co);
            }
        }

        static void destroyNow(Object o)
        {
            if (o is GameObject go)
            {
                foreach (var child in go.transform.children.ToList()) destroyNow(child.gameObject);
                if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
                foreach (var c in go.components) c.destroyed = true;
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }
}
