// Stand-in for the Unity engine (UnityEngine): 2D layers, box colliders, point raycasts, rigidbody
// motion and collision messages. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class LayerMask
    {
        private static readonly List<string> _names = new List<string> { "Default" };

        /// <summary>
        /// An unknown name is added as a new layer here, where Unity returns -1, so GetMask also
        /// sets a bit for it.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!_names.Contains(layerName)) _names.Add(layerName);
            return _names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (mask, n) => mask | 1 << NameToLayer(n));
    }

    public class Collider2D : Behaviour
    {
        public Vector2 offset;
        public Vector2 size = new Vector2(1, 1);

        private Vector2 Center => (Vector2)transform.position + offset;

        internal bool Contains(Vector2 p) =>
            Math.Abs(p.x - Center.x) <= size.x / 2 && Math.Abs(p.y - Center.y) <= size.y / 2;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(Center.x - other.Center.x) < (size.x + other.size.x) / 2 &&
            Math.Abs(Center.y - other.Center.y) < (size.y + other.size.y) / 2;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public enum ForceMode2D
    {
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float drag;
        public float mass = 1f;
        public bool isKinematic;
        internal List<Collider2D> contacts = new List<Collider2D>();

        /// <summary>
        /// The mode is not read, so the impulse rule, a velocity change of force divided by mass,
        /// is always applied: a force of (2, 0) on a mass of 2 adds (1, 0).
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode) => velocity = velocity + force * (1 / mass);

        public void Sleep()
        {
            velocity = Vector2.zero;
            angularVelocity = 0;
        }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D other) => collider = other;
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        private static IEnumerable<Collider2D> Colliders() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);

        /// <summary>With a zero direction: the collider in the mask's layers whose box holds the point, lowest z first.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) => new RaycastHit2D
        {
            collider = Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Contains(origin))
                .OrderBy(c => c.transform.position.z).FirstOrDefault()
        };

        /// <summary>Moves the bodies, then sends OnCollisionEnter2D to both sides of each new overlap.</summary>
        internal static void Step(float deltaTime)
        {
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.isKinematic)
                {
                    // No gravity is applied here, unlike Unity, where a Rigidbody2D falls by
                    // default.
                    body.velocity = body.velocity * Math.Max(0, 1 - body.drag * deltaTime);
                    body.transform.position += (Vector3)(body.velocity * deltaTime);
                }
                var own = body.GetComponent<Collider2D>();
                var touching = own != null && own.enabled ? Colliders().Where(c => c != own && c.Overlaps(own)).ToList() : new List<Collider2D>();
                foreach (var other in touching.Except(body.contacts))
                {
                    Engine.SendAll(body.gameObject, "OnCollisionEnter2D", new Collision2D(other));
                    Engine.SendAll(other.gameObject, "OnCollisionEnter2D", new Collision2D(own));
                }
                body.contacts = touching;
            }
        }
    }
}
