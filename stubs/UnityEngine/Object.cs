// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, Behaviour): the engine is not rebuilt. Only the members the project's scripts call,
// with a real GameObject/Component/Transform tree, names, active state and lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags
    {
        None = 0,
        HideInHierarchy = 1,
        HideInInspector = 2,
        HideAndDontSave = 61
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public HideFlags hideFlags { get; set; }

        /// <summary>
        /// An empty body; Unity marks the target to survive scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        /// <summary>
        /// This destroys at once and only GameObjects. Unity defers destruction to the end of the
        /// frame and also removes a destroyed Component, which this stub ignores.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.DestroyTree();
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)CloneObject(original);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = (T)CloneObject(original);
            if (clone is GameObject go)
            {
                go.transform.position = position;
                go.transform.rotation = rotation;
            }
            return clone;
        }

        static Object CloneObject(Object original)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            if (original is GameObject go)
            {
                return go.Clone(null);
            }
            // For a Component, Unity clones its whole GameObject and returns the copy's component;
            // here only the object is shallow-copied, keeping the same gameObject.
            Object o = (Object)original.MemberwiseClone();
            o.name = original.name + "(Clone)";
            return o;
        }

        /// <summary>
        /// With no == overload, a destroyed object compares unequal to null here, while Unity's ==
        /// reports it as null; only this bool conversion sees destruction.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return o is not null && !o.destroyed;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool activeSelfValue = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.AttachTo(this);
            components.Add(transform);
            lock (all)
            {
                all.Add(this);
            }
        }

        public Transform transform { get; }

        public string tag { get; set; } = "Untagged";

        public int layer { get; set; }

        public bool activeSelf => activeSelfValue;

        public bool activeInHierarchy => activeSelfValue && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelfValue == value)
            {
                return;
            }
            activeSelfValue = value;
            if (value && activeInHierarchy)
            {
                foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
                {
                    mb.WakeUp();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            T c = Activator.CreateInstance<T>();
            c.AttachTo(this);
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                Engine.Register(mb);
                if (activeInHierarchy)
                {
                    mb.WakeUp();
                }
            }
            return c;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>The components of type T on this object and its active children.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> result = new List<T>();
            CollectComponents(result);
            return result.ToArray();
        }

        void CollectComponents<T>(List<T> result)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            result.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.CollectComponents(result);
            }
        }

        /// <summary>
        /// This matches the exact name only; Unity's Find also accepts a path, such as a parent and
        /// child joined by a slash.
        /// </summary>
        public static GameObject Find(string name)
        {
            List<GameObject> snapshot;
            lock (all)
            {
                snapshot = all.ToList();
            }
            return snapshot.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            lock (all)
            {
                return all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
            }
        }

        internal void DestroyTree()
        {
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component c in components.ToList())
            {
                if (c is MonoBehaviour mb)
                {
                    Engine.Unregister(mb);
                    mb.CallMessage("OnDestroy");
                }
                c.destroyed = true;
            }
            transform.SetParent(null);
            destroyed = true;
            lock (all)
            {
                all.Remove(this);
            }
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject copy = new GameObject(name + "(Clone)");
            copy.tag = tag;
            copy.layer = layer;
            copy.activeSelfValue = activeSelfValue;
            copy.transform.CopyValuesFrom(transform);
            copy.transform.SetParent(parent, false);
            foreach (Component c in components.Where(c => !(c is Transform)))
            {
                Component cc = c.CloneFor(copy);
                copy.components.Add(cc);
                if (cc is MonoBehaviour mb)
                {
                    Engine.Register(mb);
                }
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Clone(copy.transform).name = child.gameObject.name;
            }
            if (copy.activeInHierarchy)
            {
                foreach (MonoBehaviour mb in copy.GetComponentsInChildren<MonoBehaviour>())
                {
                    mb.WakeUp();
                }
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform => gameObject?.transform;

        public override string name
        {
            get => gameObject?.name;
            set
            {
                if (gameObject != null)
                {
                    gameObject.name = value;
                }
            }
        }

        internal virtual void AttachTo(GameObject owner)
        {
            gameObject = owner;
        }

        internal virtual Component CloneFor(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.AttachTo(owner);
            return c;
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain flag here; Unity calls OnEnable or OnDisable when it changes.
        /// </summary>
        public bool enabled { get; set; } = true;

        public bool isActiveAndEnabled => enabled && gameObject != null && gameObject.activeInHierarchy;
    }
}
