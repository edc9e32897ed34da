// Stand-in for Unity's 2D colliders, Rigidbody2D and Collision2D: shapes for queries and bodies that keep what is set; nothing simulates.

namespace UnityEngine
{
    public enum CapsuleDirection2D { Vertical = 0, Horizontal = 1 }
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyInterpolation2D { None = 0 }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody { get { return GetComponentInParent<Rigidbody2D>(); } }

        protected Vector2 Center { get { return transform.TransformPoint(offset); } }
        protected Vector2 Scale { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        protected Vector2 ToLocal(Vector2 p)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (new Vector3(p.x, p.y, 0f) - new Vector3(Center.x, Center.y, 0f));
            return new Vector2(l.x, l.y);
        }

        public abstract bool OverlapPoint(Vector2 point);
        internal abstract float DistanceTo(Vector2 point);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        float WorldRadius { get { return radius * Mathf.Max(Scale.x, Scale.y); } }
        public override bool OverlapPoint(Vector2 point) { return (point - Center).magnitude <= WorldRadius; }
        internal override float DistanceTo(Vector2 point) { return Mathf.Max(0f, (point - Center).magnitude - WorldRadius); }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        Vector2 Half { get { return new Vector2(size.x * Scale.x / 2f, size.y * Scale.y / 2f); } }
        public override bool OverlapPoint(Vector2 point) { Vector2 l = ToLocal(point); return Mathf.Abs(l.x) <= Half.x && Mathf.Abs(l.y) <= Half.y; }
        internal override float DistanceTo(Vector2 point)
        {
            Vector2 l = ToLocal(point);
            float dx = Mathf.Max(0f, Mathf.Abs(l.x) - Half.x), dy = Mathf.Max(0f, Mathf.Abs(l.y) - Half.y);
            return Mathf.Sqrt(dx * dx + dy * dy);
        }
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public CapsuleDirection2D direction { get; set; }
        internal override float DistanceTo(Vector2 point)
        {
            Vector2 l = ToLocal(point);
            Vector2 half = new Vector2(size.x * Scale.x / 2f, size.y * Scale.y / 2f);
            float r = direction == CapsuleDirection2D.Vertical ? half.x : half.y;
            Vector2 segment = direction == CapsuleDirection2D.Vertical ? new Vector2(0f, Mathf.Max(0f, half.y - r)) : new Vector2(Mathf.Max(0f, half.x - r), 0f);
            Vector2 closest = new Vector2(Mathf.Clamp(l.x, -segment.x, segment.x), Mathf.Clamp(l.y, -segment.y, segment.y));
            return Mathf.Max(0f, (l - closest).magnitude - r);
        }
        public override bool OverlapPoint(Vector2 point) { return DistanceTo(point) <= 0f; }
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Holds only what is set or what an impulse adds; nothing moves the body or damps the
        /// value, unlike Unity, where the physics step integrates it.
        /// </summary>
        public Vector2 velocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get { return bodyType == RigidbodyType2D.Kinematic; } set { bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; } }
        public float mass { get; set; } = 1f;
        public RigidbodyInterpolation2D interpolation { get; set; }
        /// <summary>The forces added since the host last read them (nothing integrates them).</summary>
        public Vector2 accumulatedForce { get; set; }
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }

        public void AddForce(Vector2 force) { AddForce(force, ForceMode2D.Force); }
        /// <summary>
        /// A force in Force mode only adds to accumulatedForce and never changes velocity here,
        /// unlike Unity, which applies it over the next physics step.
        /// </summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            accumulatedForce += force;
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; set; }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Vector2 relativeVelocity { get; set; }
    }
}
