// Stand-in for Unity's 2D physics: bodies fall and move by their velocity, box colliders that
// begin to overlap push dynamic bodies apart with a bounce and send OnCollisionEnter2D, or
// OnTriggerEnter2D when one of them is a trigger. Written for this game; it is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public float mass = 1f;
        public bool isKinematic;
        internal bool asleep;

        internal bool moves => !isKinematic && !asleep;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            // Force mode scales by the frame's deltaTime, since this engine steps physics once per
            // frame, not on Unity's fixed time step.
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }

        public void Sleep()
        {
            asleep = true;
            velocity = new Vector2(0, 0);
        }

        public void WakeUp()
        {
            asleep = false;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        public float bounciness;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    static class Physics
    {
        internal static HashSet<(int, int)> contacts = new HashSet<(int, int)>();

        internal static void Step(List<GameObject> active, float deltaTime)
        {
            foreach (Rigidbody2D body in active.Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null && b.moves))
            {
                body.velocity += new Vector2(0, -9.81f * body.gravityScale * deltaTime);
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            var colliders = active.SelectMany(go => go.components.OfType<BoxCollider2D>()).ToList();
            var touching = new HashSet<(int, int)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    if (bodyA == null && bodyB == null || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                        continue;
                    Vector2 posA = a.transform.position, posB = b.transform.position;
                    // Boxes are compared axis-aligned at their given size, ignoring rotation and
                    // scale, unlike Unity.
                    float overlapX = (a.size.x + b.size.x) / 2 - Math.Abs(posB.x - posA.x);
                    float overlapY = (a.size.y + b.size.y) / 2 - Math.Abs(posB.y - posA.y);
                    if (overlapX <= 0 || overlapY <= 0)
                        continue;
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    // A pair that still overlaps since the last step has already had its message.
                    if (contacts.Contains(key))
                    {
                        touching.Add(key);
                        continue;
                    }
                    if (a.isTrigger || b.isTrigger)
                    {
                        touching.Add(key);
                        Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
                        Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
                        continue;
                    }
                    // The contact point is the middle of the overlapping area.
                    var point = new Vector2(
                        (Math.Max(posA.x - a.size.x / 2, posB.x - b.size.x / 2) + Math.Min(posA.x + a.size.x / 2, posB.x + b.size.x / 2)) / 2,
                        (Math.Max(posA.y - a.size.y / 2, posB.y - b.size.y / 2) + Math.Min(posA.y + a.size.y / 2, posB.y + b.size.y / 2)) / 2);
                    int moving = (bodyA != null && bodyA.moves ? 1 : 0) + (bodyB != null && bodyB.moves ? 1 : 0);
                    if (moving == 0)
                        touching.Add(key);
                    bool alongX = overlapX < overlapY;
                    PushOut(a, bodyA, posA, posB, alongX, (alongX ? overlapX : overlapY) / Math.Max(moving, 1));
                    PushOut(b, bodyB, posB, posA, alongX, (alongX ? overlapX : overlapY) / Math.Max(moving, 1));
                    // Only Enter messages are ever sent, once per new overlap. Unity also sends
                    // Stay and Exit messages, which never arrive here.
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject, contacts = new[] { new ContactPoint2D { point = point } } });
                }
            contacts = touching;
        }

        /// <summary>
        /// Moves a dynamic body out of the overlap, away from the other collider, and turns its
        /// velocity on that axis back, scaled by its bounciness.
        /// </summary>
        static void PushOut(BoxCollider2D collider, Rigidbody2D body, Vector2 own, Vector2 other, bool alongX, float depth)
        {
            if (body == null || !body.moves)
                return;
            float away = alongX ? Math.Sign(own.x - other.x) : Math.Sign(own.y - other.y);
            if (away == 0)
                away = 1;
            Vector3 position = collider.transform.position;
            if (alongX)
            {
                collider.transform.position = new Vector3(position.x + away * depth, position.y, position.z);
                if (body.velocity.x * away < 0)
                    body.velocity = new Vector2(-body.velocity.x * collider.bounciness, body.velocity.y);
            }
            else
            {
                collider.transform.position = new Vector3(position.x, position.y + away * depth, position.z);
                if (body.velocity.y * away < 0)
                    body.velocity = new Vector2(body.velocity.x, -body.velocity.y * collider.bounciness);
            }
        }
    }
}
