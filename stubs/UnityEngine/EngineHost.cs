// Stand-in for the Unity engine (UnityEngine): the engine's core (scene, messages, frame loop), Time, and EngineHost, the host's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;
        /// <summary>
        /// Every frame lasts exactly FrameStep (0.02 s by default) times timeScale. In Unity,
        /// deltaTime is the measured length of the last frame.
        /// </summary>
        public static float deltaTime => EngineHost.FrameStep * timeScale;
        public static float unscaledDeltaTime => EngineHost.FrameStep;
        public static float time => (float)Engine.time;
        public static float unscaledTime => (float)Engine.unscaledTime;
        public static float timeSinceLevelLoad => (float)(Engine.time - Engine.levelLoadTime);
    }

    /// <summary>What the engine's player does: the host builds the scene, loads it, runs frames and delivers input.</summary>
    public static class EngineHost
    {
        public static float FrameStep = 0.02f;
        public static TextWriter Log = Console.Out;
        public static bool QuitRequested;
        public static bool Stopped;
        public static List<string> OpenedUrls = new List<string>();
        public static List<string> AnalyticsEvents = new List<string>();

        /// <summary>Live scene objects in creation order.</summary>
        public static List<GameObject> Objects => Engine.SceneObjects();

        /// <summary>Silently forgets every object (each now equals null), then resets the stand-ins' static state.</summary>
        public static void Reset()
        {
            foreach (Object o in Engine.live) o.destroyed = true;
            ResetStatics(typeof(EngineHost).Assembly);
        }

        /// <summary>Sets every resettable static field to default and re-runs its type's static initializer.</summary>
        public static void ResetStatics(Assembly asm)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type t in asm.GetTypes())
            {
                if (t.ContainsGenericParameters || t.Name.StartsWith("<") || t.IsDefined(typeof(CompilerGeneratedAttribute), false))
                    continue;
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(flags))
                    if (!f.IsLiteral && !f.IsInitOnly && !f.FieldType.IsPointer)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
                if (t.TypeInitializer != null) RerunInitializer(t.TypeInitializer);
            }
        }

        // TypeInitializer.Invoke does nothing once the runtime has run it, so the static constructor is called through IL.
        static void RerunInitializer(ConstructorInfo cctor)
        {
            var method = new DynamicMethod("rerun", null, Type.EmptyTypes, cctor.Module, true);
            ILGenerator il = method.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            ((Action)method.CreateDelegate(typeof(Action)))();
        }

        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            Application.persistentDataPath = path;
            PlayerPrefs.Load();
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void RegisterResource(string path, Object asset) { Resources.assets[path] = asset; }

        /// <summary>Makes root a prefab: not in the scene, no messages, only copied by Instantiate.</summary>
        public static void MarkAsset(GameObject root) { root.asset = true; }

        /// <summary>Ends building: Awake on every component of every active object, then OnEnable on the enabled ones.</summary>
        public static void Load()
        {
            Engine.loaded = true;
            Engine.levelLoadTime = Engine.time;
            var all = new List<MonoBehaviour>();
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy) all.AddRange(Engine.Behaviours(go));
            Engine.Sync(all);
        }

        /// <summary>One frame: Starts, Updates, coroutines, Invokes, tweens, end-of-frame coroutines, destroys.</summary>
        public static void Step()
        {
            if (Stopped) return;
            Engine.frame++;
            Engine.unscaledTime += FrameStep;
            Engine.time += FrameStep * Time.timeScale;
            Engine.inFrame = true;
            try
            {
                var order = new List<MonoBehaviour>();
                // Starts and Updates run in hierarchy pre-order, with roots in creation order, so
                // the order is fixed. Unity sets no order between scripts unless Script Execution
                // Order does.
                foreach (GameObject go in Engine.PreOrder(true)) order.AddRange(Engine.Behaviours(go));
                foreach (MonoBehaviour mb in order)
                {
                    if (!mb.enabledState || mb.started || mb.destroyed) continue;
                    mb.started = true;
                    if (Engine.Call(mb, Engine.Messages(mb).Start) is IEnumerator routine) mb.StartCoroutine(routine);
                }
                foreach (MonoBehaviour mb in order)
                    if (mb.enabledState && mb.started && !mb.destroyed) Engine.Call(mb, Engine.Messages(mb).Update);
                Engine.RunCoroutines(false);
                Engine.RunInvokes();
                try { DG.Tweening.TweenRunner.Tick(Time.deltaTime); }
                catch (Exception e) { Engine.LogException(e); }
                Engine.inEndOfFrame = true;
                Engine.RunCoroutines(true);
                // Destroys take effect only after the end-of-frame coroutines, so those coroutines
                // still see objects destroyed this frame. In Unity, destruction happens after the
                // Update loop and before rendering, so it comes before WaitForEndOfFrame resumes.
                Engine.RunDestroys();
            }
            finally
            {
                Engine.inFrame = false;
                Engine.inEndOfFrame = false;
            }
        }

        /// <summary>Frames until that many unscaled seconds have passed.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameStep - 1e-4);
            for (int i = 0; i < frames && !Stopped; i++) Step();
        }

        /// <summary>Pointer down, click (if the Button is enabled and interactable), pointer up; nothing if go is inactive.</summary>
        public static void Tap(GameObject go)
        {
            if (!go || !go.activeInHierarchy) return;
            PointerDown(go);
            Click(go);
            PointerUp(go);
        }

        /// <summary>Pointer down, that many seconds of frames, then click and pointer up.</summary>
        public static void Hold(GameObject go, float seconds)
        {
            if (!go || !go.activeInHierarchy) return;
            PointerDown(go);
            Run(seconds);
            Click(go);
            PointerUp(go);
        }

        /// <summary>Mouse press at a screen point: Input.GetMouseButtonDown(0) is true during the one frame this runs.</summary>
        public static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0f);
            Input.buttonDown = true;
            try { Step(); }
            finally { Input.buttonDown = false; }
        }

        /// <summary>OnApplicationPause(paused) to every awoken behaviour of the live scene objects.</summary>
        public static void Pause(bool paused)
        {
            foreach (GameObject go in Engine.SceneObjects())
                foreach (MonoBehaviour mb in Engine.Behaviours(go))
                    if (mb.awoken && !mb.destroyed) Engine.Call(mb, Engine.Messages(mb).OnApplicationPause, paused);
        }

        /// <summary>OnApplicationQuit to every awoken behaviour of the live scene objects, then stops.</summary>
        public static void Quit()
        {
            foreach (GameObject go in Engine.SceneObjects())
                foreach (MonoBehaviour mb in Engine.Behaviours(go))
                    if (mb.awoken && !mb.destroyed) Engine.Call(mb, Engine.Messages(mb).OnApplicationQuit);
            // Objects are left in place, so no OnDisable or OnDestroy follows. Unity destroys the
            // scene's objects when the player quits.
            Stopped = true;
        }

        /// <summary>Any scene object, active or not, by its path "Root/Child/Grandchild"; null if none.</summary>
        public static GameObject Find(string path)
        {
            string[] parts = path.Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.transform.parent != null) continue;
                GameObject found = Descend(go, parts, 0);
                if (found != null) return found;
            }
            return null;
        }

        static GameObject Descend(GameObject go, string[] parts, int i)
        {
            if (go.name != parts[i]) return null;
            if (i == parts.Length - 1) return go;
            foreach (Transform child in go.transform.children)
            {
                GameObject found = Descend(child.gameObject, parts, i + 1);
                if (found != null) return found;
            }
            return null;
        }

        public static string PathOf(GameObject go)
        {
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.gameObject.name + "/" + path;
            return path;
        }

        static void PointerDown(GameObject go)
            => ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerDownHandler);

        static void PointerUp(GameObject go)
            => ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerUpHandler);

        static void Click(GameObject go)
        {
            Button button = go.GetComponent<Button>();
            if (button && button.enabled && button.interactable && go.activeInHierarchy) button.onClick.Invoke();
        }
    }

    /// <summary>The engine's state: every object, the lifecycle messages, coroutines, Invokes and pending destroys.</summary>
    internal static class Engine
    {
        internal static HashSet<Object> live = new HashSet<Object>();
        internal static List<GameObject> gameObjects = new List<GameObject>();   // creation order, prefabs too
        internal static bool loaded, inFrame, inEndOfFrame;
        internal static int frame;
        internal static double time, unscaledTime, levelLoadTime;
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<PendingInvoke> invokes = new List<PendingInvoke>();
        internal static long invokeCounter;
        internal static List<Object> toDestroy = new List<Object>();
        static Dictionary<Type, MessageSet> messageCache = new Dictionary<Type, MessageSet>();

        internal sealed class PendingInvoke
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal long order;
        }

        internal sealed class MessageSet
        {
            /// <summary>
            /// Only these eight messages are ever sent. FixedUpdate, LateUpdate, OnGUI, collision
            /// and trigger messages and the other Unity callbacks are never called by this stub.
            /// </summary>
            internal MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;
        }

        internal static MessageSet Messages(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            if (!messageCache.TryGetValue(t, out MessageSet s))
            {
                s = new MessageSet
                {
                    Awake = FindMethod(t, "Awake", 0), OnEnable = FindMethod(t, "OnEnable", 0),
                    Start = FindMethod(t, "Start", 0), Update = FindMethod(t, "Update", 0),
                    OnDisable = FindMethod(t, "OnDisable", 0), OnDestroy = FindMethod(t, "OnDestroy", 0),
                    OnApplicationPause = FindMethod(t, "OnApplicationPause", 1),
                    OnApplicationQuit = FindMethod(t, "OnApplicationQuit", 0),
                };
                messageCache[t] = s;
            }
            return s;
        }

        /// <summary>A method by name, public or private, declared on the type or a base class below MonoBehaviour.</summary>
        internal static MethodInfo FindMethod(Type t, string name, int parameterCount)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(flags))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount) return m;
            return null;
        }

        /// <summary>Calls a method; an exception is logged and null returned.</summary>
        internal static object Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args == null || args.Length == 0 ? null : args, null); }
            catch (Exception e) { LogException(e); return null; }
        }

        internal static void LogException(Exception e)
        {
            string trace = e.StackTrace ?? "";
            int nl = trace.IndexOf('\n');
            // Only the exception's type, its message and the first line of its stack trace are
            // written, to EngineHost.Log. Unity's console keeps the whole trace.
            EngineHost.Log.WriteLine($"{e.GetType().Name}: {e.Message}" + (trace.Length > 0 ? "\n" + (nl < 0 ? trace : trace.Substring(0, nl)).TrimEnd() : ""));
        }

        // ---- the scene ----

        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in gameObjects)
                if (!go.destroyed && !go.IsAsset) list.Add(go);
            return list;
        }

        /// <summary>Scene objects in hierarchy pre-order, roots in creation order (only active ones if asked).</summary>
        internal static List<GameObject> PreOrder(bool activeOnly)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in gameObjects.ToArray())
                if (go.transform.parent == null && !go.asset && !go.destroyed) AddTree(go, list, activeOnly);
            return list;
        }

        internal static void AddTree(GameObject go, List<GameObject> list, bool activeOnly)
        {
            if (activeOnly && !go.activeSelf) return;
            list.Add(go);
            foreach (Transform child in go.transform.children) AddTree(child.gameObject, list, activeOnly);
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            var list = new List<GameObject>();
            AddTree(go, list, false);
            return list;
        }

        internal static List<MonoBehaviour> Behaviours(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            foreach (Component c in go.components)
                if (c is MonoBehaviour mb) list.Add(mb);
            return list;
        }

        static List<MonoBehaviour> Behaviours(List<GameObject> gos)
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in gos) list.AddRange(Behaviours(go));
            return list;
        }

        // ---- lifecycle ----

        /// <summary>Awake for those never awoken on active objects, then OnEnable / OnDisable where the state changed.</summary>
        internal static void Sync(List<MonoBehaviour> list)
        {
            if (!loaded) return;
            foreach (MonoBehaviour mb in list)
            {
                if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy || mb.gameObject.IsAsset) continue;
                mb.awoken = true;
                Call(mb, Messages(mb).Awake);
            }
            foreach (MonoBehaviour mb in list) SyncEnabled(mb);
        }

        internal static void SyncEnabled(MonoBehaviour mb)
        {
            bool want = loaded && mb.awoken && !mb.destroyed && mb.isEnabled && mb.gameObject.activeInHierarchy && !mb.gameObject.IsAsset;
            if (want == mb.enabledState) return;
            mb.enabledState = want;
            Call(mb, want ? Messages(mb).OnEnable : Messages(mb).OnDisable);
        }

        /// <summary>go's activeInHierarchy changed: coroutines stop when it goes inactive; Awake / OnEnable / OnDisable down the tree.</summary>
        internal static void ActiveChanged(GameObject go)
        {
            if (!loaded || go.IsAsset) return;
            List<MonoBehaviour> list = Behaviours(Subtree(go));
            if (!go.activeInHierarchy)
                foreach (MonoBehaviour mb in list) StopCoroutines(mb);
            Sync(list);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == mb) c.done = true;
        }

        internal static void RunCoroutines(bool endOfFrame)
        {
            coroutines.RemoveAll(c => c.done);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.owner.destroyed) c.done = true;
                else if (c.Ready(endOfFrame)) c.Step();
            }
        }

        internal static void RunInvokes()
        {
            var due = invokes.FindAll(i => i.due <= time + 1e-6);
            if (due.Count == 0) return;
            due.Sort((a, b) => a.due != b.due ? a.due.CompareTo(b.due) : a.order.CompareTo(b.order));
            foreach (PendingInvoke i in due)
            {
                if (!invokes.Remove(i) || i.owner.destroyed) continue;   // gone if CancelInvoke ran meanwhile
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, 0);
                if (m == null) EngineHost.Log.WriteLine($"Trying to Invoke method: {i.owner.GetType().Name}.{i.method} couldn't be called.");
                else Call(i.owner, m);
            }
        }

        // ---- destroy ----

        internal static void RunDestroys()
        {
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                List<GameObject> gos = Subtree(go);
                List<MonoBehaviour> list = Behaviours(gos);
                foreach (MonoBehaviour mb in list) Disable(mb);
                foreach (MonoBehaviour mb in list) if (mb.awoken) Call(mb, Messages(mb).OnDestroy);
                go.transform.Attach(null);
                foreach (GameObject g in gos)
                {
                    foreach (Component c in g.components) MarkDestroyed(c);
                    MarkDestroyed(g);
                    gameObjects.Remove(g);
                }
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here. Unity also refuses it, but logs
                // an error.
                if (c is Transform) return;
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, Messages(mb).OnDestroy);
                }
                c.gameObject.components.Remove(c);
                MarkDestroyed(c);
            }
            else MarkDestroyed(o);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enabledState) return;
            mb.enabledState = false;
            Call(mb, Messages(mb).OnDisable);
        }

        static void MarkDestroyed(Object o)
        {
            o.destroyed = true;
            live.Remove(o);
            if (o is MonoBehaviour mb)
            {
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }

        // ---- Instantiate ----

        /// <summary>Deep copy of the original's GameObject hierarchy; references inside it point at the copies.</summary>
        internal static Object Clone(Object original, Transform parent, bool hasPosition, Vector3 position)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (!src) throw new ArgumentException("Instantiate: the original is null or not a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyObjects(src, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.Attach(parent);
            if (hasPosition) copy.transform.position = position;
            if (loaded && copy.activeInHierarchy && !copy.IsAsset) Sync(Behaviours(Subtree(copy)));
            return map[original];
        }

        static GameObject CopyObjects(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.active = src.activeSelf;
            map[src] = go;
            var st = (RectTransform)src.transform;
            var dt = (RectTransform)go.transform;
            map[st] = dt;
            // Only local position, scale, rotation and sizeDelta are copied onto the new
            // RectTransform. Unity's Instantiate copies every serialized property of the
            // transform, anchors and pivot included.
            dt.localPosition = st.localPosition;
            dt.localScale = st.localScale;
            dt.localEulerAngles = st.localEulerAngles;
            dt.sizeDelta = st.sizeDelta;
            dt.Attach(parent);
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = go;
                go.components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in st.children) CopyObjects(child.gameObject, dt, map);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            // Every instance field is copied, private and non-serialized ones too. Reference
            // values other than arrays, List<T> and UnityEvent are shared with the original, not
            // cloned. Unity's Instantiate copies only serialized fields and deep-copies
            // serializable classes, while other fields keep the values the constructor gives them.
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(flags))
                    f.SetValue(dst, Remap(f.GetValue(src), map));
            if (src is Behaviour b) ((Behaviour)dst).isEnabled = b.isEnabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : value;
            if (value is UnityEngine.Events.UnityEvent e) return e.Remapped(map);
            if (value is Array a && a.Rank == 1)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(RemapElement(a.GetValue(i), map), i);
                return n;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(value.GetType());
                foreach (object x in list) n.Add(RemapElement(x, map));
                return n;
            }
            return value;
        }

        static object RemapElement(object x, Dictionary<Object, Object> map)
            => x is Object o && map.TryGetValue(o, out Object copy) ? copy : x;
    }
}
