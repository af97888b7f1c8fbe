// Stand-in for the Unity engine's colliders. There is no physics: a collider keeps its box, which
// the touch stand-in uses to find what a finger is on.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField] bool colliderEnabled = true;

        public bool enabled
        {
            get { return colliderEnabled; }
            set { colliderEnabled = value; }
        }
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 center { get; set; }
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
    }

    public class Collider2D : Behaviour
    {
        [field: SerializeField] public Vector2 offset { get; set; }

        /// <summary>True when the world point is inside the collider's box.</summary>
        public virtual bool OverlapPoint(Vector2 point) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        [field: SerializeField] public Vector2 size { get; set; } = Vector2.one;

        public override bool OverlapPoint(Vector2 point)
        {
            var scale = transform.lossyScale;
            var center = (Vector2)transform.TransformPoint(offset);
            return Mathf.Abs(point.x - center.x) <= Mathf.Abs(size.x * scale.x) / 2f
                && Mathf.Abs(point.y - center.y) <= Mathf.Abs(size.y * scale.y) / 2f;
        }
    }
}
