// Stand-in for the Unity engine: objects, components and transforms, written from what the game's
// scripts call. It is not the engine; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int _NextId;
        internal readonly int _Id = ++_NextId;
        internal bool _Destroyed;

        public virtual string name { get; set; }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a._Destroyed;
            bool bNull = b is null || b._Destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return _Id;
        }

        /// <summary>
        /// Clones a GameObject with its children and components, names it "(Clone)" and runs the
        /// clones' Awake before it returns. The rotation is not used.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone((GameObject)original, position);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            Engine.Destroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            go._KeepOnLoad = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Engine._Live)
            {
                foreach (Component c in go._Components)
                {
                    if (c is T t)
                    {
                        found.Add(t);
                    }
                }
            }
            return found.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Component
        {
            T[] found = FindObjectsOfType<T>();
            return found.Length > 0 ? found[0] : null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal bool _KeepOnLoad;
        internal bool _Awoken;
        public string tag = "Untagged";
        public int layer;
        public readonly Transform transform;

        /// <summary>
        /// A new object is part of the live scene until Engine.AddResource makes it a template.
        /// </summary>
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            Engine._Live.Add(this);
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            _Components.Add(c);
        }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in _Components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return null;
        }

        public static GameObject Find(string name)
        {
            return Engine._Live.Find(go => go.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine._Live.Find(go => go.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public string tag
        {
            get { return gameObject.tag; }
            set { gameObject.tag = value; }
        }

        public override string name
        {
            get { return gameObject.name; }
            set { gameObject.name = value; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>
        /// Looks at this object first, then its children depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : Component
        {
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform)
            {
                T found = child.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _Started;

        /// <summary>
        /// Runs the routine at once up to its first yield; Engine resumes it in later frames.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.StartRoutine(this, routine);
        }

        /// <summary>
        /// Calls the named method, private too, after the delay in scaled time; 0 means the next frame.
        /// </summary>
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            if (!Engine.Send(this, methodName))
            {
                Console.Error.WriteLine("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
            }
        }

        public static void print(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Positions are kept relative to the parent's position, so children move with it; the
    /// parent's rotation is left out. Each transform holds its own axes.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        Vector3 _Local;
        Transform _Parent;
        internal readonly List<Transform> _Children = new List<Transform>();
        internal Vector3 _Right = Vector3.right;
        internal Vector3 _Up = Vector3.up;
        internal Vector3 _Forward = Vector3.forward;

        public Vector3 position
        {
            get { return _Parent == null ? _Local : _Parent.position + _Local; }
            set { _Local = _Parent == null ? value : value - _Parent.position; }
        }

        public Transform parent
        {
            get { return _Parent; }
        }

        public Vector3 right
        {
            get { return _Right; }
        }

        public int childCount
        {
            get { return _Children.Count; }
        }

        /// <summary>
        /// Keeps the world position; null makes this a root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            _Parent?._Children.Remove(this);
            _Parent = newParent;
            _Parent?._Children.Add(this);
            position = world;
        }

        public Transform GetChild(int index)
        {
            return _Children[index];
        }

        /// <summary>
        /// Finds a child by name, or a descendant by a path such as "Row/Slot".
        /// </summary>
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current._Children.Find(t => t.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(_Children).GetEnumerator();
        }

        public void LookAt(Vector3 worldPosition)
        {
            _Forward = (worldPosition - position).normalized;
            _Right = Vector3.Cross(Vector3.up, _Forward).normalized;
            _Up = Vector3.Cross(_Forward, _Right);
        }

        /// <summary>
        /// Turns about the object's own axes, in degrees: y, then x, then z.
        /// </summary>
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            Turn(_Up, yAngle);
            Turn(_Right, xAngle);
            Turn(_Forward, zAngle);
        }

        void Turn(Vector3 axis, float degrees)
        {
            _Right = Turned(_Right, axis, degrees);
            _Up = Turned(_Up, axis, degrees);
            _Forward = Turned(_Forward, axis, degrees);
        }

        static Vector3 Turned(Vector3 v, Vector3 axis, float degrees)
        {
            double a = degrees * Math.PI / 180;
            float cos = (float)Math.Cos(a);
            float sin = (float)Math.Sin(a);
            float dot = axis.x * v.x + axis.y * v.y + axis.z * v.z;
            return v * cos + Vector3.Cross(axis, v) * sin + axis * (dot * (1 - cos));
        }

        internal void CopyPose(Transform from)
        {
            _Local = from._Local;
            _Right = from._Right;
            _Up = from._Up;
            _Forward = from._Forward;
        }
    }
}
