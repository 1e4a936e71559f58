// Stand-in for Unity's player loop: scenes built by the host, messages by name, frames with
// Start/FixedUpdate/Update, coroutines, Invoke, Destroy at the end of a frame, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<string, (int index, Action build)> scenes = new Dictionary<string, (int, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static int building, prefabs;
        static object pendingScene;
        static float fixedTime;
        public static string sceneName;
        public static int sceneIndex;
        public static bool quit;

        /// <summary>Registers a scene's builder under its name and build index.</summary>
        public static void RegisterScene(string name, int index, Action build) => scenes[name] = (index, build);

        /// <summary>Objects made inside build get no messages; at its end the active ones wake.</summary>
        public static void Build(Action build)
        {
            int first = objects.Count;
            building++;
            try { build(); } finally { building--; }
            if (building == 0)
                foreach (var g in objects.Skip(first).Where(g => !g.destroyed).ToList()) g.live = true;
            if (building == 0)
                foreach (var g in objects.Skip(first).Where(g => g.transform.parent == null && !g.destroyed).ToList())
                    if (g.activeInHierarchy) ActivationChanged(g, true);
        }

        /// <summary>Objects made inside make are prefabs: outside any scene, without messages.</summary>
        public static GameObject Prefab(Func<GameObject> make)
        {
            prefabs++;
            try { return make(); } finally { prefabs--; }
        }

        /// <summary>Destroys every object, kept ones too, and forgets pending work (a fresh start).</summary>
        public static void Reset()
        {
            Shutdown();
            objects.Clear(); toDestroy.Clear(); nextFrame.Clear();
            pendingScene = null; quit = false; Time.time = 0; fixedTime = 0;
        }

        /// <summary>Quitting, as Unity's player does: every object, kept ones too, is disabled and destroyed.</summary>
        public static void Shutdown()
        {
            quit = true;
            // Objects are removed without OnApplicationQuit, which Unity sends before quitting.
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList()) Remove(g);
        }

        public static void LoadScene(object nameOrIndex) => pendingScene = nameOrIndex;

        /// <summary>Loads a scene now: all but kept objects go, the builder runs, survivors hear of it.</summary>
        public static void LoadSceneNow(object nameOrIndex)
        {
            var entry = scenes.FirstOrDefault(s => s.Key.Equals(nameOrIndex) || s.Value.index.Equals(nameOrIndex));
            if (entry.Key == null) { Debug.LogError("Scene '" + nameOrIndex + "' couldn't be loaded"); return; }
            var survivors = objects.Where(g => g.kept && g.transform.parent == null).ToList();
            foreach (var g in objects.Where(g => !g.kept && g.transform.parent == null).ToList()) Remove(g);
            sceneName = entry.Key; sceneIndex = entry.Value.index;
            Build(entry.Value.build);
            foreach (var g in survivors.Where(g => !g.destroyed))
                foreach (var mb in g.GetComponentsInChildren<MonoBehaviour>()) Send(mb, "OnLevelWasLoaded", sceneIndex);
        }

        public static void NextFrame(Action action) => nextFrame.Add(action);

        internal static void Register(GameObject g)
        {
            g.isPrefab = prefabs > 0;
            g.live = building == 0 && prefabs == 0;
            if (!g.isPrefab) objects.Add(g);
        }

        internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        /// <summary>The active scene objects, roots first, in the order they were made.</summary>
        public static IEnumerable<GameObject> ActiveObjects() => SceneObjects().Where(g => g.activeInHierarchy);

        internal static Component Create(Type type, GameObject go)
        {
            Component c = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? (Component)Activator.CreateInstance(type, true)
                : (Component)RuntimeHelpers.GetUninitializedObject(type);
            c.Attach(go);
            return c;
        }

        static MethodInfo Find(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        /// <summary>Calls the script's method of that name, private ones too; a returned IEnumerator
        /// from Start runs as a coroutine.</summary>
        public static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Find(mb.GetType(), name, args.Length);
            if (m == null) return null;
            object result;
            try { result = m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
            if (name == "Start" && result is IEnumerator routine) mb.StartCoroutine(routine);
            return result;
        }

        /// <summary>Sends a message to every script of every active object.</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var g in ActiveObjects())
                foreach (var mb in g.components.OfType<MonoBehaviour>().Where(m => !m.destroyed && m.enabled).ToList()) Send(mb, name, args);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (mb.destroyed) continue;
                if (nowActive) Wake(mb);
                else { if (mb.enabled) Send(mb, "OnDisable"); mb.coroutines.Clear(); }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.active) ActivationChanged(child.gameObject, nowActive);
        }

        internal static void Destroy(Object o) { if (o && !toDestroy.Contains(o)) toDestroy.Add(o); }

        static void Remove(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.live && g.activeInHierarchy) ActivationChanged(g, false);
                foreach (var child in g.transform.children.ToList()) Remove(child.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                g.transform.SetParentRaw(null);
                // No OnDestroy message is sent here, though Unity sends it to each script of a
                // destroyed object.
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.enabled && c.gameObject.live && c.gameObject.activeInHierarchy) Send(mb, "OnDisable");
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        /// <summary>Clones a whole tree; references inside it point into the clone.</summary>
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            copy.transform.position = position ?? source.transform.position;
            copy.transform.rotation = rotation ?? source.transform.rotation;
            foreach (var pair in map.Where(p => p.Key is Component))
                CopyFields((Component)pair.Key, (Component)pair.Value, map);
            if (copy.live && copy.activeInHierarchy) ActivationChanged(copy, true);
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, active = source.active };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.SetParentRaw(parent);
            g.transform.localPosition = source.transform.localPosition;
            g.transform.localRotation = source.transform.localRotation;
            g.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform) && !c.destroyed))
            {
                var n = Create(c.GetType(), g);
                g.components.Add(n);
                map[c] = n;
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, g.transform, map);
            return g;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour b) ((Behaviour)to).enabledFlag = b.enabledFlag;
            // Every instance field is copied, private and non-serialized ones too, where Unity's
            // Instantiate copies only serialized fields and leaves the rest at their defaults.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Other references, such as plain class instances, are shared with the original rather
            // than copied, unlike Unity, which gives a clone its own copies of serializable
            // classes.
            return value;
        }

        /// <summary>Runs one frame of dt seconds.</summary>
        public static void Frame(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            foreach (var a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }
            RunStarts();
            fixedTime += dt;
            // There is no cap on catch-up steps, unlike Unity's maximum allowed timestep, so one
            // long frame runs many FixedUpdates.
            while (fixedTime >= Time.fixedDeltaTime)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (var mb in Running()) Send(mb, "FixedUpdate");
                Physics2D.Step();
                Time.deltaTime = dt;
            }
            // Update is the last per-script message of the frame, and LateUpdate is never sent,
            // unlike in Unity.
            foreach (var mb in Running()) if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "Update");
            foreach (var g in SceneObjects())
                foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
                {
                    foreach (var co in mb.coroutines.ToList())
                        if (co.wakeAt <= Time.time && co.frame < Time.frameCount && (co.waitFor == null || co.waitFor.isDone) && mb.coroutines.Contains(co)) Step(co);
                    foreach (var inv in mb.invokes.Where(i => i.at <= Time.time).ToList())
                    {
                        mb.invokes.Remove(inv);
                        if (!mb.destroyed) Send(mb, inv.name);
                    }
                }
            EndFrame();
        }

        internal static void EndFrame()
        {
            while (toDestroy.Count > 0) { var o = toDestroy[0]; toDestroy.RemoveAt(0); Remove(o); }
            if (quit) Shutdown(); // Application.Quit: when the frame ends
            else if (pendingScene != null) { var s = pendingScene; pendingScene = null; LoadSceneNow(s); }
        }

        static List<MonoBehaviour> Running() => ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>())
            .Where(mb => mb.started && mb.enabled && !mb.destroyed).ToList();

        static void RunStarts()
        {
            // Scripts enabled by other Starts are picked up in later passes, and after ten passes
            // the rest wait for the next frame, while Unity has no such cap.
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>())
                    .Where(mb => !mb.started && mb.enabled && mb.awoken && !mb.destroyed).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                    if (!mb.started && mb.gameObject.activeInHierarchy) { mb.started = true; Send(mb, "Start"); }
            }
        }

        /// <summary>Runs a coroutine up to its next yield.</summary>
        internal static void Step(Coroutine co)
        {
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { co.owner.coroutines.Remove(co); return; }
            co.frame = Time.frameCount;
            co.waitFor = co.routine.Current as WWW;
            // Only WaitForSeconds and WWW are waited on, so any other yielded value, a nested
            // Coroutine included, resumes on the next frame, where Unity waits for the nested
            // coroutine to finish.
            co.wakeAt = co.routine.Current is WaitForSeconds w ? Time.time + w.seconds : Time.time;
        }
    }

    public static class Time
    {
        public static float deltaTime = 1 / 60f;
        public static float fixedDeltaTime = 0.02f;
        public static float time;
        internal static int frameCount;
    }
}
