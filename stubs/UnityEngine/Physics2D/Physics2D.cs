// Stand-in for the Unity engine (UnityEngine.Physics2D): plain integration, overlap contacts and point queries.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Each frame: gravity and drag, then the motion in sub-steps short enough that a fast knife meets
    /// whatever lies in its path; after each sub-step, a new overlap between colliders of different bodies,
    /// one of them Dynamic, raises OnCollisionEnter2D (OnTriggerEnter2D when either is a trigger) once on
    /// both objects. A pair is raised again only after it has separated. There is no collision response.
    /// </summary>
    public class Physics2D
    {
        private const float Gravity = 9.81f;
        private const float MaxStepMove = 0.1f;
        private const int MaxSteps = 32;

        private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Frame hook, called by the frame loop after Update and the coroutines.</summary>
        internal static void Simulate(float dt)
        {
            Rigidbody2D.all.RemoveAll(b => b == null);
            Collider2D.all.RemoveAll(c => c == null);
            List<Rigidbody2D> bodies = Rigidbody2D.all.FindAll(b => !(b.gameObject is null) && b.gameObject.activeInHierarchy);
            float maxMove = 0f;
            foreach (Rigidbody2D body in bodies)
            {
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.velocity = new Vector2(body.velocity.x, body.velocity.y - Gravity * body.gravityScale * dt);
                    body.angularVelocity *= 1f / (1f + dt * body.angularDrag);
                }
                if (body.bodyType != RigidbodyType2D.Static)
                {
                    maxMove = Math.Max(maxMove, body.velocity.magnitude * dt);
                }
            }
            int steps = Math.Min(MaxSteps, Math.Max(1, (int)Math.Ceiling(maxMove / MaxStepMove)));
            float h = dt / steps;
            for (int i = 0; i < steps; i++)
            {
                foreach (Rigidbody2D body in bodies)
                {
                    if (body == null || body.bodyType == RigidbodyType2D.Static || !body.gameObject.activeInHierarchy)
                    {
                        continue;
                    }
                    Vector2 v = body.velocity;
                    if (v.x != 0f || v.y != 0f)
                    {
                        Vector3 p = body.transform.position;
                        body.transform.position = new Vector3(p.x + v.x * h, p.y + v.y * h, p.z);
                    }
                    if (body.angularVelocity != 0f)
                    {
                        body.transform.Rotate(0f, 0f, body.angularVelocity * h);
                    }
                }
                UpdateContacts();
            }
        }

        /// <summary>
        /// A point test of origin against the enabled colliders on the mask's layers (direction and
        /// distance are not used); fills results and returns the number of hits.
        /// </summary>
        public static int RaycastNonAlloc(Vector2 origin, Vector2 direction, RaycastHit2D[] results, float distance, int layerMask)
        {
            int count = 0;
            foreach (Collider2D c in Collider2D.all)
            {
                if (count >= results.Length)
                {
                    break;
                }
                if (IsLive(c) && (layerMask & (1 << c.gameObject.layer)) != 0 && Contains(c.WorldShape(), origin))
                {
                    results[count++] = new RaycastHit2D(c);
                }
            }
            return count;
        }

        private static bool IsLive(Collider2D c)
        {
            return c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;
        }

        private static bool Contains(Shape2D s, Vector2 p)
        {
            if (s.isCircle)
            {
                float dx = p.x - s.center.x, dy = p.y - s.center.y;
                return dx * dx + dy * dy <= s.radius * s.radius;
            }
            return p.x >= s.min.x && p.x <= s.max.x && p.y >= s.min.y && p.y <= s.max.y;
        }

        private static bool Overlap(Shape2D a, Shape2D b)
        {
            if (a.isCircle && b.isCircle)
            {
                float dx = a.center.x - b.center.x, dy = a.center.y - b.center.y, r = a.radius + b.radius;
                return dx * dx + dy * dy < r * r;
            }
            if (a.isCircle || b.isCircle)
            {
                Shape2D circle = a.isCircle ? a : b, box = a.isCircle ? b : a;
                float cx = Math.Max(box.min.x, Math.Min(circle.center.x, box.max.x));
                float cy = Math.Max(box.min.y, Math.Min(circle.center.y, box.max.y));
                float dx = circle.center.x - cx, dy = circle.center.y - cy;
                return dx * dx + dy * dy < circle.radius * circle.radius;
            }
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;
        }

        /// <summary>Colliders of different bodies, one of them Dynamic.</summary>
        private static bool CanTouch(Rigidbody2D a, Rigidbody2D b)
        {
            return (object)a != b && ((a != null && a.bodyType == RigidbodyType2D.Dynamic) || (b != null && b.bodyType == RigidbodyType2D.Dynamic));
        }

        /// <summary>Finds the pairs overlapping now and raises the ones that were not in contact before.</summary>
        private static void UpdateContacts()
        {
            List<Collider2D> live = Collider2D.all.FindAll(IsLive);
            List<Shape2D> shapes = live.ConvertAll(c => c.WorldShape());
            List<Rigidbody2D> owners = live.ConvertAll(c => c.attachedRigidbody);
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    if (CanTouch(owners[i], owners[j]) && Overlap(shapes[i], shapes[j]))
                    {
                        (Collider2D, Collider2D) pair = (live[i], live[j]);
                        now.Add(pair);
                        if (!contacts.Contains(pair))
                        {
                            entered.Add(pair);
                        }
                    }
                }
            }
            contacts = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                // An earlier callback may have disabled or deactivated one of them.
                if (!IsLive(a) || !IsLive(b))
                {
                    contacts.Remove((a, b));
                    continue;
                }
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter2D", b);
                    Send(b, "OnTriggerEnter2D", a);
                }
                else
                {
                    Send(a, "OnCollisionEnter2D", new Collision2D(b));
                    Send(b, "OnCollisionEnter2D", new Collision2D(a));
                }
            }
        }

        /// <summary>Calls the message (any visibility; no argument or arg) on the active, enabled behaviours of the collider's object.</summary>
        private static void Send(Collider2D target, string message, object arg)
        {
            if (target == null)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in target.gameObject.GetComponents<MonoBehaviour>())
            {
                MethodInfo method = behaviour != null && behaviour.enabled && behaviour.gameObject.activeInHierarchy
                    ? EngineHost.FindMethod(behaviour.GetType(), message, true) : null;
                if (method != null)
                {
                    EngineHost.Invoke(behaviour, method, method.GetParameters().Length == 1 ? new[] { arg } : null);
                }
            }
        }
    }
}
