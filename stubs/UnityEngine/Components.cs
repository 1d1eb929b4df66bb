// Stand-in for the Unity engine: the built-in components that the scripts use. There is no physics step:
// a Rigidbody only keeps the velocity that its impulses give it.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // The mode is ignored: every push acts as an impulse.
            velocity += force / mass;
        }
    }

    public class Collider : Component
    {
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value)
        {
            _bools[name] = value;
        }

        public bool GetBool(string name)
        {
            return _bools.TryGetValue(name, out bool value) && value;
        }
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
    }
}
