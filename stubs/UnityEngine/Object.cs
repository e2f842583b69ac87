// Engine stand-in (not the engine): objects, components and the transform hierarchy. The engine's
// part of running them (messages, frames, scenes) is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool isAsset;
        [NonSerialized] string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal virtual bool IsGone { get { return destroyed; } }
        static bool isNull(Object o) { return ReferenceEquals(o, null) || o.IsGone; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = isNull(a), bn = isNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !isNull(o); }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && IsGone); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        internal Object CloneRaw() { return (Object)MemberwiseClone(); }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) { Engine.QueueDestroy(obj); }
        public static void DontDestroyOnLoad(Object target) { Engine.KeepOnLoad(target); }
        public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, null); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Instantiate(original, position, rotation); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = Engine.FindAll(type, 1);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type) { return Engine.FindAll(type, int.MaxValue); }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelf = true;
        [NonSerialized] internal bool persistent;
        [NonSerialized] internal bool awaitingBuild;
        [NonSerialized] readonly Transform myTransform;
        /// <summary>
        /// Any string can be stored as the tag here, while Unity throws when the tag is not defined
        /// in the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            myTransform = new Transform();
            myTransform.owner = this;
            components.Add(myTransform);
            Engine.Register(this);
        }

        public Transform transform { get { return myTransform; } }
        public GameObject gameObject { get { return this; } }
        internal bool IsLive { get { return activeSelf && !destroyed && !isAsset && !awaitingBuild; } }

        /// <summary>The object's own flag: a child keeps its own, as SetActiveRecursively shows.</summary>
        public bool active
        {
            get { return activeSelf && !destroyed; }
            set { Engine.SetActive(this, value); }
        }
        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform.Children()) child.gameObject.SetActiveRecursively(state);
        }
        public bool CompareTag(string t) { return tag == t; }

        public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        internal IEnumerable<Component> inChildren(Type type, bool includeInactive = false)
        {
            if (activeSelf || includeInactive)
                foreach (Component c in components.ToArray())
                    if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
            // Children are searched even when this object's own flag is off, so an active child of
            // an inactive parent still yields its components. Unity goes by activeInHierarchy and
            // skips the whole inactive branch unless includeInactive is set.
            foreach (Transform child in transform.Children())
                foreach (Component c in child.gameObject.inChildren(type, includeInactive)) yield return c;
        }
        public T GetComponentInChildren<T>()
        {
            foreach (Component c in inChildren(typeof(T))) return (T)(object)c;
            return default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return new List<Component>(inChildren(typeof(T), includeInactive)).ConvertAll(c => (T)(object)c).ToArray(); }

        public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false); }
        public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true); }

        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool awoken;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }
        public override string name { get { return owner.name; } set { owner.name = value; } }
        internal override bool IsGone { get { return destroyed || owner == null || owner.destroyed; } }
        public string tag { get { return owner.tag; } set { owner.tag = value; } }
        public bool CompareTag(string t) { return owner.tag == t; }

        public Component GetComponent(Type type) { return owner.GetComponent(type); }
        public T GetComponent<T>() { return owner.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }

        public Rigidbody rigidbody { get { return owner.rigidbody; } }
        public Collider collider { get { return owner.collider; } }
        public Renderer renderer { get { return owner.renderer; } }
        public AudioSource audio { get { return owner.audio; } }

        /// <summary>For the engine's own components: the moment a script would get Awake.</summary>
        internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;
        public bool enabled
        {
            get { return isEnabled; }
            set { if (isEnabled != value) { isEnabled = value; Engine.EnabledChanged(this); } }
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int yieldFrame;
        internal double resumeTime;
        internal bool done;
        internal string name;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        /// <summary>Starts the method of that name (any access level) as a coroutine that
        /// StopCoroutine(name) can stop.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null) { return Engine.StartCoroutine(this, methodName, value); }
        /// <summary>Stops only what was started by that name, not what was started with an IEnumerator.</summary>
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }
    }

    public sealed class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 localPos;
        /// <summary>
        /// The rotation is stored as the Euler angles that were set, not as a quaternion.
        /// localEulerAngles therefore returns those values wrapped to 0–360, while Unity recomputes
        /// the angles from its stored quaternion and may return a different but equivalent set of
        /// angles.
        /// </summary>
        [SerializeField] Vector3 localEuler;
        [SerializeField] Vector3 scale = Vector3.one;
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();

        internal List<Transform> Children() { return new List<Transform>(children); }
        public IEnumerator GetEnumerator() { return Children().GetEnumerator(); }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int i) { return children[i]; }
        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public bool IsChildOf(Transform parent) { return this == parent || parentTransform != null && parentTransform.IsChildOf(parent); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return scale; } set { scale = value; } }
        public Vector3 localEulerAngles
        {
            get { return new Vector3(Mathf.Repeat(localEuler.x, 360f), Mathf.Repeat(localEuler.y, 360f), Mathf.Repeat(localEuler.z, 360f)); }
            set { localEuler = value; }
        }
        public Quaternion localRotation { get { return Quaternion.Euler(localEuler); } set { localEuler = value.eulerAngles; } }
        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPos + localRotation * Vector3.Scale(scale, p);
            return parentTransform == null ? local : parentTransform.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(localRotation) * ((parentTransform == null ? p : parentTransform.InverseTransformPoint(p)) - localPos);
            return new Vector3(div(local.x, scale.x), div(local.y, scale.y), div(local.z, scale.z));
        }
        static float div(float a, float b) { return b == 0 ? 0 : a / b; }
        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        /// <summary>Moves along the object's own axes, as the engine's default does.</summary>
        public void Translate(Vector3 translation) { position += TransformDirection(translation); }

        /// <summary>Setting the parent keeps the world position, rotation and scale.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (value == parentTransform) return;
                Vector3 pos = position, lossy = lossyScale;
                Quaternion rot = rotation;
                if (parentTransform != null) parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null) value.children.Add(this);
                Vector3 ps = value == null ? Vector3.one : value.lossyScale;
                scale = new Vector3(div(lossy.x, ps.x), div(lossy.y, ps.y), div(lossy.z, ps.z));
                rotation = rot;
                position = pos;
            }
        }
    }
}
