// Stands in for GameObject, Component, Behaviour and MonoBehaviour: the component lists,
// activation (Awake/OnEnable/OnDisable), lookups by type and name, SendMessage,
// coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool asset, kept;
        bool activeFlag = true;

        public string tag = "Untagged";
        public int layer;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Runtime.objects.Add(this);
            Transform t = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            t.go = this;
            components.Add(t);
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => activeFlag;

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.parentT;
                return activeFlag && !destroyed && (p == null ? !asset : p.gameObject.activeInHierarchy);
            }
        }

        [Obsolete("Use activeSelf and SetActive")]
        public bool active
        {
            get { return activeSelf; }
            set { SetActive(value); }
        }

        // Active along the parent chain, whether or not the root is a prefab.
        internal bool ActiveChain => activeFlag && (transform.parentT == null || transform.parentT.gameObject.ActiveChain);

        public void SetActive(bool value)
        {
            if (activeFlag == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeFlag = value;
            if (activeInHierarchy != was)
            {
                if (value)
                {
                    Activate(this);
                }
                else
                {
                    Deactivate(this);
                }
            }
        }

        // Awake (once) and OnEnable down a hierarchy that has just become active.
        internal static void Activate(GameObject go)
        {
            if (Runtime.loading)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && go.activeInHierarchy)
                {
                    Wake(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Activate(child.gameObject);
                }
            }
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Runtime.Send(b, "Awake");
            }
            if (b.enabled && b.gameObject.activeInHierarchy)
            {
                Runtime.Send(b, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && b.awoken)
                {
                    Runtime.StopCoroutines(b);
                    if (b.enabled)
                    {
                        Runtime.Send(b, "OnDisable");
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal override void DestroyNow()
        {
            if (destroyed)
            {
                return;
            }
            if (activeInHierarchy)
            {
                Deactivate(this);
            }
            transform.parentT?.children.Remove(transform);
            DestroyTree(this);
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    if (b.awoken)
                    {
                        Runtime.Send(b, "OnDestroy");
                    }
                    Runtime.StopCoroutines(b);
                    Runtime.invokes.RemoveAll(i => i.owner == b);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            Runtime.objects.Remove(go);
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.awoken && b.enabled && activeInHierarchy)
                {
                    Runtime.Send(b, "OnDisable");
                }
                if (b.awoken)
                {
                    Runtime.Send(b, "OnDestroy");
                }
                Runtime.StopCoroutines(b);
                Runtime.invokes.RemoveAll(i => i.owner == b);
            }
            components.Remove(c);
            c.destroyed = true;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || (typeof(EventSystems.UIBehaviour).IsAssignableFrom(type) && !(transform is RectTransform)))
            {
                transform.BecomeRect();
                if (type == typeof(RectTransform))
                {
                    return transform;
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy && !Runtime.loading)
            {
                Wake(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    list.Add(t);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(list, includeInactive);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list, includeInactive);
            }
        }

        /// <summary>
        /// This stub checks the object and each parent whether or not it is active. Unity's
        /// GetComponentInParent without includeInactive returns components only from active
        /// objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            if (activeInHierarchy)
            {
                foreach (Component c in components.ToArray())
                {
                    if (c is MonoBehaviour b)
                    {
                        received |= Runtime.Send(b, methodName, value);
                    }
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);

        /// <summary>
        /// A leading slash is trimmed away here, so "/A/B" also matches a B whose parent A is not a
        /// root object. In Unity, a path that starts with a slash must begin at a root object.
        /// </summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Runtime.objects)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1])
                {
                    continue;
                }
                Transform t = go.transform.parentT;
                int i = parts.Length - 2;
                while (i >= 0 && t != null && t.name == parts[i])
                {
                    t = t.parentT;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        internal override Object CloneRaw()
        {
            Component c = (Component)base.CloneRaw();
            c.awoken = c.started = false;
            return c;
        }

        internal override void DestroyNow()
        {
            if (!destroyed && !(this is Transform))
            {
                go.RemoveComponent(this);
            }
        }

        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value)
                {
                    return;
                }
                isEnabled = value;
                if (this is MonoBehaviour b && awoken && go.activeInHierarchy)
                {
                    Runtime.Send(b, value ? "OnEnable" : "OnDisable");
                }
            }
        }

        public bool isActiveAndEnabled => isEnabled && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);

        // As in Unity, this stops only coroutines started by name, and none is started so here.
        public void StopCoroutine(string methodName)
        {
        }

        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, due = Time.timeD + time, repeat = repeatRate });
    }
}
