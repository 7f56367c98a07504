// Stand-in for Unity: 2D colliders, used for tapping objects and for their bounds.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        public Bounds bounds
        {
            get
            {
                // Ignores rotation, unlike Unity, whose bounds enclose the rotated shape.
                var scale = transform.lossyScale;
                var local = LocalSize;
                var center = transform.position + new Vector3(offset.x * scale.x, offset.y * scale.y, 0f);
                return new Bounds(center, new Vector3(Math.Abs(local.x * scale.x), Math.Abs(local.y * scale.y), 0f));
            }
        }

        internal virtual Vector2 LocalSize
        {
            get { return Vector2.zero; }
        }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);

        internal override Vector2 LocalSize
        {
            get { return size; }
        }
    }
}
