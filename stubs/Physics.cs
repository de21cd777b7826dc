// Stand-in for Unity's 2D physics: axis-aligned boxes, no rotation. Bodies fall, land on the top of
// colliders without a body, touch and part with OnCollisionEnter2D/Exit2D, and rays find colliders.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1;
        public bool isKinematic;

        /// <summary>
        /// The mass is 1.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);

        /// <summary>
        /// size times lossyScale, around the position.
        /// </summary>
        internal Rect bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale, at = transform.position;
                float width = Math.Abs(size.x * scale.x), height = Math.Abs(size.y * scale.y);
                return new Rect(at.x - width / 2, at.y - height / 2, width, height);
            }
        }

        internal bool dynamic
        {
            get
            {
                Rigidbody2D body = GetComponent<Rigidbody2D>();
                return body != null && !body.isKinematic;
            }
        }
    }

    public class BoxCollider2D : Collider2D { }

    /// <summary>
    /// Treated as a plain box of size, with no rounded ends, unlike Unity's capsule shape.
    /// </summary>
    public class CapsuleCollider2D : Collider2D { }

    public class Collision2D
    {
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }

        internal Collision2D(GameObject other) { gameObject = other; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

        /// <summary>
        /// A name not seen before takes the next free layer from 8.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out int layer))
            {
                // Unity's built-in layers other than "Default" (such as "UI" or "Water") are not
                // preset, so they also get 8 or above. Unity's NameToLayer returns -1 for a name
                // that is not defined instead of creating a layer.
                layer = layers[layerName] = 7 + layers.Count;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string layerName in layerNames)
            {
                mask |= 1 << NameToLayer(layerName);
            }
            return mask;
        }
    }

    public static class Physics2D
    {
        const float Gravity = 9.81f, Skin = 0.001f;
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            var colliders = new List<Collider2D>(Object.FindObjectsOfType<Collider2D>());
            colliders.RemoveAll(c => !c.enabled);
            return colliders;
        }

        /// <summary>
        /// The nearest collider on the mask's layers along the segment; one around the origin is
        /// hit at once.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            Vector2 d = direction.normalized;
            // Only the collider is set; Unity's hit also carries point, normal, distance and
            // fraction.
            RaycastHit2D hit = new RaycastHit2D();
            float nearest = float.MaxValue;
            foreach (Collider2D collider in Colliders())
            {
                Rect r = collider.bounds;
                float near = 0, far = distance;
                if ((layerMask & 1 << collider.gameObject.layer) != 0
                    && Slab(origin.x, d.x, r.xMin, r.xMax, ref near, ref far)
                    && Slab(origin.y, d.y, r.yMin, r.yMax, ref near, ref far)
                    && near < nearest)
                {
                    nearest = near;
                    hit.collider = collider;
                }
            }
            return hit;
        }

        static bool Slab(float origin, float d, float min, float max, ref float near, ref float far)
        {
            if (d == 0)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / d, t2 = (max - origin) / d;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }

        internal static void Simulate(float dt)
        {
            List<Collider2D> colliders = Colliders();
            foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.isKinematic)
                {
                    body.velocity.y -= Gravity * body.gravityScale * dt;
                }
                Collider2D own = body.GetComponent<Collider2D>();
                Rect before = own != null ? own.bounds : new Rect();
                body.transform.position += (Vector3)(body.velocity * dt);
                // Rising, level and kinematic bodies are never stopped, and nothing blocks
                // sideways motion or one body against another. Unity resolves contacts on every
                // side.
                if (body.isKinematic || own == null || body.velocity.y >= 0)
                {
                    continue;
                }
                // A falling body that meets the top of a collider without a body stops on it.
                Rect after = own.bounds;
                float top = float.NegativeInfinity;
                foreach (Collider2D ground in colliders)
                {
                    Rect r = ground.bounds;
                    if (ground.GetComponent<Rigidbody2D>() == null && after.xMax > r.xMin && after.xMin < r.xMax
                        && before.yMin >= r.yMax - Skin && after.yMin < r.yMax)
                    {
                        top = Math.Max(top, r.yMax);
                    }
                }
                if (top > float.NegativeInfinity)
                {
                    body.transform.position += new Vector3(0, top - after.yMin, 0);
                    body.velocity = Vector2.zero;
                }
            }
            var touching = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if ((a.dynamic || b.dynamic) && a.gameObject != b.gameObject && Touch(a.bounds, b.bounds))
                    {
                        touching.Add((a, b));
                    }
                }
            }
            foreach ((Collider2D a, Collider2D b) in touching)
            {
                if (!contacts.Contains((a, b)))
                {
                    Notify(a, b, "OnCollisionEnter2D");
                }
            }
            foreach ((Collider2D a, Collider2D b) in contacts)
            {
                if (!touching.Contains((a, b)))
                {
                    Notify(a, b, "OnCollisionExit2D");
                }
            }
            contacts = touching;
        }

        static bool Touch(Rect a, Rect b)
        {
            return a.xMin <= b.xMax + Skin && b.xMin <= a.xMax + Skin && a.yMin <= b.yMax + Skin && b.yMin <= a.yMax + Skin;
        }

        static void Notify(Collider2D a, Collider2D b, string message)
        {
            Engine.SendAll(a.gameObject, message, new Collision2D(b.gameObject));
            Engine.SendAll(b.gameObject, message, new Collision2D(a.gameObject));
        }
    }
}
