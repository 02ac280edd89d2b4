// A stand-in for the Unity engine: physics bodies without a simulation, animator parameters, sound,
// cameras and canvases as plain components.
using System.Collections.Generic;

namespace UnityEngine
{
    // No collision detection and no position integration: contacts come from the host.
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public bool detectCollisions { get; set; } = true;

        // A force over one fixed step on a body of mass 1.
        public void AddForce(Vector3 force)
        {
            velocity += force * Engine.Step;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public Collision(Collider collider)
        {
            this.collider = collider;
        }

        public Collider collider { get; }
        public Transform transform { get { return collider.transform; } }
    }

    // Keeps its parameters for the host to read.
    public class Animator : Component
    {
        public readonly SortedDictionary<string, object> parameters = new SortedDictionary<string, object>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object value) && (bool)value; }
        public float GetFloat(string name) { return parameters.TryGetValue(name, out object value) ? (float)value : 0; }
    }

    public class AudioSource : Component
    {
        public int plays { get; private set; }

        public void Play()
        {
            plays++;
            Engine.Report("sound " + name);
        }
    }

    public class Camera : Component
    {
    }

    public class Canvas : Component
    {
    }
}
