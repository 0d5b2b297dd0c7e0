// A stand-in for the Unity engine: objects, components and behaviours, as far as src/ calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object; a destroyed one compares equal to null.
    /// </summary>
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        internal Object Clone() => (Object)MemberwiseClone();

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((target as GameObject) ?? ((Component)target).gameObject).kept = true;

        /// <summary>
        /// Copies a GameObject, or the object of a component, into the scene and wakes the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = (original as GameObject) ?? ((Component)(Object)original).gameObject;
            GameObject copy = source.Copy(null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Wake(copy);
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }

        public static T FindObjectOfType<T>() where T : Object => PlayerLoop.Live<T>().FirstOrDefault();
    }

    /// <summary>
    /// A named, tagged object of the scene (or a prefab kept out of it) with its components.
    /// </summary>
    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal readonly bool inScene;
        internal bool kept;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            transform = new Transform { gameObject = this };
            if (inScene)
            {
                PlayerLoop.objects.Add(this);
            }
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
            {
                PlayerLoop.Wake(this);
            }
            else if (wasActive && !value)
            {
                PlayerLoop.StopIdleCoroutines();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour && PlayerLoop.Running(this))
            {
                PlayerLoop.Enable(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => PlayerLoop.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);

        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component c in components)
            {
                Component k = (Component)c.Clone();
                k.gameObject = copy;
                if (k is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                copy.components.Add(k);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }

        internal void DestroyTree()
        {
            destroyed = transform.destroyed = true;
            PlayerLoop.objects.Remove(this);
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(child => child.gameObject.DestroyTree());
            PlayerLoop.StopIdleCoroutines();
        }
    }

    /// <summary>
    /// A part of a GameObject.
    /// </summary>
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    /// <summary>
    /// Position, rotation and parent; a child keeps its offset when its parent moves.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    /// <summary>
    /// A script; the player loop calls its Awake, OnEnable, Start, FixedUpdate, Update and
    /// OnTriggerEnter2D by name.
    /// </summary>
    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Runs the named method's first step at once, the rest from the player loop.
        /// </summary>
        public void StartCoroutine(string methodName)
        {
            if (PlayerLoop.Call(this, methodName) is IEnumerator steps)
            {
                PlayerLoop.StartCoroutine(this, steps);
            }
        }
    }

    /// <summary>
    /// Suspends a coroutine for seconds of scaled time.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Inspector hint; it changes nothing here.
    /// </summary>
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    /// <summary>
    /// Inspector hint; it changes nothing here.
    /// </summary>
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// Editor rule; the host adds the required component itself.
    /// </summary>
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }
}
