// Stand-in for the Unity engine's 2D physics: bodies moved by velocity, box colliders, collision messages
// and point raycasts. Not Unity's code.
namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public RigidbodyType2D bodyType;

        /// <summary>Unit mass and no rotation: an impulse adds to the velocity, a force adds over one step.</summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.fixedDeltaTime;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
        internal virtual Vector2 halfSize => Vector2.zero;

        internal bool Holds(Vector2 point) =>
            Mathf.Abs(point.x - transform.position.x) < halfSize.x && Mathf.Abs(point.y - transform.position.y) < halfSize.y;
    }

    /// <summary>Covers size times the transform's scale, centred on its position.</summary>
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 halfSize => new Vector2(size.x * transform.localScale.x, size.y * transform.localScale.y) / 2;
    }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    /// <summary>What one object is told of a collision: the other collider, and a normal pointing away from it.</summary>
    public class Collision2D
    {
        public Collider2D collider;
        public ContactPoint2D[] contacts;
        public GameObject gameObject => collider.gameObject;
    }

    public struct RaycastHit2D
    {
        public Vector2 point;
        public Collider2D collider;
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int> { ["Default"] = 0, ["UI"] = 5, ["Build Area"] = 8 };

        public int value;

        public static int NameToLayer(string layerName) => layers.GetValueOrDefault(layerName, -1);
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Only the zero direction that src/ casts: every collider on the mask's layers that holds the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask) =>
            Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Holds(origin))
                .Select(c => new RaycastHit2D { point = origin, collider = c }).ToArray();

        static List<Collider2D> Colliders() => Engine.Active().SelectMany(o => o.GetComponents<Collider2D>()).ToList();

        /// <summary>
        /// Moves dynamic bodies, then for each pair that newly overlaps (one with a body, neither a trigger)
        /// pushes a dynamic body out along the axis of least overlap and tells both objects.
        /// </summary>
        internal static void Step()
        {
            foreach (var body in Engine.Active().SelectMany(o => o.GetComponents<Rigidbody2D>()).Where(b => b.bodyType == RigidbodyType2D.Dynamic))
            {
                body.transform.position += (Vector3)(body.velocity * Time.fixedDeltaTime);
            }
            var colliders = Colliders().Where(c => !c.isTrigger).ToList();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++)
            {
                for (var j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.GetComponent<Rigidbody2D>(), bodyB = b.GetComponent<Rigidbody2D>();
                    var gap = (Vector2)(a.transform.position - b.transform.position);
                    var overlapX = a.halfSize.x + b.halfSize.x - Mathf.Abs(gap.x);
                    var overlapY = a.halfSize.y + b.halfSize.y - Mathf.Abs(gap.y);
                    if ((bodyA == null && bodyB == null) || overlapX <= 0 || overlapY <= 0)
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    var normal = overlapX < overlapY ? new Vector2(MathF.Sign(gap.x), 0) : new Vector2(0, MathF.Sign(gap.y));
                    var push = (Vector3)(normal * MathF.Min(overlapX, overlapY));
                    if (bodyA?.bodyType == RigidbodyType2D.Dynamic)
                    {
                        a.transform.position += push;
                    }
                    else if (bodyB?.bodyType == RigidbodyType2D.Dynamic)
                    {
                        b.transform.position -= push;
                    }
                    Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, contacts = new[] { new ContactPoint2D { normal = normal } } });
                    Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, contacts = new[] { new ContactPoint2D { normal = -normal } } });
                }
            }
            touching = now;
        }
    }
}
