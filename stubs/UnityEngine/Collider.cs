// A plain stand-in for the Unity engine: colliders (axis-aligned boxes; see Physics for the overlap tests).
namespace UnityEngine
{
    public class Collider : Component
    {
        bool enabledFlag = true;

        public bool enabled { get { return enabledFlag; } set { enabledFlag = value; } }
        public bool isTrigger { get; set; }
        internal override bool IsEnabledFlag { get { return enabledFlag; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Rigidbody2D rigidbody { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public Vector2 relativeVelocity { get; internal set; }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            // Changes velocity at once. Unity accumulates the force and applies it at the next
            // physics step, so velocity read right after AddForce is still unchanged there.
            velocity += mode == ForceMode.Force ? force * (Time.fixedDeltaTime / mass)
                : mode == ForceMode.Acceleration ? force * Time.fixedDeltaTime
                : mode == ForceMode.Impulse ? force / mass : force;
        }
        /// <summary>
        /// Divides by mass, where Unity divides by the body's inertia tensor.
        /// </summary>
        public void AddTorque(Vector3 torque) { angularVelocity += torque * (Time.fixedDeltaTime / mass); }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float mass { get; set; } = 1f;
        public bool isKinematic { get; set; }
        public bool fixedAngle { get; set; }
        public float angularVelocity { get; set; }
        public void AddForce(Vector2 force) { velocity += force * (Time.fixedDeltaTime / mass); }
    }
}
