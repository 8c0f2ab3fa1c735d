// Stand-in for the Unity engine's 2D physics components: Rigidbody2D, the colliders, Collision2D,
// SurfaceEffector2D and DistanceJoint2D.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic;

        // A force acts over one fixed step of 0.02 s.
        public void AddForce(Vector2 force) { velocity += force / mass * 0.02f; }
        public void AddTorque(float torque) { angularVelocity += torque / mass * 0.02f; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        // The nearest Rigidbody2D on this object or above it.
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        // A box from the transform, an offset and a size, scaled with the transform; rotation is ignored.
        internal Bounds Box(Vector2 offset, Vector2 size)
        {
            Vector3 s = transform.lossyScale;
            Vector3 center = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
            return new Bounds(center, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0) / 2);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds { get { return Box(offset, size); } }
    }

    public class EdgeCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, 0), new Vector2(0.5f, 0) };

        public override Bounds bounds
        {
            get
            {
                float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
                foreach (Vector2 p in points)
                {
                    minX = Math.Min(minX, p.x); maxX = Math.Max(maxX, p.x);
                    minY = Math.Min(minY, p.y); maxY = Math.Max(maxY, p.y);
                }
                return Box(new Vector2((minX + maxX) / 2, (minY + maxY) / 2), new Vector2(maxX - minX, maxY - minY));
            }
        }
    }

    public struct ContactPoint2D
    {
        public Collider2D otherCollider;
    }

    public class Collision2D
    {
        public Vector2 relativeVelocity;
        public ContactPoint2D[] contacts;
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
        public Collider2D collider;
        public Transform transform;
    }

    public class SurfaceEffector2D : Behaviour
    {
        public float speed;
    }

    public class DistanceJoint2D : Behaviour
    {
        public Vector2 anchor, connectedAnchor;
        public Rigidbody2D connectedBody;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);

        internal static void Reset() { gravity = new Vector2(0, -9.81f); }

        internal static void Step() { }
    }
}
