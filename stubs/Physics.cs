// Stand-in for the Unity engine's 2D physics, written from the game's calls (not Unity's code):
// axis-aligned boxes, gravity, resting on solid colliders, rolling, contacts and a raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode2D { Impulse }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public float mass = 1;
        public bool isKinematic;

        public Vector2 position {
            get => transform.position;
            set => transform.position = value;
        }

        internal bool dynamic => !isKinematic;

        public void AddForce(Vector2 force, ForceMode2D mode) {
            velocity = velocity + force * (1 / mass);
        }
    }

    public class Collider2D : Behaviour {
        public Vector2 size = new Vector2(1, 1);
        public bool isTrigger;

        public Rigidbody2D attachedRigidbody {
            get {
                for (var t = transform; t != null; t = t.parent) {
                    var body = t.GetComponent<Rigidbody2D>();
                    if (body) return body;
                }
                return null;
            }
        }

        internal Vector2 min => (Vector2)transform.position + new Vector2(-size.x * transform.localScale.x / 2, -size.y * transform.localScale.y / 2);
        internal Vector2 max => (Vector2)transform.position + new Vector2(size.x * transform.localScale.x / 2, size.y * transform.localScale.y / 2);

        internal bool Overlaps(Collider2D o) {
            const float touch = 1e-4f;
            return min.x <= o.max.x + touch && o.min.x <= max.x + touch && min.y <= o.max.y + touch && o.min.y <= max.y + touch;
        }
    }

    public class Collision2D {
        public GameObject gameObject;
        public Rigidbody2D rigidbody;
        public Collider2D collider;
    }

    public struct RaycastHit2D {
        public Collider2D collider;
    }

    public static class Physics2D {
        const float Gravity = -9.81f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<T> Live<T>() where T : Component {
            return Engine.objects.SelectMany(o => o.components).OfType<T>().Where(c => Engine.Runs(c)).ToList();
        }

        internal static void Step(float dt) {
            foreach (var body in Live<Rigidbody2D>()) {
                if (body.dynamic) body.velocity.y += Gravity * body.gravityScale * dt;
                // Only the position moves here: angularVelocity never turns the transform in this
                // stub, unlike Unity, which rotates a body by its spin.
                body.position = body.position + body.velocity * dt;
            }
            var colliders = Live<Collider2D>();
            foreach (var c in colliders.Where(c => !c.isTrigger && c.attachedRigidbody is Rigidbody2D b && b.dynamic)) {
                var body = c.attachedRigidbody;
                foreach (var floor in colliders.Where(o => !o.isTrigger && !(o.attachedRigidbody is Rigidbody2D b && b.dynamic))) {
                    // A body touching a static collider from any side is lifted onto its top here,
                    // unlike Unity, which pushes it out along the smallest overlap.
                    if (!c.Overlaps(floor)) continue;
                    // Set on top with its fall stopped; resting, it rolls with its spin.
                    body.position = body.position + new Vector2(0, floor.max.y - c.min.y);
                    body.velocity = new Vector2(-body.angularVelocity * Mathf.Deg2Rad * (c.max.y - c.min.y) / 2, Math.Max(body.velocity.y, 0));
                }
            }
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++) {
                for (int j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D ba = a.attachedRigidbody, bb = b.attachedRigidbody;
                    if (ba == bb && ba != null || !(ba?.dynamic ?? false) && !(bb?.dynamic ?? false)) continue;
                    if (a.Overlaps(b)) now.Add((a, b));
                }
            }
            foreach (var (a, b) in now) {
                var trigger = a.isTrigger || b.isTrigger;
                if (contacts.Contains((a, b))) {
                    if (trigger) Both(a, b, "OnTriggerStay2D");
                } else if (trigger) {
                    Both(a, b, "OnTriggerEnter2D");
                } else {
                    Engine.SendTo(a.gameObject, "OnCollisionEnter2D", Hit(b), true);
                    Engine.SendTo(b.gameObject, "OnCollisionEnter2D", Hit(a), true);
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToList()) {
                Both(a, b, "OnTriggerExit2D");
            }
            contacts = now;
        }

        static Collision2D Hit(Collider2D c) => new Collision2D { gameObject = c.gameObject, rigidbody = c.attachedRigidbody, collider = c };

        static void Both(Collider2D a, Collider2D b, string message) {
            Engine.SendTo(a.gameObject, message, b, true);
            Engine.SendTo(b.gameObject, message, a, true);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) {
            Collider2D nearest = null;
            var best = distance;
            foreach (var c in Live<Collider2D>()) {
                float near = 0, far = distance;
                Vector2 lo = c.min, hi = c.max;
                // A collider that contains the origin is skipped here, while Unity by default
                // reports it.
                if (origin.x >= lo.x && origin.x <= hi.x && origin.y >= lo.y && origin.y <= hi.y) continue;
                var crossed = Slab(origin.x, direction.x, lo.x, hi.x, ref near, ref far) && Slab(origin.y, direction.y, lo.y, hi.y, ref near, ref far);
                if (crossed && near <= best) {
                    best = near;
                    nearest = c;
                }
            }
            return new RaycastHit2D { collider = nearest };
        }

        static bool Slab(float o, float d, float lo, float hi, ref float near, ref float far) {
            if (Math.Abs(d) < 1e-6f) return o >= lo && o <= hi;
            float t1 = (lo - o) / d, t2 = (hi - o) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }
}
