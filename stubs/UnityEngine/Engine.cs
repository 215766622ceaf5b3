// Stand-in for the Unity engine: the host's side. It holds the live scene, the templates that
// Resources serves and the scene builders, and runs one frame at a time. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int Frame;
            public double Due;
        }

        internal static readonly List<GameObject> _Live = new List<GameObject>();
        internal static readonly Dictionary<string, Object> _Resources = new Dictionary<string, Object>();
        static readonly Dictionary<int, Action> _Scenes = new Dictionary<int, Action>();
        static readonly List<Routine> _Routines = new List<Routine>();
        static readonly List<KeyValuePair<Object, double>> _Destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<string, MethodInfo> _Methods = new Dictionary<string, MethodInfo>();
        static HashSet<(int, int)> _Touching = new HashSet<(int, int)>();
        internal static readonly HashSet<(int, int)> _IgnoredLayers = new HashSet<(int, int)>();
        internal static int? _PendingScene;
        internal static double _Time;
        static int _Frame;

        /// <summary>
        /// Forgets every object, template, scene, timer and held key, as a fresh start of the program.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in _Live.ToArray())
            {
                Kill(go);
            }
            _Resources.Clear();
            _Scenes.Clear();
            _Routines.Clear();
            _Destroys.Clear();
            _Touching.Clear();
            _IgnoredLayers.Clear();
            _PendingScene = null;
            _Time = 0;
            _Frame = 0;
            Time.timeScale = 1f;
            Input._Held.Clear();
            Input._Down.Clear();
            Input._Fresh.Clear();
        }

        /// <summary>
        /// Registers a template for Resources.Load; a GameObject leaves the live scene with its children.
        /// </summary>
        public static void AddResource(string path, Object template)
        {
            _Resources[path] = template;
            if (template is GameObject go)
            {
                foreach (GameObject part in Tree(go))
                {
                    _Live.Remove(part);
                }
            }
        }

        public static void AddScene(int index, Action build)
        {
            _Scenes[index] = build;
        }

        /// <summary>
        /// The host's first load: builds the scene and wakes it, without OnLevelWasLoaded.
        /// </summary>
        public static void Load(int index)
        {
            LoadScene(index, false);
        }

        public static void Hold(KeyCode key)
        {
            if (Input._Held.Add(key))
            {
                Input._Fresh.Add(key);
            }
        }

        public static void Release(KeyCode key)
        {
            Input._Held.Remove(key);
            Input._Fresh.Remove(key);
        }

        /// <summary>
        /// One frame of 0.02 s times Time.timeScale.
        /// </summary>
        public static void Frame()
        {
            _Frame++;
            // Every frame adds a fixed deltaTime and runs FixedUpdate and one physics step exactly
            // once. Unity's frame length varies, and it may run zero or several fixed steps per
            // frame.
            _Time += Time.deltaTime;
            Input._Down = Input._Fresh;
            Input._Fresh = new HashSet<KeyCode>();
            if (Time.timeScale > 0f)
            {
                SendAll("FixedUpdate");
                PhysicsStep(Time.deltaTime);
            }
            foreach (MonoBehaviour b in Behaviours().Where(b => !b._Started))
            {
                b._Started = true;
                Send(b, "Start");
            }
            SendAll("Update");
            foreach (Routine r in _Routines.ToArray())
            {
                if (r.Frame < _Frame && _Time + 1e-5 >= r.Due)
                {
                    _Routines.Remove(r);
                    Step(r);
                }
            }
            SendAll("LateUpdate");
            foreach (KeyValuePair<Object, double> d in _Destroys.ToArray())
            {
                if (_Time + 1e-5 >= d.Value)
                {
                    _Destroys.Remove(d);
                    Kill(d.Key);
                }
            }
            if (_PendingScene.HasValue)
            {
                LoadScene(_PendingScene.Value, true);
            }
        }

        static void LoadScene(int index, bool message)
        {
            _PendingScene = null;
            foreach (GameObject go in _Live.ToArray())
            {
                if (go.transform.parent == null && !go._KeepOnLoad)
                {
                    Kill(go);
                }
            }
            _Scenes[index]();
            Awake(_Live.ToArray());
            if (message)
            {
                foreach (MonoBehaviour b in Behaviours())
                {
                    Send(b, "OnLevelWasLoaded", index);
                }
            }
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform)
            {
                foreach (GameObject go in Tree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        static List<MonoBehaviour> Behaviours()
        {
            return _Live.SelectMany(go => go._Components.OfType<MonoBehaviour>()).ToList();
        }

        static void SendAll(string message)
        {
            // These messages go to every started behaviour whatever its enabled flag. Unity skips
            // Update, FixedUpdate and LateUpdate on disabled behaviours.
            foreach (MonoBehaviour b in Behaviours().Where(b => b._Started))
            {
                Send(b, message);
            }
        }

        static void Awake(IEnumerable<GameObject> objects)
        {
            foreach (GameObject go in objects.Where(go => !go._Awoken).ToList())
            {
                go._Awoken = true;
                SendToObject(go, "Awake", null);
            }
        }

        /// <summary>
        /// Calls a method by name, private ones included, with the argument when it takes one.
        /// Returns false where there is no such method. An exception is logged and play goes on.
        /// </summary>
        internal static bool Send(MonoBehaviour target, string message, object argument = null)
        {
            if (target._Destroyed)
            {
                return true;
            }
            Type type = target.GetType();
            string key = type.FullName + "." + message;
            if (!_Methods.TryGetValue(key, out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message);
                }
                _Methods[key] = method;
            }
            if (method == null)
            {
                return false;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
            return true;
        }

        static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go._Components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, argument);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { Owner = owner, Body = body });
        }

        static void Step(Routine r)
        {
            if (r.Owner._Destroyed)
            {
                return;
            }
            try
            {
                if (!r.Body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return;
            }
            r.Frame = _Frame;
            r.Due = _Time + (r.Body.Current is WaitForSeconds wait ? wait._Seconds : 0);
            _Routines.Add(r);
        }

        internal static void Destroy(Object obj, float delay)
        {
            _Destroys.Add(new KeyValuePair<Object, double>(obj, _Time + delay));
        }

        static void Kill(Object obj)
        {
            if (obj._Destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.transform.SetParent(null);
                foreach (GameObject part in Tree(go).ToList())
                {
                    part._Destroyed = true;
                    part.transform._Destroyed = true;
                    part._Components.ForEach(c => c._Destroyed = true);
                    _Live.Remove(part);
                }
            }
            else if (obj is Component c)
            {
                c._Destroyed = true;
                c.gameObject._Components.Remove(c);
            }
            _Routines.RemoveAll(r => r.Owner._Destroyed);
        }

        /// <summary>
        /// Copies the tree and the public fields of every component, as the engine copies serialized
        /// fields; references inside the copied tree point at the copies. Then wakes the copies where
        /// they stand.
        /// </summary>
        internal static GameObject Clone(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(original, null, copies);
            clone.name = original.name + "(Clone)";
            clone.transform.position = position;
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    // Only public fields are copied, and any list, array or other reference
                    // outside the copied tree stays shared with the template. Unity's Instantiate
                    // also copies private SerializeField fields and gives each copy its own
                    // serialized arrays and lists.
                    foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        object value = field.GetValue(from);
                        if (value is Object o && copies.TryGetValue(o, out Object copy))
                        {
                            value = copy;
                        }
                        field.SetValue(pair.Value, value);
                    }
                }
            }
            Awake(Tree(clone));
            return clone;
        }

        static GameObject CloneTree(GameObject from, Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject go = new GameObject(from.name);
            go.tag = from.tag;
            go.layer = from.layer;
            go.transform.SetParent(parent);
            go.transform.CopyPose(from.transform);
            copies[from] = go;
            foreach (Component c in from._Components)
            {
                Component copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                copies[c] = copy;
            }
            foreach (Transform child in from.transform)
            {
                CloneTree(child.gameObject, go.transform, copies);
            }
            return go;
        }

        /// <summary>
        /// Moves bodies by their velocity, then finds touching colliders: triggers get OnTriggerEnter
        /// on the first step of a touch and OnTriggerStay on each, others OnCollisionStay. As in the
        /// engine, one of the two needs a Rigidbody.
        /// </summary>
        static void PhysicsStep(float step)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.velocity = body.velocity + body._Force * step;
                body._Force = Vector3.zero;
                body.transform.position += body.velocity * step;
                body.velocity = body.velocity * Math.Max(0f, 1f - body.drag * step);
            }
            // Only SphereColliders take part, and the contact test uses the bare radius. Unity
            // also handles other collider shapes and scales a sphere's radius by its object's
            // scale.
            SphereCollider[] colliders = Object.FindObjectsOfType<SphereCollider>().Where(c => c.enabled).ToArray();
            bool[] bodies = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
            HashSet<(int, int)> touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    SphereCollider a = colliders[i];
                    SphereCollider b = colliders[j];
                    int low = Math.Min(a.gameObject.layer, b.gameObject.layer);
                    int high = Math.Max(a.gameObject.layer, b.gameObject.layer);
                    if (_IgnoredLayers.Contains((low, high))
                        || !(bodies[i] || bodies[j])
                        || Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius)
                    {
                        continue;
                    }
                    (int, int) pair = (Math.Min(a._Id, b._Id), Math.Max(a._Id, b._Id));
                    touching.Add(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        // A pair that stops touching gets no OnTriggerExit here, which Unity would
                        // send.
                        if (!_Touching.Contains(pair))
                        {
                            SendToObject(a.gameObject, "OnTriggerEnter", b);
                            SendToObject(b.gameObject, "OnTriggerEnter", a);
                        }
                        SendToObject(a.gameObject, "OnTriggerStay", b);
                        SendToObject(b.gameObject, "OnTriggerStay", a);
                    }
                    else
                    {
                        // Solid pairs only get OnCollisionStay, with no OnCollisionEnter or
                        // OnCollisionExit and no push apart. Unity sends all three and keeps the
                        // bodies from overlapping.
                        SendToObject(a.gameObject, "OnCollisionStay", new Collision(b.transform));
                        SendToObject(b.gameObject, "OnCollisionStay", new Collision(a.transform));
                    }
                }
            }
            _Touching = touching;
        }
    }
}
