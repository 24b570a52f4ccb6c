// Stand-in for the Unity engine's player loop (not rebuilt): frames, the message lifecycle,
// coroutines, animator clips, destroys, scene loads and prefab clones, run headless by Unity's
// rules. The start program (example/) and the tests drive it: they register the scenes, step frames
// and deliver input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 1f / 60f;

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Animator> playingAnimators = new List<Animator>();
        private static readonly List<Action> nextFrame = new List<Action>();
        private static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int suspended;
        private static int pendingScene = -1;

        public static int frameCount { get; private set; }
        public static string activeScene { get; private set; } = string.Empty;

        // ---------------------------------------------------------------- set-up by the host

        /// <summary>Adds a scene in build order; the builder creates its objects when it loads.</summary>
        public static void AddScene(string name, Action build) { scenes.Add(new KeyValuePair<string, Action>(name, build)); }

        /// <summary>Makes a prefab asset: objects outside every scene, with no lifecycle, that Instantiate copies.</summary>
        public static GameObject MakePrefab(Func<GameObject> make, string resourcePath = null)
        {
            suspended++;
            GameObject go;
            try { go = make(); }
            finally { suspended--; }
            roots.Remove(go);
            if (go.transform.parent != null) Detach(go.transform);
            foreach (GameObject g in Subtree(go)) g.isAsset = true;
            if (resourcePath != null) Resources.Register(resourcePath, go);
            return go;
        }

        /// <summary>Forgets every object, scene, prefab and coroutine, and reads PlayerPrefs from dataPath.</summary>
        public static void Reset(string dataPath)
        {
            foreach (GameObject g in roots.ToList().SelectMany(Subtree))
            {
                g.destroyed = true;
                foreach (Component c in g.components) c.destroyed = true;
            }
            roots.Clear(); destroyQueue.Clear(); coroutines.Clear(); playingAnimators.Clear(); nextFrame.Clear();
            scenes.Clear(); pendingScene = -1; frameCount = 0; activeScene = string.Empty; suspended = 0;
            Resources.Clear();
            Input.Clear();
            Random.Reset();
            Application.persistentDataPathSetting = dataPath;
            PlayerPrefs.Reload();
        }

        // ---------------------------------------------------------------- frames

        /// <summary>Runs one frame: a pending scene load, Start, Update, coroutines and clips, then the destroys.</summary>
        public static void Step()
        {
            frameCount++;
            // Every frame lasts exactly one sixtieth of a second of game time, so Time.time is the
            // frame count over 60, where in Unity it follows the real frame durations.
            Time.time = frameCount * FrameTime;
            if (pendingScene >= 0) DoLoad();

            List<Action> later = nextFrame.ToList();
            nextFrame.Clear();
            foreach (Action a in later) Guard(a);

            // Each condition is read when the component's turn comes, as earlier calls may change it.
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.awoken && !b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) { b.started = true; Call(b, "Start", null); }
            }
            // Only Start and Update run each frame: LateUpdate and FixedUpdate, which Unity also
            // calls, are never called here.
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.started && b.enabled && b.gameObject.activeInHierarchy && !b.destroyed) Call(b, "Update", null);
            }

            foreach (Coroutine c in coroutines.ToList())
            {
                if (!coroutines.Contains(c)) continue;
                if (frameCount >= c.readyFrame && Time.time >= c.resumeAt - 0.0001f)
                {
                    coroutines.Remove(c);
                    Advance(c);
                }
            }
            foreach (Animator a in playingAnimators.ToList()) a.Tick();

            while (destroyQueue.Count > 0)
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue) DoDestroy(o);
            }
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Runs an action at the start of the next frame (the SDK stand-ins answer through it).</summary>
        public static void NextFrame(Action action) { nextFrame.Add(action); }

        /// <summary>The app goes to the background and back: focus and pause messages in Android's order.</summary>
        public static void Pause(bool paused)
        {
            List<Behaviour> all = LiveBehaviours().Where(b => b.gameObject.activeInHierarchy).ToList();
            string[] order = paused ? new[] { "OnApplicationFocus", "OnApplicationPause" } : new[] { "OnApplicationPause", "OnApplicationFocus" };
            bool focus = !paused;
            foreach (string message in order)
            {
                foreach (Behaviour b in all)
                {
                    if (!b.destroyed) Call(b, message, message == "OnApplicationFocus" ? focus : paused);
                }
            }
        }

        // ---------------------------------------------------------------- scenes

        internal static void LoadScene(int index)
        {
            if (index < 0 || index >= scenes.Count) { Debug.LogError("Scene " + index + " is not in the build"); return; }
            pendingScene = index;
        }
        internal static void LoadScene(string name)
        {
            LoadScene(scenes.FindIndex(s => s.Key == name));
        }

        private static void DoLoad()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (GameObject g in roots.Where(r => !r.keepOnLoad).ToList()) DoDestroy(g);
            activeScene = scenes[index].Key;
            Debug.Log("[scene] " + activeScene);
            suspended++;
            try { scenes[index].Value(); }
            finally { suspended--; }
            foreach (GameObject g in roots.ToList()) Activate(g);
        }

        // ---------------------------------------------------------------- hierarchy

        internal static void AddRoot(GameObject go) { roots.Add(go); }
        internal static bool IsLive(GameObject go) { return suspended == 0 && !go.isAsset && !go.destroyed; }
        internal static IEnumerable<GameObject> Roots() { return roots.Where(r => !r.destroyed).ToList(); }
        internal static IEnumerable<GameObject> LiveObjects() { return Roots().SelectMany(Subtree); }
        internal static IEnumerable<GameObject> Subtree(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
                foreach (GameObject g in Subtree(child.gameObject)) yield return g;
        }
        private static IEnumerable<Behaviour> LiveBehaviours()
        {
            return LiveObjects().SelectMany(g => g.components.OfType<Behaviour>()).ToList();
        }

        private static void Detach(Transform t)
        {
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(t.gameObject);
            t.parentTransform = null;
        }

        internal static void Reparent(Transform t, Transform newParent, bool worldPositionStays)
        {
            GameObject go = t.gameObject;
            bool before = go.activeInHierarchy;
            Vector3 world = t.position;
            Detach(t);
            t.parentTransform = newParent;
            if (newParent != null) newParent.children.Add(t);
            else if (!go.isAsset) roots.Add(go);
            if (worldPositionStays) t.position = world;
            ActivityChanged(go, before);
        }

        internal static void ActivityChanged(GameObject go, bool before)
        {
            if (!IsLive(go)) return;
            bool after = go.activeInHierarchy;
            if (after && !before) Activate(go);
            else if (before && !after) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awoken || !IsLive(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (b.enabled && !b.onEnableCalled) { b.onEnableCalled = true; Call(b, "OnEnable", null); }
            else if (!b.enabled && b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable", null); }
        }

        internal static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.destroyed) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy && !b.destroyed) { b.onEnableCalled = true; Call(b, "OnEnable", null); }
        }

        // Awake then OnEnable for every component that has just become active in the hierarchy.
        private static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList())
            {
                if (!go.activeInHierarchy) return;
                Awaken(c);
            }
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToList()) Disable(c);
            foreach (Transform child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        private static void Disable(Component c)
        {
            var b = c as Behaviour;
            if (b == null) return;
            if (b.onEnableCalled) { b.onEnableCalled = false; Call(b, "OnDisable", null); }
            if (b is MonoBehaviour m) StopCoroutines(m);
        }

        // ---------------------------------------------------------------- destroy

        internal static void QueueDestroy(Object obj)
        {
            if (obj is null || obj.destroyed || destroyQueue.Contains(obj)) return;
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null && go.isAsset) { Debug.LogError("Destroying assets is not permitted"); return; }
            destroyQueue.Add(obj);
        }

        private static void DoDestroy(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                List<GameObject> all = Subtree(go).ToList();
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToList())
                        if (c is Behaviour b && b.awoken) Call(b, "OnDestroy", null);
                Detach(go.transform);
                foreach (GameObject g in all)
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour m) StopCoroutines(m); }
                }
            }
            else if (obj is Component c && !(c is Transform))
            {
                if (c.gameObject.activeInHierarchy) Disable(c);
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy", null);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        // ---------------------------------------------------------------- messages

        /// <summary>
        /// Calls a message method found by name on the component's class or else its bases, public or
        /// private, the most derived first. Returns false when the class has no such method.
        /// </summary>
        internal static bool Call(Component target, string name, object arg)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m == null) return false;
            int count = m.GetParameters().Length;
            // The return value is discarded, so a Start written as an IEnumerator only builds its
            // iterator and none of its body runs, where Unity runs such a Start as a coroutine.
            Guard(() => m.Invoke(target, count == 0 ? null : new[] { arg }));
            return true;
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(mi => mi.Name == name && mi.GetParameters().Length <= 1)
                    .OrderBy(mi => mi.GetParameters().Length).FirstOrDefault();
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        // As in Unity, an exception in a script is logged and the frame goes on.
        private static void Guard(Action action)
        {
            try { action(); }
            catch (TargetInvocationException e) { Debug.LogError("Exception: " + e.InnerException); }
            catch (Exception e) { Debug.LogError("Exception: " + e); }
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, routine = routine };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return c;
            }
            Advance(c);
            return c;
        }

        private static void Advance(Coroutine c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more) return;
            // Only WaitForSeconds is honoured; any other yielded value, including a Coroutine or
            // IEnumerator that Unity would wait on until it ends, resumes here on the next frame.
            var wait = c.routine.Current as WaitForSeconds;
            c.resumeAt = Time.time + (wait != null ? wait.seconds : 0f);
            c.readyFrame = frameCount + 1;
            coroutines.Add(c);
        }

        internal static void StopCoroutines(MonoBehaviour owner) { coroutines.RemoveAll(c => ReferenceEquals(c.owner, owner)); }

        // ---------------------------------------------------------------- Instantiate

        /// <summary>
        /// Copies the whole hierarchy with its components. Public and [SerializeField] fields are copied,
        /// with references inside the copied hierarchy pointing at the copy's counterparts.
        /// </summary>
        internal static Object Clone(Object original)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map, pairs);
                foreach (var pair in pairs) CopyFields(pair.Key, pair.Value, pair.Key.GetType(), map);
            }
            finally { suspended--; }
            copy.name = source.name + "(Clone)";
            if (IsLive(copy)) Activate(copy);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var copy = new GameObject(source.name) { activeFlag = source.activeFlag, tag = source.tag };
            map[source] = copy;
            var st = (RectTransform)source.transform;
            var ct = (RectTransform)copy.transform;
            map[st] = ct;
            ct.localPosition = st.localPosition; ct.localScale = st.localScale; ct.localEulerAngles = st.localEulerAngles;
            ct.sizeDelta = st.sizeDelta; ct.anchorMin = st.anchorMin; ct.anchorMax = st.anchorMax;
            foreach (Component c in source.components.Skip(1))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.owner = copy;
                copy.components.Add(cc);
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, pairs);
                roots.Remove(childCopy);
                childCopy.transform.parentTransform = ct;
                ct.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> map)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsInitOnly) || f.IsDefined(typeof(SerializeField), false);
                    serialized &= !f.IsDefined(typeof(NonSerializedAttribute), false);
                    if (serialized) f.SetValue(target, MapValue(f.GetValue(source), map));
                }
            }
        }

        private static object MapValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) copy.Add(MapValue(item, map));
                return copy;
            }
            if (type.IsClass && type != typeof(string) && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                object copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, map);
                return copy;
            }
            // Any other object, such as an instance of a class without [Serializable], is shared
            // by reference between the original and the copy, while Unity leaves such a field out
            // and the copy keeps its own initial value.
            return value;
        }
    }
}
