// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, life cycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : o == null && this == null;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object o)
        {
            if (o != null) Host.destroyQueue.Add(o);
        }

        public static void DontDestroyOnLoad(Object o)
        {
            var go = o as GameObject ?? (o as Component)?.gameObject;
            if (go != null) go.transform.Root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original) where T : Object => Host.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Host.Instantiate(original, position, rotation, parent);

        public static T FindObjectOfType<T>() where T : Object
            => Host.Live().SelectMany(g => g.components).OfType<T>().FirstOrDefault();

        internal Object Copy() => (Object)MemberwiseClone();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keep, asset, active = true;
        public Transform transform { get; }
        public string tag { get; set; } = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.roots.Add(this);
            foreach (var t in types.Where(t => !typeof(Transform).IsAssignableFrom(t))) AddComponent(t);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            // Only Awake runs when an object is activated; Unity also sends OnEnable on activation
            // and OnDisable on SetActive(false), and this stub never calls either of them.
            if (value) Host.Wake(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public static GameObject Find(string name) => Host.Live().FirstOrDefault(g => g.name == name);

        public void SendMessage(string methodName) => Host.Send(this, methodName, null, true);
        public void SendMessage(string methodName, object value) => Host.Send(this, methodName, value, true);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject?.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObject.SendMessage(methodName, value);
        // Called on the copy that Instantiate makes, to part it from the original's state.
        internal virtual void OnCopy() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // On an inactive object, the routine is still added, but its first Step ends it
            // without running it and without a log. Unity logs an error instead and does not start
            // the routine.
            var c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Step();
            return c;
        }

        internal override void OnCopy() { awoken = started = false; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Runs its routine a step a frame after Update: `yield return null` waits a frame and
    // WaitForSeconds waits on game time; it ends with its behaviour's object.
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal readonly int startFrame = Time.frameCount;
        internal bool done;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (owner == null || !owner.gameObject.activeInHierarchy) done = true;
            if (done || Host.time < resumeAt - 1e-6) return;
            bool more = false;
            // Any yielded value other than WaitForSeconds waits one frame, and that includes a
            // yielded Coroutine. In Unity, a yielded Coroutine holds this routine until that
            // coroutine has finished.
            if (!Host.Guard(() => more = routine.MoveNext(), owner, "coroutine") || !more) done = true;
            else if (routine.Current is WaitForSeconds w) resumeAt = Host.time + w.seconds;
        }
    }

    public class Transform : Component
    {
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public bool hasChanged { get; set; }

        public Vector3 localPosition { get => localPos; set { hasChanged |= localPos != value; localPos = value; } }
        public Vector3 localScale { get => localScl; set { hasChanged |= localScl != value; localScl = value; } }
        public Quaternion localRotation
        {
            get => localRot;
            set { hasChanged |= localRot.x != value.x || localRot.y != value.y || localRot.z != value.z || localRot.w != value.w; localRot = value; }
        }

        public Vector3 lossyScale => parent == null ? localScl : Vector3.Scale(parent.lossyScale, localScl);
        public Quaternion rotation
        {
            get => parent == null ? localRot : parent.rotation * localRot;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }
        public Vector3 position
        {
            get => parent == null ? localPos : parent.position + parent.rotation * Vector3.Scale(parent.lossyScale, localPos);
            set => localPosition = parent == null ? value : Divide(Quaternion.Inverse(parent.rotation) * (value - parent.position), parent.lossyScale);
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
            => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        public Transform parent { get => parentTransform; set => SetParent(value); }
        internal Transform Root => parent == null ? this : parent.Root;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.roots.Remove(gameObject);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else Host.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p == null ? scale : Divide(scale, p.lossyScale);
            }
            if (gameObject.activeInHierarchy) Host.Wake(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = localRot * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
    }

    public class RectTransform : Transform { }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
