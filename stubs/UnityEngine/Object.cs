// A plain stand-in for the Unity engine, not the engine itself: objects, components, the
// hierarchy, fake null, Destroy, Instantiate and Unity's messages found by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        static readonly List<Object> doomed = new List<Object>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            if (a is null)
                return b is null || b.destroyed;
            if (b is null)
                return a.destroyed;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        // The object is gone at the end of the frame.
        public static void Destroy(Object obj) => doomed.Add(obj);

        internal static void Flush()
        {
            Object[] list = doomed.ToArray();
            doomed.Clear();
            foreach (Object o in list)
            {
                if (o is GameObject g)
                    g.Remove();
                else if (o is Component c)
                    c.gameObject.components.Remove(c);
                o.destroyed = true;
            }
        }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, original.transform.position, original.transform.rotation);
        }

        // Copies the object with its children and components; fields that point inside the copied
        // hierarchy point at the copies, and Awake runs at once on the copy.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = Copy(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in map.Values.OfType<Component>().Where(c => !(c is Transform)).ToList())
                Fix(c, map);
            foreach (MonoBehaviour b in map.Values.OfType<MonoBehaviour>().ToList())
                b.Call("Awake", new object[0]);
            return copy;
        }

        static GameObject Copy(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            var n = new GameObject(g.name) { tag = g.tag, active = g.active };
            map[g] = n;
            map[g.transform] = n.transform;
            n.transform.position = g.transform.position;
            n.transform.rotation = g.transform.rotation;
            n.transform.parent = parent;
            foreach (Component c in g.components.Where(c => !(c is Transform)))
            {
                // The shallow clone carries over every field, private and non-serialized ones
                // included, while Unity's Instantiate copies only serialized fields.
                var k = (Component)memberwiseClone.Invoke(c, null);
                k.gameObject = n;
                n.components.Add(k);
                map[c] = k;
            }
            foreach (Transform child in g.transform.children)
                Copy(child.gameObject, n.transform, map);
            return n;
        }

        // Rewrites the fields that the engine's Object and Component do not declare.
        static void Fix(object o, Dictionary<object, object> map)
        {
            for (System.Type t = o.GetType(); t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    f.SetValue(o, Deep(f.GetValue(o), map));
        }

        // Objects of the copied hierarchy become their copies, state behaviours and plain
        // [Serializable] classes are copied by value, and assets outside it stay shared.
        static object Deep(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v.GetType().IsValueType)
                return v;
            if (map.TryGetValue(v, out object m))
                return m;
            if (v is Array a)
            {
                var n = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(Deep(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object x in l)
                    n.Add(Deep(x, map));
                return n;
            }
            if (v is StateMachineBehaviour || !(v is Object) && v.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object n = memberwiseClone.Invoke(v, null);
                Fix(n, map);
                return n;
            }
            return v;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            SceneManager.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here, and no OnEnable or OnDisable is called, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public void SendMessage(string methodName) => Send(methodName, new object[0]);
        public void SendMessage(string methodName, object value) => Send(methodName, new[] { value });

        void Send(string methodName, object[] args)
        {
            bool received = false;
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
                received |= b.Call(methodName, args);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        // Only active objects of the loaded scene, never prefabs.
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that no object uses gives an empty array here, while Unity throws for a tag
            // that is not defined.
            return SceneManager.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
        }

        internal void Remove()
        {
            foreach (Transform child in transform.children.ToList())
                child.gameObject.Remove();
            foreach (Component c in components)
                c.destroyed = true;
            destroyed = true;
            SceneManager.objects.Remove(this);
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 m_position;
        Transform m_parent;
        internal List<Transform> children = new List<Transform>();
        /// <summary>
        /// A plain world-space field: setting it neither turns nor moves the children, unlike
        /// Unity, where a parent's rotation carries its children along.
        /// </summary>
        public Quaternion rotation = Quaternion.identity;

        // Moving a parent moves its children along.
        public Vector3 position
        {
            get => m_position;
            set
            {
                Vector3 delta = value - m_position;
                m_position = value;
                foreach (Transform child in children)
                    child.position += delta;
            }
        }

        public Transform parent
        {
            get => m_parent;
            set
            {
                m_parent?.children.Remove(this);
                m_parent = value;
                value?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.magnitude == 0)
                return;
            float rad = 180 / MathF.PI;
            rotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * rad, MathF.Atan2(d.x, d.z) * rad, 0);
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        // Runs the named IEnumerator method as a coroutine, at once up to its first yield.
        public void StartCoroutine(string methodName)
        {
            var routine = new Engine.Routine { owner = this, body = (IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null) };
            Engine.routines.Add(routine);
            Engine.Step(routine);
        }

        // Calls a message method, public or private, found by name; false when there is none.
        internal bool Call(string methodName, object[] args)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length)
                return false;
            m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            // An exception thrown by the message escapes unwrapped to the caller of Frame, while
            // Unity logs an exception thrown in a message and carries on.
            return true;
        }
    }
}
