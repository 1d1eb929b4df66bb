// Stand-in for the Unity engine: the host's part (the player loop, the input devices, the scene loader)
// and the static state that the scripts read through Time, Input and Cursor.
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        // One frame: the keys held in it, Start once and Update on each behaviour of each active object, then the coroutines.
        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Input.BeginFrame(keys);
            Time.deltaTime = deltaTime * Time.timeScale;
            foreach (var gameObject in objects.FindAll(o => o.activeSelf))
            {
                foreach (var behaviour in gameObject.behaviours)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        Invoke(behaviour, "Start");
                    }
                    Invoke(behaviour, "Update");
                }
            }
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        // The scene loader's part: sets a field of a script, private [SerializeField] ones too.
        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, Members).SetValue(target, value);
        }

        public static void Reset()
        {
            objects.Clear();
            coroutines.Clear();
            Input.BeginFrame();
            Input.BeginFrame();
            Time.deltaTime = 0f;
            Time.timeScale = 1f;
            Cursor.lockState = CursorLockMode.None;
            Application.Reset();
            SceneManagement.SceneManager.lastLoaded = -1;
        }

        internal static void Invoke(object target, string methodName, object value = null)
        {
            var method = target.GetType().GetMethod(methodName, Members);
            method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float timeScale = 1f;
    }

    /// <summary>
    /// Only these keys, numbered from 0, unlike Unity's KeyCode, whose values follow character
    /// codes (A is 97).
    /// </summary>
    public enum KeyCode
    {
        A,
        D,
        E,
        S,
        W,
        Space,
        Escape,
        LeftShift,
        LeftArrow,
        RightArrow,
        UpArrow,
        DownArrow
    }

    public static class Input
    {
        private static HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static HashSet<KeyCode> _heldBefore = new HashSet<KeyCode>();

        internal static void BeginFrame(params KeyCode[] keys)
        {
            _heldBefore = _held;
            _held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _held.Contains(key) && !_heldBefore.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal":
                    return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical":
                    return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                default:
                    throw new System.ArgumentException("Input Axis " + axisName + " is not setup");
            }
        }

        private static float Axis(KeyCode key, KeyCode arrow)
        {
            return GetKey(key) || GetKey(arrow) ? 1f : 0f;
        }
    }

    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        /// <summary>
        /// Only stored here; in Unity setting it also locks or frees the system cursor.
        /// </summary>
        public static CursorLockMode lockState;
    }
}
