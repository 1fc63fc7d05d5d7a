// Stand-in for the Unity engine: objects, game objects and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name;

        // As in the engine, a destroyed object compares equal to null and converts to false.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = !a, bn = !b; return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => Instantiate(original, null);

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = Copy(original, parent);
            copy.name = original.name + "(Clone)";
            if (!Engine.building && copy.activeInHierarchy) Engine.Awaken(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.activeSelf = original.activeSelf;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            foreach (Component c in original.components)
            {
                if (c == original.transform) continue;
                // Fields are copied shallowly: one that points at the original or its children
                // still points there, where Unity remaps such references to the copies.
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.awoken = k.started = false;
                copy.components.Add(k);
            }
            foreach (Transform child in original.transform.children.ToArray()) Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>
        /// Destruction happens at once here, OnDestroy included, where Unity waits until the end of
        /// the frame; an Object that is neither GameObject nor Component stays as it is.
        /// </summary>
        public static void Destroy(Object o)
        {
            if (!o) return;
            if (o is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                DestroyTree(go);
            }
            else if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                DestroyComponent(c);
            }
        }

        static void DestroyTree(GameObject go)
        {
            go.destroyed = true;
            Engine.objects.Remove(go);
            foreach (Component c in go.components.ToArray()) DestroyComponent(c);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        static void DestroyComponent(Component c)
        {
            c.destroyed = true;
            if (c.awoken) Engine.Send(c, "OnDestroy");
        }

        public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? (GameObject)o).keep = true;

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is T t && !c.destroyed) return t;
            return null;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep, asset;
        public bool activeSelf { get; internal set; } = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && !asset && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>For the host: takes this object out of the scene, as an asset that Instantiate copies.</summary>
        public GameObject AsPrefab()
        {
            asset = true;
            Engine.objects.Remove(this);
            foreach (Transform child in transform.children) child.gameObject.AsPrefab();
            return this;
        }

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            // Turning an object off sends no message here, where Unity sends OnDisable to its
            // enabled behaviours.
            activeSelf = value;
            if (value && !Engine.building && activeInHierarchy) Engine.Awaken(this, true);
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return null;
        }

        public T GetComponentInChildren<T>() where T : class
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : class
        {
            List<T> found = new List<T>();
            Collect(this, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found) where T : class
        {
            foreach (Component c in go.components)
                if (c is T t && !c.destroyed) found.Add(t);
            foreach (Transform child in go.transform.children)
                if (child.gameObject.activeSelf) Collect(child.gameObject, found);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            if (!Engine.building && activeInHierarchy) Engine.Awaken(this, false);
            return c;
        }

        /// <summary>
        /// The whole name must match; Unity also treats a name with slashes as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.Find(go => go.name == name && go.activeInHierarchy);

        /// <summary>
        /// Any tag is accepted: one that is not defined just finds nothing here, unlike Unity,
        /// which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(go => go.tag == tag && go.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        internal bool awoken, started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => gameObject.GetComponentsInChildren<T>();
    }

    public class MonoBehaviour : Component
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }
}
