// Stand-in for the Unity engine: values, time, input and randomness, written from what the game's
// scripts call. It is not the engine.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    /// <summary>
    /// Value types, curves, time, randomness and key input that the scripts and tests read; frame
    /// time is a fixed step, and the key sets are filled by the host rather than read from a
    /// device.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 forward { get { return new Vector3(0, 0, 1); } }

        public float magnitude
        {
            get { return (float)Math.Sqrt(x * x + y * y + z * z); }
        }

        /// <summary>
        /// The zero vector stays zero.
        /// </summary>
        public Vector3 normalized
        {
            get
            {
                float m = magnitude;
                return m > 1e-5f ? this * (1f / m) : zero;
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            return (a - b).magnitude;
        }

        public static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }
        public static Color red { get { return new Color(1, 0, 0); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
    }

    public struct LayerMask
    {
    }

    public struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value)
        {
            this.time = time;
            this.value = value;
        }
    }

    /// <summary>
    /// Linear between its keys and flat outside them; an empty curve gives 0.
    /// </summary>
    public class AnimationCurve
    {
        readonly Keyframe[] _Keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            _Keys = keys;
            // Unlike Unity, which blends keys through their tangents, this curve is linear between
            // keys; the sort also reorders the caller's array.
            Array.Sort(_Keys, (a, b) => a.time.CompareTo(b.time));
        }

        public float Evaluate(float time)
        {
            if (_Keys.Length == 0)
            {
                return 0f;
            }
            if (time <= _Keys[0].time)
            {
                return _Keys[0].value;
            }
            for (int i = 1; i < _Keys.Length; i++)
            {
                if (time <= _Keys[i].time)
                {
                    Keyframe a = _Keys[i - 1];
                    Keyframe b = _Keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return _Keys[_Keys.Length - 1].value;
        }
    }

    public static class Mathf
    {
        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        static readonly System.Random _Source = new System.Random();

        /// <summary>
        /// The upper bound is excluded.
        /// </summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : _Source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            // NextDouble never reaches 1, so max itself is never returned, unlike Unity's float
            // Range, which includes max.
            return min + (float)_Source.NextDouble() * (max - min);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float _Seconds;

        public WaitForSeconds(float seconds)
        {
            _Seconds = seconds;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;

        /// <summary>
        /// Every frame lasts 0.02 s of real time.
        /// </summary>
        public static float deltaTime
        {
            // This is a fixed step, unlike Unity, where deltaTime is the measured length of the
            // last frame.
            get { return 0.02f * timeScale; }
        }
    }

    public enum KeyCode
    {
        UpArrow,
        DownArrow,
        LeftArrow,
        RightArrow,
        W,
        A,
        S,
        D,
        I
    }

    /// <summary>
    /// Reads the keys that the host holds through Engine.Hold and Engine.Release.
    /// </summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> _Held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> _Down = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> _Fresh = new HashSet<KeyCode>();

        public static bool GetKey(KeyCode key)
        {
            return _Held.Contains(key);
        }

        /// <summary>
        /// True in the first frame that the key is held.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return _Down.Contains(key);
        }

        /// <summary>
        /// "Horizontal" comes from A and D, "Vertical" from S and W.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            KeyCode minus = axisName == "Horizontal" ? KeyCode.A : KeyCode.S;
            KeyCode plus = axisName == "Horizontal" ? KeyCode.D : KeyCode.W;
            // Any name other than "Horizontal" reads S and W, and arrow keys never count, unlike
            // Unity, which throws for an axis that is not set up.
            return (GetKey(plus) ? 1f : 0f) - (GetKey(minus) ? 1f : 0f);
        }
    }
}
