// Stand-in for the Unity engine: objects, components and behaviours. Awake runs when a component is added
// to an active object, else when the object is activated;
// SendMessage is how the host delivers trigger messages and UI clicks.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class GameObject
    {
        private readonly List<Component> _components = new List<Component>();

        public string name;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        /// <summary>
        /// Only sets the flag and runs pending Awake calls; Unity also calls OnEnable and OnDisable
        /// here.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                AwakeComponents();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            _components.Add(component);
            if (activeSelf)
            {
                AwakeComponents();
            }
            return component;
        }

        private void AwakeComponents()
        {
            foreach (var component in _components.FindAll(c => !c.awake))
            {
                component.awake = true;
                Engine.Invoke(component, "Awake");
            }
        }

        public T GetComponent<T>()
        {
            foreach (var component in _components)
            {
                if (component is T found)
                {
                    return found;
                }
            }
            return default;
        }

        /// <summary>
        /// A method that no behaviour has is silently skipped here; Unity's SendMessage by default
        /// logs a no-receiver error.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (var behaviour in behaviours)
            {
                Engine.Invoke(behaviour, methodName, value);
            }
        }

        internal MonoBehaviour[] behaviours => _components.OfType<MonoBehaviour>().ToArray();
    }

    public class Component
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string name => gameObject.name;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public bool CompareTag(string tag)
        {
            return gameObject.tag == tag;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(routine);
            if (coroutine.MoveNext())
            {
                Engine.coroutines.Add(coroutine);
            }
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine.Stop();
            Engine.coroutines.Remove(routine);
        }
    }

    public sealed class Coroutine
    {
        private readonly Stack<IEnumerator> _routines = new Stack<IEnumerator>();

        internal Coroutine(IEnumerator routine)
        {
            _routines.Push(routine);
        }

        // Runs up to the next yield that waits a frame; false once the routine and its nested ones are done.
        internal bool MoveNext()
        {
            while (_routines.Count > 0)
            {
                var top = _routines.Peek();
                bool more = top.MoveNext();
                if (_routines.Count == 0)
                {
                    return false;
                }
                if (!more)
                {
                    _routines.Pop();
                }
                else if (top.Current is IEnumerator nested)
                {
                    _routines.Push(nested);
                }
                else
                {
                    // Any other yielded value waits one frame here; Unity makes some, such as
                    // WaitForSeconds, wait longer.
                    return true;
                }
            }
            return false;
        }

        internal void Stop()
        {
            _routines.Clear();
        }
    }
}
