// Engine stand-in: circle physics in 2D (moving bodies, enter messages, overlap and cast queries).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
        {
            return Active().Where(c => (c.Center - point).magnitude < radius + c.WorldRadius).ToArray();
        }

        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance)
        {
            Vector2 dir = direction.normalized;
            List<RaycastHit2D> hits = new List<RaycastHit2D>();
            foreach (Collider2D c in Active())
            {
                float reach = radius + c.WorldRadius;
                Vector2 m = origin - c.Center;
                float b = Vector2.Dot(m, dir);
                float excess = m.sqrMagnitude - reach * reach;
                float t;
                if (excess < 0f)
                {
                    t = 0f;
                }
                else if (b >= 0f || b * b < excess)
                {
                    continue;
                }
                else
                {
                    t = -b - Mathf.Sqrt(b * b - excess);
                }
                if (t <= distance)
                {
                    Vector2 toCaster = origin + dir * t - c.Center;
                    Vector2 point = c.Center + (toCaster.sqrMagnitude > 0f ? toCaster.normalized * c.WorldRadius : Vector2.zero);
                    hits.Add(new RaycastHit2D { collider = c, point = point, distance = t });
                }
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in EngineHost.Live<Rigidbody2D>().Where(r => r.gameObject.activeInHierarchy).ToList())
            {
                body.Step(dt);
            }

            List<Collider2D> colliders = Active().ToList();
            List<Rigidbody2D> bodies = colliders.Select(c => c.attachedRigidbody).ToList();
            HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    Rigidbody2D bodyA = bodies[i];
                    Rigidbody2D bodyB = bodies[j];
                    if (a.gameObject == b.gameObject || (bodyA == null && bodyB == null) || bodyA == bodyB)
                    {
                        continue;
                    }
                    Vector2 delta = b.Center - a.Center;
                    float depth = a.WorldRadius + b.WorldRadius - delta.magnitude;
                    if (depth <= 0f)
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!contacts.Contains((a, b)) && !contacts.Contains((b, a)))
                    {
                        entered.Add((a, b));
                    }
                    if (!a.isTrigger && !b.isTrigger)
                    {
                        Separate(bodyA, bodyB, delta, depth);
                    }
                }
            }
            contacts = touching;

            // Only enter messages are sent; Unity also sends stay and exit messages, which never
            // fire here.
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                if (!a.isActiveAndEnabled || !b.isActiveAndEnabled)
                {
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter2D", b);
                    b.gameObject.SendMessage("OnTriggerEnter2D", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b, a));
                    b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a, b));
                }
            }
        }

        internal static void ResetState()
        {
            contacts = new HashSet<(Collider2D, Collider2D)>();
        }

        private static IEnumerable<Collider2D> Active()
        {
            return EngineHost.Live<Collider2D>().Where(c => c.isActiveAndEnabled);
        }

        private static void Separate(Rigidbody2D bodyA, Rigidbody2D bodyB, Vector2 delta, float depth)
        {
            // Unlike Unity's solver, a contact here only pushes bodies apart and cancels
            // approaching speed; no friction or bounciness applies.
            Vector2 normal = delta.sqrMagnitude > 0f ? delta.normalized : Vector2.right;
            float shareA = bodyA != null ? 1f / bodyA.mass : 0f;
            float shareB = bodyB != null ? 1f / bodyB.mass : 0f;
            float total = shareA + shareB;
            if (bodyA != null)
            {
                bodyA.transform.position -= (Vector3)(normal * (depth * shareA / total));
                float along = Vector2.Dot(bodyA.velocity, normal);
                bodyA.velocity -= along > 0f ? normal * along : Vector2.zero;
            }
            if (bodyB != null)
            {
                bodyB.transform.position += (Vector3)(normal * (depth * shareB / total));
                float along = Vector2.Dot(bodyB.velocity, normal);
                bodyB.velocity -= along < 0f ? normal * along : Vector2.zero;
            }
        }
    }
}
