// Stand-in for the Unity engine's 2D physics components: Rigidbody2D, the colliders, Collision2D,
// SurfaceEffector2D and DistanceJoint2D.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, mass = 1, drag, angularDrag = 0.05f;
        public bool isKinematic;

        // A force acts over one fixed step of 0.02 s.
        public void AddForce(Vector2 force) { velocity += force / mass * 0.02f; }
        /// <summary>
        /// Divides by mass, where Unity divides torque by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) { angularVelocity += torque / mass * 0.02f; }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;

        public abstract Bounds bounds { get; }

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
                // The edge counts as the filled box around its points, unlike Unity, which
                // collides only along the line segments between them.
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

    // The physics stand-in: one fixed step of 0.02 s moves the bodies, finds the overlapping
    // colliders, pushes bodies out of solid colliders that have no body, and sends the trigger and
    // collision messages.
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        const float step = 0.02f;

        class Contact { public Collider2D a, b; public Rigidbody2D bodyA, bodyB; public Vector2 relative; }

        static List<Contact> touching = new List<Contact>();

        internal static void Reset()
        {
            gravity = new Vector2(0, -9.81f);
            touching.Clear();
        }

        internal static void Step()
        {
            List<Collider2D> colliders = new List<Collider2D>();
            foreach (GameObject g in Player.Live())
            {
                foreach (Component c in g.components)
                {
                    Rigidbody2D body = c as Rigidbody2D;
                    if (body != null && !body.isKinematic) Move(body);
                    Collider2D collider = c as Collider2D;
                    if (collider != null && collider.enabled) colliders.Add(collider);
                }
            }
            Rigidbody2D[] bodies = colliders.Select(c => c.attachedRigidbody).ToArray();
            Bounds[] bounds = colliders.Select(c => c.bounds).ToArray();
            List<Contact> now = new List<Contact>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    if ((object)bodies[i] == bodies[j] || !Overlap(bounds[i], bounds[j])) continue;
                    now.Add(new Contact { a = colliders[i], b = colliders[j], bodyA = bodies[i], bodyB = bodies[j], relative = Velocity(bodies[i]) - Velocity(bodies[j]) });
                }
            }
            foreach (Contact c in now)
            {
                if (c.a.isTrigger || c.b.isTrigger) continue;
                // Two colliders that both have bodies may overlap freely and are never separated
                // here, whereas Unity resolves contacts between dynamic bodies.
                if (c.bodyB == null) PushOut(c.bodyA, c.a, c.b);
                else if (c.bodyA == null) PushOut(c.bodyB, c.b, c.a);
            }
            foreach (Contact c in now)
            {
                bool first = Find(touching, c) == null;
                // Solid contacts get only the Enter message in this stub; Unity also sends
                // OnCollisionStay2D while they touch and OnCollisionExit2D when they part.
                if (c.a.isTrigger || c.b.isTrigger)
                {
                    if (first) Tell(c, "OnTriggerEnter2D");
                    Tell(c, "OnTriggerStay2D");
                }
                else if (first) Tell(c, "OnCollisionEnter2D");
            }
            foreach (Contact c in touching)
            {
                if ((c.a.isTrigger || c.b.isTrigger) && Find(now, c) == null && !c.a.destroyed && !c.b.destroyed) Tell(c, "OnTriggerExit2D");
            }
            touching = now;
        }

        // Gravity, drag and the velocities move a body that isn't kinematic.
        static void Move(Rigidbody2D body)
        {
            body.velocity = (body.velocity + gravity * step) / (1 + body.drag * step);
            body.angularVelocity /= 1 + body.angularDrag * step;
            body.transform.position += (Vector3)(body.velocity * step);
            body.transform.Rotate(0, 0, body.angularVelocity * step);
        }

        static Vector2 Velocity(Rigidbody2D body) { return body == null ? Vector2.zero : body.velocity; }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        static Contact Find(List<Contact> contacts, Contact c)
        {
            return contacts.Find(o => (o.a == c.a && o.b == c.b) || (o.a == c.b && o.b == c.a));
        }

        // Out along the axis of least overlap; the body stops, or takes a surface effector's speed.
        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D solid)
        {
            if (body.isKinematic) return;
            Bounds m = own.bounds, o = solid.bounds;
            float dx = Math.Min(m.max.x - o.min.x, o.max.x - m.min.x), dy = Math.Min(m.max.y - o.min.y, o.max.y - m.min.y);
            if (dx <= 0 || dy <= 0) return;
            body.transform.position += dx < dy ? new Vector3(m.center.x < o.center.x ? -dx : dx, 0, 0) : new Vector3(0, m.center.y < o.center.y ? -dy : dy, 0);
            // Both velocity components are cleared here, whereas Unity removes only the motion
            // into the surface and keeps the sliding part.
            body.velocity = Vector2.zero;
            SurfaceEffector2D effector = solid.GetComponent<SurfaceEffector2D>();
            if (effector != null && effector.enabled) body.velocity = new Vector2(effector.speed, 0);
        }

        // Each side hears of the other, on its collider's object and on its body's object.
        static void Tell(Contact c, string message)
        {
            Tell(c.a, c.bodyA, c.b, c.bodyB, c.relative, message);
            Tell(c.b, c.bodyB, c.a, c.bodyA, -c.relative, message);
        }

        static void Tell(Collider2D own, Rigidbody2D ownBody, Collider2D other, Rigidbody2D otherBody, Vector2 relative, string message)
        {
            object argument = other;
            if (message == "OnCollisionEnter2D")
            {
                argument = new Collision2D
                {
                    relativeVelocity = relative, collider = other, gameObject = other.gameObject, rigidbody = otherBody, transform = other.transform,
                    contacts = new[] { new ContactPoint2D { otherCollider = own } }
                };
            }
            Player.SendAll(own.gameObject, message, argument);
            if (ownBody != null && ownBody.gameObject != own.gameObject) Player.SendAll(ownBody.gameObject, message, argument);
        }
    }
}
