// Stand-in for the Unity player loop: it plays the engine's part for the game's scripts
// (lifecycle, frames, fixed steps, coroutines, scenes, instantiation, a simple physics step).
// Not Unity API: the start (example/) and the tests drive it with RegisterScene, AddResource, Asset,
// FindAny, objects, frameTime, Frame, Run and Quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class Coroutine
    {
        internal IEnumerator routine;
        internal string methodName;
        internal object wait;
        internal float resumeAt;
        internal int frame;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate { }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Engine
    {
        /// <summary>Unscaled length of one frame, in seconds.</summary>
        public static float frameTime = 0.02f;
        public static List<GameObject> objects = new List<GameObject>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static Dictionary<Object, float> doomed = new Dictionary<Object, float>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static bool building;
        static float fixedTime;
        static int frameCount;
        internal static string pendingScene, activeScene = "";

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        /// <summary>Keeps a prefab or other asset under a path for Resources.Load.</summary>
        public static void AddResource(string path, Object asset) => resources[path] = Asset(asset);

        /// <summary>Takes an object and its children out of the scene: a prefab that is never woken.</summary>
        public static T Asset<T>(T obj) where T : Object
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null)
                foreach (GameObject g in Tree(go, false)) { g.asset = true; objects.Remove(g); }
            return obj;
        }

        /// <summary>Any object by name, active or not, as a scene's inspector would reach it.</summary>
        public static GameObject FindAny(string name) => objects.Find(g => g.name == name && !g.destroyed);

        internal static IEnumerable<MonoBehaviour> Scripts(IEnumerable<GameObject> gos) =>
            gos.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy && !mb.gameObject.asset;

        internal static object Call(MonoBehaviour mb, string name, object arg, bool withArg)
        {
            var key = (mb.GetType(), name + withArg);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = mb.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                        .OrderBy(x => x.GetParameters().Length == (withArg ? 1 : 0) ? 0 : 1).FirstOrDefault();
                methods[key] = m;
            }
            if (m == null) return null;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogError(mb.GetType().Name + "." + name + ": " + e.InnerException); return null; }
        }

        static object Convert(object arg, Type to) =>
            arg is string s && to != typeof(string) ? System.Convert.ChangeType(s, to, System.Globalization.CultureInfo.InvariantCulture) : arg;

        // A message starts the method as a coroutine when it is one, as Unity does for Start.
        internal static void Message(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            if (Call(mb, name, arg, withArg) is IEnumerator routine) StartCoroutine(mb, routine, name);
        }

        internal static IEnumerable<GameObject> Tree(GameObject go, bool activeOnly)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToArray())
                if (!activeOnly || child.gameObject.activeSelf)
                    foreach (GameObject g in Tree(child.gameObject, activeOnly)) yield return g;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (building || mb.awake || mb.gameObject.asset || !mb.gameObject.activeInHierarchy) return;
            mb.awake = true;
            Message(mb, "Awake");
            if (Live(mb)) Message(mb, "OnEnable");
        }

        internal static void WakeAll(IEnumerable<GameObject> gos)
        {
            foreach (MonoBehaviour mb in Scripts(gos)) Wake(mb);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            GameObject[] tree = Tree(go, true).ToArray();
            foreach (MonoBehaviour mb in Scripts(tree))
            {
                if (building || go.asset) continue;
                if (!nowActive) { if (mb.awake && mb.enabled) Message(mb, "OnDisable"); mb.coroutines.Clear(); }
                else if (!mb.awake) Wake(mb);
                else if (Live(mb)) Message(mb, "OnEnable");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!mb.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!"); return null; }
            var c = new Coroutine { routine = routine, methodName = methodName };
            mb.coroutines.Add(c);
            Step(mb, c);
            return c;
        }

        // Runs a coroutine to its next yield, which it then waits on.
        static void Step(MonoBehaviour mb, Coroutine c)
        {
            c.frame = frameCount;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(mb.GetType().Name + " coroutine: " + e); more = false; }
            if (!more) { mb.coroutines.Remove(c); return; }
            c.wait = c.routine.Current;
            if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        static void Resume(bool fixedStep)
        {
            foreach (MonoBehaviour mb in Scripts(objects.ToArray()))
                foreach (Coroutine c in mb.coroutines.ToArray())
                {
                    if (!mb.coroutines.Contains(c) || !mb.gameObject.activeInHierarchy || mb.destroyed || (c.wait is WaitForFixedUpdate) != fixedStep) continue;
                    // Any other yielded value, a Coroutine included, just waits one frame here,
                    // while Unity waits for a yielded Coroutine to finish.
                    if (!fixedStep && (c.frame == frameCount || c.wait is WaitForSeconds && Time.time < c.resumeAt - 1e-5f || c.wait is WWW www && !www.isDone)) continue;
                    Step(mb, c);
                }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            float at = Time.time + t;
            if (!doomed.TryGetValue(obj, out float was) || at < was) doomed[obj] = t <= 0 ? float.NegativeInfinity : at;
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // Only a GameObject is destroyed here, so a component passed to Destroy does not get
            // through this cast, while Unity removes that component alone.
            var go = (GameObject)obj;
            GameObject[] tree = Tree(go, false).ToArray();
            if (go.activeInHierarchy) foreach (MonoBehaviour mb in Scripts(tree)) if (Live(mb) && mb.awake) Message(mb, "OnDisable");
            go.transform.SetParent(null);
            foreach (GameObject g in tree)
            {
                g.destroyed = true;
                foreach (Component k in g.components) k.destroyed = true;
                objects.Remove(g);
            }
        }

        internal static GameObject Clone(GameObject source, out Dictionary<Object, Object> map)
        {
            map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, map);
            copy.name = source.name + "(Clone)";
            // Unlike Unity's Instantiate, public fields marked NonSerialized are copied too, and
            // instances of plain serializable classes are shared with the source instead of
            // deep-copied.
            foreach (var pair in map)
                if (!(pair.Key is Transform) && pair.Key is Component)
                    for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly)
                                f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
            return copy;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            bool wasBuilding = building;
            building = true;
            var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]) { tag = src.tag, layer = src.layer };
            dst.SetActive(src.activeSelf);
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.parent = parent;
            dst.transform.localPosition = src.transform.localPosition;
            dst.transform.localRotation = src.transform.localRotation;
            dst.transform.localScale = src.transform.localScale;
            foreach (Component c in src.components.Skip(1)) map[c] = dst.AddComponent(c.GetType());
            foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, dst.transform, map);
            building = wasBuilding;
            return dst;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return o != null && map.TryGetValue(o, out Object m) ? m : value;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(Remap(item, map));
                    return copy;
                default: return value;
            }
        }

        internal static void LoadNow(string name)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
            activeScene = name;
            int before = objects.Count;
            building = true;
            try { scenes[name](); } finally { building = false; }
            WakeAll(objects.Skip(before).ToArray());
            // Unity passes the loaded level's index, but here no argument is given, so a handler
            // with one parameter gets its type's default.
            foreach (MonoBehaviour mb in Scripts(objects.ToArray())) if (Live(mb)) Message(mb, "OnLevelWasLoaded");
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
            frameCount++;
            if (WWW.pending > 0) System.Threading.Thread.Sleep((int)(frameTime * 1000));
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour mb in Scripts(objects.ToArray()))
                if (Live(mb) && mb.awake && !mb.started) { mb.started = true; Message(mb, "Start"); }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime - 1e-5f; fixedTime -= Time.fixedDeltaTime)
            {
                float dt = Time.deltaTime;
                // Time.time keeps the frame's value during FixedUpdate here, whereas Unity reports
                // the fixed-step time inside FixedUpdate.
                Time.deltaTime = Time.fixedDeltaTime;
                foreach (MonoBehaviour mb in Scripts(objects.ToArray())) if (Live(mb) && mb.started) Message(mb, "FixedUpdate");
                Physics();
                Resume(true);
                Time.deltaTime = dt;
            }
            foreach (MonoBehaviour mb in Scripts(objects.ToArray())) if (Live(mb) && mb.started) Message(mb, "Update");
            Resume(false);
            foreach (var d in doomed.Where(d => d.Value <= Time.time).ToArray()) { doomed.Remove(d.Key); DestroyNow(d.Key); }
        }

        /// <summary>Runs frames for this many seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frameTime) Frame();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Scripts(objects.ToArray())) if (Live(mb)) Message(mb, "OnApplicationQuit");
        }

        // Moves rigidbodies, then sends trigger messages for each pair of overlapping colliders.
        static void Physics()
        {
            foreach (Rigidbody rb in objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToArray())
            {
                // Only the accumulated force changes velocity here, and no gravity or drag is
                // applied as Unity's physics would.
                rb.velocity = rb.velocity + rb.force * Time.fixedDeltaTime;
                rb.force = Vector3.zero;
                rb.transform.position = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
            }
            Collider[] all = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            // Every pair of overlapping enabled colliders counts here, whatever their isTrigger
            // setting or rigidbodies, while Unity needs a trigger collider and a rigidbody in the
            // pair.
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (all[i].Overlaps(all[j])) now.Add((all[i], all[j]));
            foreach (var pair in now)
            {
                string message = touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter";
                pair.Item1.gameObject.SendMessage(message, pair.Item2);
                pair.Item2.gameObject.SendMessage(message, pair.Item1);
            }
            touching.Clear();
            // Pairs that stop overlapping are dropped silently here, while Unity sends
            // OnTriggerExit for them.
            touching.UnionWith(now);
        }
    }
}
