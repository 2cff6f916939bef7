// A plain stand-in for the Unity engine: the physics the game relies on. Each frame, enabled BoxColliders of
// active objects whose world boxes overlap (at least one a trigger) raise OnTriggerEnter / Stay / Exit on both
// objects' scripts; a Rigidbody2D (with a BoxCollider2D, or a BoxCollider) falls under gravity and raises
// OnCollisionEnter2D on landing on a solid BoxCollider2D, and rests on it. Rotation is ignored (axis-aligned boxes).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
    }

    internal static class PhysicsWorld
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(Component, Component)> contacts = new HashSet<(Component, Component)>();

        internal static void Reset()
        {
            touching.Clear();
            contacts.Clear();
            seen.Clear();
        }

        struct Box
        {
            public Vector3 min, max;
            public bool Overlaps(Box o, bool ignoreZ)
            {
                return min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y
                    && (ignoreZ || (min.z < o.max.z && o.min.z < max.z));
            }
        }

        static Box WorldBox(Vector3 center, Vector3 size, Transform t)
        {
            Vector3 scale = t.lossyScale;
            Vector3 c = t.position + Vector3.Scale(center, scale);
            Vector3 half = Vector3.Scale(size, scale) * 0.5f;
            half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
            return new Box { min = c - half, max = c + half };
        }

        static Box WorldBox(Component c)
        {
            if (c is BoxCollider b) return WorldBox(b.center, b.size, b.transform);
            BoxCollider2D b2 = (BoxCollider2D)c;
            return WorldBox(b2.offset, new Vector3(b2.size.x, b2.size.y, 0f), b2.transform);
        }

        static bool Live(Component c) { return !c.destroyed && c.IsEnabledFlag && c.gameObject.activeInHierarchy; }

        internal static void Step(float dt)
        {
            List<BoxCollider> boxes = new List<BoxCollider>();
            List<Component> solids = new List<Component>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            List<ParticleSystem> systems = new List<ParticleSystem>();
            List<Renderer> renderers = new List<Renderer>();
            foreach (GameObject go in Engine.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (c is BoxCollider b && b.enabled) boxes.Add(b);
                    else if (c is BoxCollider2D b2 && b2.enabled && !b2.isTrigger) solids.Add(b2);
                    else if (c is Rigidbody2D rb) bodies.Add(rb);
                    else if (c is ParticleSystem ps) systems.Add(ps);
                    else if (c is Renderer r) renderers.Add(r);
                }
            }
            foreach (ParticleSystem ps in systems) ps.Advance(Time.deltaTime);
            foreach (Rigidbody2D rb in bodies) Fall(rb, solids, dt);
            Triggers(boxes);
            Visibility(renderers);
        }

        static readonly HashSet<Renderer> seen = new HashSet<Renderer>();

        // A renderer is seen while its box (its object's BoxCollider, else a unit box scaled by the object)
        // overlaps the main camera's view; OnBecameVisible / OnBecameInvisible mark the changes, also when
        // a seen renderer is disabled, deactivated or destroyed.
        static void Visibility(List<Renderer> renderers)
        {
            // Only the main camera counts here, judged by an x/y box overlap at viewport depth 1
            // that ignores depth, while Unity's visibility counts any camera, including the
            // editor's scene view.
            Camera cam = Camera.main;
            Box view = new Box();
            if (cam != null)
            {
                Vector3 a = cam.ViewportToWorldPoint(new Vector3(0f, 0f, 1f)), b = cam.ViewportToWorldPoint(new Vector3(1f, 1f, 1f));
                view.min = new Vector3(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), 0f);
                view.max = new Vector3(Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y), 0f);
            }
            HashSet<Renderer> now = new HashSet<Renderer>();
            foreach (Renderer r in renderers)
            {
                if (cam == null || !r.enabled) continue;
                BoxCollider box = r.GetComponent<BoxCollider>();
                Box w = box != null ? WorldBox(box.center, box.size, r.transform) : WorldBox(Vector3.zero, Vector3.one, r.transform);
                if (w.Overlaps(view, true)) now.Add(r);
            }
            foreach (Renderer r in now) if (!seen.Contains(r)) { r.seen = true; Engine.Send(r.gameObject, "OnBecameVisible", null); }
            foreach (Renderer r in seen)
                if (!now.Contains(r))
                {
                    r.seen = false;
                    if (!r.destroyed) Engine.Send(r.gameObject, "OnBecameInvisible", null);
                }
            seen.Clear();
            seen.UnionWith(now);
        }

        static void Triggers(List<BoxCollider> boxes)
        {
            Box[] world = new Box[boxes.Count];
            for (int i = 0; i < boxes.Count; i++) world[i] = WorldBox(boxes[i]);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider, string)> events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Unity raises trigger messages only when at least one of the two objects has
                    // a Rigidbody; here any overlapping pair of BoxColliders that includes a
                    // trigger qualifies, and BoxCollider2D triggers raise nothing.
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !world[i].Overlaps(world[j], false)) continue;
                    var pair = a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);
                    now.Add(pair);
                    events.Add((pair.Item1, pair.Item2, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter"));
                }
            // A pair that stops overlapping exits; one whose collider was disabled, deactivated or
            // destroyed is dropped without a message, as in Unity.
            foreach (var pair in touching)
                if (!now.Contains(pair) && Live(pair.Item1) && Live(pair.Item2)) events.Add((pair.Item1, pair.Item2, "OnTriggerExit"));
            touching = now;
            foreach (var e in events)
            {
                if (Live(e.Item1) && Live(e.Item2)) Engine.Send(e.Item1.gameObject, e.Item3, e.Item2);
                if (Live(e.Item1) && Live(e.Item2)) Engine.Send(e.Item2.gameObject, e.Item3, e.Item1);
            }
        }

        /// <summary>
        /// Bodies here only fall and land on the top face of a solid: nothing stops sideways or
        /// upward motion, and no OnCollisionStay2D or OnCollisionExit2D is ever sent, unlike
        /// Unity's solver.
        /// </summary>
        static void Fall(Rigidbody2D rb, List<Component> solids, float dt)
        {
            if (rb.isKinematic) return;
            Component own = (Component)rb.GetComponent<BoxCollider2D>() ?? rb.GetComponent<BoxCollider>();
            Vector2 v = rb.velocity + Physics2D.gravity * rb.gravityScale * dt;
            Transform t = rb.transform;
            t.position += new Vector3(v.x * dt, v.y * dt, 0f);
            rb.velocity = v;
            if (own == null) return;
            Box mine = WorldBox(own);
            Box touchBox = mine;
            touchBox.min.y -= 0.001f;
            foreach (Component other in solids)
            {
                if (other == own || other.gameObject == rb.gameObject) continue;
                Box o = WorldBox(other);
                var pair = (own, other);
                if (!touchBox.Overlaps(o, true)) { contacts.Remove(pair); continue; }
                if (rb.velocity.y <= 0f && mine.min.y < o.max.y && mine.max.y > o.max.y)
                {
                    t.position += new Vector3(0f, o.max.y - mine.min.y, 0f);
                    mine.max.y += o.max.y - mine.min.y;
                    mine.min.y = o.max.y;
                    Vector2 relative = rb.velocity;
                    rb.velocity = new Vector2(rb.velocity.x, 0f);
                    if (contacts.Add(pair))
                    {
                        Engine.Send(rb.gameObject, "OnCollisionEnter2D", Hit(other, relative));
                        Engine.Send(other.gameObject, "OnCollisionEnter2D", Hit(own, relative));
                    }
                }
            }
        }

        static Collision2D Hit(Component collider, Vector2 relativeVelocity)
        {
            return new Collision2D
            {
                collider = collider as Collider2D ?? collider.GetComponent<Collider2D>(),
                gameObject = collider.gameObject,
                rigidbody = collider.GetComponent<Rigidbody2D>(),
                relativeVelocity = relativeVelocity
            };
        }
    }
}
