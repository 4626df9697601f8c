// Stand-in for the Unity player loop: what the host registers (scenes, prefabs), object
// lifetimes, the messages Awake/OnEnable/Start/Update/OnDisable/OnDestroy, coroutines and
// scene loading, stepped a frame at a time by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int building;
        internal static string pendingScene;

        /// <summary>Starts a new world, as entering play mode does: the static state of the engine
        /// and of the given assemblies is cleared (readonly collections emptied, other fields to
        /// their defaults), so the host sets what the device reports again.</summary>
        public static void Reset(params Assembly[] reload)
        {
            foreach (Type type in reload.Append(typeof(Engine).Assembly).SelectMany(a => a.GetTypes()).Where(t => !t.IsGenericTypeDefinition))
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    object value = f.GetValue(null);
                    if (!f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                    else if (value is IList list) list.Clear();
                    else if (value is IDictionary dictionary) dictionary.Clear();
                }
            }
        }

        public static void RegisterScene(string name, Action build) { scenes[name] = build; }

        /// <summary>Builds a prefab's template, kept out of the world, and serves it from Resources.</summary>
        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            GameObject template = Build(build);
            template.prefab = build;
            foreach (GameObject g in Hierarchy(template)) objects.Remove(g);
            Resources.assets[path] = template;
        }

        static GameObject Build(Func<GameObject> build)
        {
            building++;
            try { return build(); }
            finally { building--; }
        }

        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            // Only an object carrying a prefab builder, as RegisterPrefab sets, can be
            // instantiated here; Unity's Instantiate copies any object, scene objects included.
            if (source.prefab == null) throw new NotSupportedException("Only prefabs are instantiated here: " + source.name);
            GameObject copy = Build(source.prefab);
            Refresh(copy);
            if (original is GameObject) return (T)(object)copy;
            return (T)(object)(copy.GetComponent(original.GetType()) ?? copy.components.Concat(Hierarchy(copy).SelectMany(g => g.components)).First(original.GetType().IsInstanceOfType));
        }

        internal static GameObject Root(Object obj)
        {
            Transform t = (obj as GameObject ?? ((Component)obj).gameObject).transform;
            while (t.parent != null) t = t.parent;
            return t.gameObject;
        }

        static IEnumerable<GameObject> Hierarchy(GameObject g)
        {
            yield return g;
            foreach (Transform child in g.transform)
                foreach (GameObject d in Hierarchy(child.gameObject)) yield return d;
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null) pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject g)
            {
                List<GameObject> all = Hierarchy(g).ToList();
                // Every component hears OnDisable while the others are still there.
                foreach (Behaviour b in all.SelectMany(d => d.components).OfType<Behaviour>().ToList())
                    if (b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
                foreach (GameObject d in all)
                {
                    foreach (Component c in d.components.ToList()) DestroyNow(c);
                    d.destroyed = true;
                    objects.Remove(d);
                }
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                return;
            }
            var behaviour = obj as Behaviour;
            if (behaviour != null && behaviour.enabledState) { behaviour.enabledState = false; Send(behaviour, "OnDisable"); }
            if (behaviour != null && behaviour.awoken) Send(behaviour, "OnDestroy");
            obj.destroyed = true;
            if (obj is Component comp) comp.gameObject.components.Remove(comp);
        }

        /// <summary>Brings every component of the hierarchy in line with its active and enabled state.</summary>
        internal static void Refresh(GameObject g)
        {
            foreach (GameObject d in Hierarchy(g).ToList())
                foreach (Component c in d.components.ToList()) Sync(c);
        }

        internal static void Sync(Component c)
        {
            var b = c as Behaviour;
            if (b == null || building > 0 || b.destroyed || !objects.Contains(b.gameObject)) return;
            if (b.gameObject.activeInHierarchy && !b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            bool enable = b.awoken && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed;
            if (enable && !b.enabledState) { b.enabledState = true; Send(b, "OnEnable"); }
            else if (!enable && b.enabledState) { b.enabledState = false; Send(b, "OnDisable"); }
            if (!b.gameObject.activeInHierarchy)
                foreach (Coroutine co in coroutines.Where(co => ReferenceEquals(co.owner, b))) co.done = true;
        }

        /// <summary>Calls a message on the most derived class that declares it, as Unity does.</summary>
        static void Send(Behaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(b.GetType(), message)] = method;
            }
            if (method == null) return;
            try
            {
                object result = method.Invoke(b, null);
                // Any message that returns IEnumerator, Awake or Update too, is started as a
                // coroutine here; Unity does this for Start but not for Awake or Update.
                if (result is IEnumerator routine) ((MonoBehaviour)b).StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }

        internal static void Advance(Coroutine c)
        {
            if (!c.routine.MoveNext()) { c.done = true; return; }
            object wait = c.routine.Current;
            c.endOfFrame = wait is WaitForEndOfFrame;
            // Only WaitForSeconds and WaitForEndOfFrame are understood; yielding another
            // coroutine, an IEnumerator or WaitUntil resumes next frame here, where Unity waits
            // for it to finish or its condition to hold.
            c.resumeAt = wait is WaitForSeconds s ? Time.time + s.seconds : -1;
            c.resumeFrame = Time.frameCount + 1;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done || c.endOfFrame != endOfFrame) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                if (endOfFrame || (c.resumeAt >= 0 ? Time.time >= c.resumeAt : Time.frameCount >= c.resumeFrame)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        /// <summary>Loads a scene at once: what is not kept is destroyed, the registered scene is
        /// built and woken, and sceneLoaded is raised.</summary>
        public static void LoadScene(string name)
        {
            pendingScene = null;
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene not registered: " + name);
            foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.keep).ToList()) DestroyNow(g);
            int before = objects.Count;
            Build(() => { build(); return null; });
            List<GameObject> loaded = objects.Skip(before).ToList();
            SceneManager.activeScene = new Scene(name);
            foreach (GameObject g in loaded.Where(o => o.transform.parent == null)) Refresh(g);
            SceneManager.RaiseLoaded();
        }

        /// <summary>Runs one frame: time, a pending scene load, Start, Update, coroutines,
        /// end of frame, destroys.</summary>
        public static void Step(float deltaTime = 1 / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            if (pendingScene != null) LoadScene(pendingScene);
            foreach (Behaviour b in Live().Where(b => b.enabledState && !b.started).ToList())
            {
                if (!b.enabledState) continue;
                b.started = true;
                Send(b, "Start");
            }
            // No LateUpdate or FixedUpdate is ever sent in this stub, unlike Unity, which calls
            // LateUpdate each frame and FixedUpdate on its fixed step.
            foreach (Behaviour b in Live().Where(b => b.enabledState && b.started).ToList())
                if (b.enabledState) Send(b, "Update");
            RunCoroutines(false);
            RunCoroutines(true);
            Input.EndFrame();
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
        }

        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds; t += 1 / 60f) Step();
        }

        static IEnumerable<Behaviour> Live() { return objects.SelectMany(g => g.components).OfType<Behaviour>(); }
    }
}
