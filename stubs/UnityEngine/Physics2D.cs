// A plain stand-in for the Unity engine: 2D physics with circle colliders, with only the members
// the game's scripts call. Unity itself is not rebuilt.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;

        public Vector2 position
        {
            get => transform.position;
            set => transform.position = value;
        }

        /// <summary>
        /// Sets the position at once, unlike Unity, where MovePosition moves the body during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => this.position = position;
    }

    public class Collider2D : Component
    {
        public float radius = 0.5f;

        internal bool Overlaps(Vector2 point, float radius) => (point - (Vector2)transform.position).magnitude < this.radius + radius;
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;

        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static Collider2D OverlapCircle(Vector2 point, float radius, LayerMask layerMask)
        {
            return PlayerLoop.Active<Collider2D>().FirstOrDefault(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Overlaps(point, radius));
        }

        /// <summary>
        /// Moves each body by its velocity, then sends OnCollisionEnter2D to both sides of each pair of
        /// colliders, one of them with a body, that begins to overlap.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in PlayerLoop.Active<Rigidbody2D>())
            {
                body.position += body.velocity * Time.fixedDeltaTime;
            }
            var colliders = PlayerLoop.Active<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Overlapping pairs only get the message and are not pushed apart, unlike
                    // Unity, which separates non-trigger colliders when one has a dynamic body.
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null) && a.Overlaps(b.transform.position, b.radius))
                    {
                        now.Add((a, b));
                        if (!touching.Contains((a, b)))
                        {
                            Collide(a, b);
                            Collide(b, a);
                        }
                    }
                }
            }
            touching = now;
        }

        static void Collide(Collider2D self, Collider2D other)
        {
            foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                script.Send("OnCollisionEnter2D", new Collision2D { collider = other });
            }
        }
    }
}
