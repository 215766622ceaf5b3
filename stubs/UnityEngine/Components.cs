// Stand-in for the Unity engine: the built-in components that the game's scripts use, holding the
// state that the host shows, and Resources and scene loading. It is not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration
    }

    /// <summary>
    /// Moves its object by its velocity each physics step; drag slows it after the move.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float drag;
        internal Vector3 _Force;

        /// <summary>
        /// The force times the step is added to the velocity on the next physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode)
        {
            _Force = _Force + force;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public readonly Transform transform;

        public Collision(Transform other)
        {
            transform = other;
        }
    }

    public static class Physics
    {
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            Engine._IgnoredLayers.Add((Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera on the object tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> _Bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _Bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _Bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// The names of the sources played, in order, until the host clears it.
        /// </summary>
        public static readonly List<string> played = new List<string>();

        public float volume = 1f;

        public void Play()
        {
            played.Add(name);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public static class Resources
    {
        /// <summary>
        /// The template that the host registered under the path, or null.
        /// </summary>
        public static Object Load(string path)
        {
            return Engine._Resources.TryGetValue(path, out Object template) ? template : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine._PendingScene = sceneBuildIndex;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    /// <summary>
    /// The host calls onClick when the button is clicked while interactable.
    /// </summary>
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Action onClick;
    }
}
