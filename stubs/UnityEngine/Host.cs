// Stand-in for the Unity engine: what the host program needs beyond Unity's API, in one place.
// The host names the build list and builds each scene; it runs frames and passes on the pointer,
// touches and keys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Host
    {
        public static string[] BuildList = new string[0];
        public static Action<string> BuildScene;
        public static string PrefsPath;
        public static readonly Dictionary<string, Object> Resources = new Dictionary<string, Object>();
        public static bool QuitRequested;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();
        internal static double time;
        internal static string sceneName = "", pendingScene;
        internal static Vector3 mouse;
        internal static bool held;
        internal static int pressFrame = -1;
        static bool building, pressWanted, releaseWanted;
        static readonly List<Vector2> touchWanted = new List<Vector2>();
        static readonly List<KeyCode> keysWanted = new List<KeyCode>();
        static GameObject pointerTarget;
        static int fingers;

        // Every active object of the running scenes, parents before children.
        internal static IEnumerable<GameObject> Live() => Scenes(true);

        static IEnumerable<GameObject> Scenes(bool activeOnly)
        {
            IEnumerable<GameObject> Walk(GameObject g) => !activeOnly || g.activeInHierarchy
                ? new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Walk(c.gameObject))) : Enumerable.Empty<GameObject>();
            return roots.Where(g => !g.asset).ToList().SelectMany(Walk);
        }

        // A prefab: an object kept outside the scenes, for Instantiate and Resources.Load.
        public static GameObject Prefab(string name, params Type[] components)
        {
            bool wasBuilding = building;
            building = true;
            var go = new GameObject(name, components) { asset = true };
            building = wasBuilding;
            return go;
        }

        // An object of the running scenes by name, active or not.
        public static GameObject FindAny(string name) => Scenes(false).FirstOrDefault(g => g.name == name);

        public static void LoadScene(string name)
        {
            foreach (var g in roots.Where(g => !g.keep && !g.asset).ToList()) Kill(g);
            sceneName = name;
            Console.WriteLine("scene: " + name);
            building = true;
            try { BuildScene?.Invoke(name); }
            finally { building = false; }
            foreach (var g in roots.ToList()) Wake(g);
        }

        public static void PointerTo(Vector2 world)
        {
            var cam = Camera.main;
            mouse = cam == null ? (Vector3)world : cam.WorldToScreenPoint(new Vector3(world.x, world.y, 0));
            mouse.z = 0;
        }
        public static void Press() => pressWanted = true;
        public static void Release() => releaseWanted = true;
        public static void Touch(Vector2 world)
        {
            var cam = Camera.main;
            touchWanted.Add(cam == null ? world : (Vector2)cam.WorldToScreenPoint(world));
        }
        public static void Key(KeyCode key) => keysWanted.Add(key);

        public static void Frame(float dt = 1 / 60f)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            ReadInput();
            var behaviours = Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            // Only Start and Update are sent each frame. Unity also calls FixedUpdate and
            // LateUpdate, which never run here.
            foreach (var b in behaviours.Where(b => b.started && !b.destroyed && b.isActiveAndEnabled)) Call(b, "Update");
            foreach (var c in coroutines.Where(c => c.startFrame < Time.frameCount).ToList()) c.Step();
            coroutines.RemoveAll(c => c.done);
            foreach (var a in Live().SelectMany(g => g.components).OfType<Animator>().Where(a => a.enabled).ToList())
                Guard(() => { a.Advance(Time.deltaTime); return true; }, a, "animation event");
            foreach (var o in destroyQueue.ToList()) Kill(o);
            destroyQueue.Clear();
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        public static void Wait(float seconds)
        {
            for (int n = (int)Math.Round(seconds * 60); n > 0; n--) Frame();
        }

        // Ends the run: every object goes, and time, input and the scene start again.
        public static void Reset()
        {
            foreach (var g in roots.ToList()) Kill(g);
            roots.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            keys.Clear();
            keysBefore.Clear();
            touches.Clear();
            time = 0;
            Time.timeScale = 1;
            AudioListener.pause = held = pressWanted = releaseWanted = QuitRequested = false;
            sceneName = "";
            pendingScene = null;
            PlayerPrefs.Reload();
        }

        static void ReadInput()
        {
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            keys.Clear();
            keys.UnionWith(keysWanted);
            keysWanted.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++) touches[i] = new Touch { fingerId = touches[i].fingerId, position = touches[i].position, phase = TouchPhase.Ended };
            touches.AddRange(touchWanted.Select(p => new Touch { fingerId = fingers++, position = p, phase = TouchPhase.Began }));
            touchWanted.Clear();

            // Only OnMouseDown, OnMouseDrag and OnMouseUp are sent. Unity also sends OnMouseEnter,
            // OnMouseOver, OnMouseExit and OnMouseUpAsButton.
            if (held && pointerTarget != null) Send(pointerTarget, "OnMouseDrag", null, false);
            if (pressWanted)
            {
                pressWanted = false;
                held = true;
                pressFrame = Time.frameCount;
                var cam = Camera.main;
                pointerTarget = cam != null && Physics.Raycast(cam.ScreenPointToRay(mouse), out var hit, float.PositiveInfinity) ? hit.collider.gameObject : null;
                if (pointerTarget != null) Send(pointerTarget, "OnMouseDown", null, false);
            }
            else if (releaseWanted)
            {
                releaseWanted = held = false;
                if (pointerTarget != null) Send(pointerTarget, "OnMouseUp", null, false);
                pointerTarget = null;
            }
        }

        internal static void Wake(GameObject go)
        {
            if (building || go.asset || go.transform.Root.gameObject.asset || !go.activeInHierarchy) return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var c in go.transform.children.ToList()) Wake(c.gameObject);
        }

        /// <summary>
        /// No OnDestroy or OnDisable is called on the scripts that are destroyed here, unlike
        /// Unity, which sends both.
        /// </summary>
        static void Kill(Object o)
        {
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToList()) Kill(c.gameObject);
                foreach (var c in g.components) c.destroyed = true;
                if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
                roots.Remove(g);
            }
            else if (o is Component c) c.gameObject.components.Remove(c);
            o.destroyed = true;
        }

        static MethodInfo Method(Type type, string name, bool withValue)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1)
                    .OrderBy(m => m.GetParameters().Length == (withValue ? 1 : 0) ? 0 : 1).FirstOrDefault();
                if (m != null) return m;
            }
            return null;
        }

        static void Call(MonoBehaviour b, string name) => Guard(() => { Invoke(b, Method(b.GetType(), name, false), null); return true; }, b, name);

        static void Invoke(MonoBehaviour b, MethodInfo m, object value)
        {
            if (m == null) return;
            object result;
            try { result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
            if (result is IEnumerator routine) b.StartCoroutine(routine);
        }

        // SendMessage: every MonoBehaviour of the object that has the method, private ones too; a
        // method that returns IEnumerator is started as a coroutine.
        internal static void Send(GameObject go, string name, object value, bool requireReceiver)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                var m = Method(b.GetType(), name, value != null);
                if (m == null) continue;
                received = true;
                if (requireReceiver) Invoke(b, m, value);
                else Guard(() => { Invoke(b, m, value); return true; }, b, name);
            }
            if (!received && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Runs a script's code as the engine does: an exception is logged and the frame goes on.
        internal static bool Guard(Func<bool> step, Object owner, string what)
        {
            try { return step(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + ": " + e.Message + " (" + owner?.GetType().Name + " " + what + ")");
                return false;
            }
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return (T)original.Copy();
            var map = new Dictionary<Object, Object>();
            bool wasBuilding = building;
            building = true;
            var copy = Copy(source, map);
            copy.name = source.name + "(Clone)";
            // Only fields that hold an Object directly are pointed at the copies. References
            // inside arrays or lists keep pointing into the original hierarchy, while Unity remaps
            // those as well.
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
            if (parent != null) copy.transform.SetParent(parent, false);
            if (position != null) copy.transform.position = position.Value;
            if (rotation != null) copy.transform.rotation = rotation.Value;
            building = wasBuilding;
            Wake(copy);
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, active = source.active };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, including private unserialized ones, and the
                // copy shares arrays and lists with the original. Unity's Instantiate copies only
                // serialized fields and gives the copy its own collections.
                var copy = (Component)c.Copy();
                copy.gameObject = go;
                copy.OnCopy();
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in source.transform.children) Copy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }
    }
}
