// Stands in for UnityEngine.Object: names, instance ids, "destroyed is null" comparisons,
// Instantiate (deep copy of a hierarchy with its inner references re-pointed), Destroy at
// the end of the frame, DontDestroyOnLoad and FindObjectsOfType; plus the attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID() => id;

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        public static implicit operator bool(Object o) => !IsNull(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // A shallow copy with its own id; subclasses copy what must not be shared.
        internal virtual Object CloneRaw()
        {
            Object c = (Object)MemberwiseClone();
            c.id = ++nextId;
            c.destroyed = false;
            return c;
        }

        public static Object Instantiate(Object original) => Instantiate(original, null, false, null);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Instantiate(original, null, false, t =>
            {
                t.position = position;
                t.rotation = rotation;
            });

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Instantiate((Object)original, position, rotation);

        static Object Instantiate(Object original, Transform parent, bool stays, Action<Transform> place)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneRaw();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            CopyTree(source, map);
            foreach (Object c in new List<Object>(map.Values))
            {
                Repoint(c, map);
            }
            GameObject root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            root.asset = false;
            root.kept = false;
            root.transform.parentT = null;
            if (parent != null)
            {
                root.transform.SetParent(parent, stays);
            }
            place?.Invoke(root.transform);
            if (root.activeInHierarchy)
            {
                GameObject.Activate(root);
            }
            return map[original];
        }

        static void CopyTree(GameObject go, Dictionary<Object, Object> map)
        {
            GameObject copy = (GameObject)go.CloneRaw();
            map[go] = copy;
            Runtime.objects.Add(copy);
            foreach (Component c in go.components)
            {
                Component cc = (Component)c.CloneRaw();
                map[c] = cc;
            }
            foreach (Transform child in go.transform.children)
            {
                CopyTree(child.gameObject, map);
            }
        }

        // Points the copy's references into the original hierarchy at their copies; arrays and
        // lists get their own instances, UnityEvents start empty.
        static void Repoint(Object o, Dictionary<Object, Object> map)
        {
            for (Type t = o.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType || f.FieldType == typeof(string))
                    {
                        continue;
                    }
                    object v = f.GetValue(o);
                    if (v != null)
                    {
                        f.SetValue(o, Map(v, map));
                    }
                }
            }
        }

        static object Map(object v, Dictionary<Object, Object> map)
        {
            if (v is Object u)
            {
                return map.TryGetValue(u, out Object c) ? c : v;
            }
            if (v is Array a)
            {
                Array copy = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < copy.Length; i++)
                    {
                        if (copy.GetValue(i) is Object e)
                        {
                            copy.SetValue(Map(e, map), i);
                        }
                    }
                }
                return copy;
            }
            Type t = v.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t, v);
                for (int i = 0; i < copy.Count; i++)
                {
                    if (copy[i] is Object e)
                    {
                        copy[i] = Map(e, map);
                    }
                }
                return copy;
            }
            if (v is Events.UnityEventBase)
            {
                // Unity's Instantiate keeps the persistent listeners set up on an event, so only
                // listeners added at runtime would be missing in a Unity copy.
                return Activator.CreateInstance(t);
            }
            // Any other reference value, such as a Dictionary or a plain class instance, stays
            // shared between the original and the copy; Unity rebuilds serialized fields as
            // separate copies and leaves non-serialized fields at their initial values.
            return v;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        public static void Destroy(Object obj, float t)
        {
            if (!IsNull(obj))
            {
                Runtime.destroys.Add((obj, Time.timeD + t));
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!IsNull(obj))
            {
                obj.DestroyNow();
            }
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // Marks the root of any object passed, child or not; Unity applies
                // DontDestroyOnLoad only to root GameObjects and gives a warning for a child.
                go.transform.root.gameObject.kept = true;
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (GameObject go in Runtime.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (go is T g)
                {
                    found.Add(g);
                }
                foreach (Component c in go.components)
                {
                    if (c is T ct)
                    {
                        found.Add(ct);
                    }
                }
            }
            return found.ToArray();
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute
    {
    }
}
