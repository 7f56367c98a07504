/*
 * Extension helpers for Unity transforms, 2D box colliders and game objects: reparenting with a
 * reset local pose, setting one local position or scale axis, picking a random point in a box and
 * building a hierarchy path name.
 */
using UnityEngine;

namespace Brivabex
{
    public static class Extensions
    {
        public static void SetParentAndReset(this Transform transform, Transform parent)
        {
            // worldPositionStays false keeps local values, which are then reset to identity.
            transform.SetParent(parent, false);
            transform.localPosition = Vector3.zero;
            transform.localEulerAngles = Vector3.zero;
            transform.localScale = Vector3.one;
        }

        public static void SetLocalPositionX(this Transform transform, float x)
        {
            // localPosition returns a struct copy, so the axis is changed on the copy and written
            // back; the other setters follow the same pattern.
            var position = transform.localPosition;
            position.x = x;
            transform.localPosition = position;
        }

        public static void SetLocalPositionY(this Transform transform, float y)
        {
            var position = transform.localPosition;
            position.y = y;
            transform.localPosition = position;
        }

        public static void SetLocalPositionZ(this Transform transform, float z)
        {
            var position = transform.localPosition;
            position.z = z;
            transform.localPosition = position;
        }

        public static void SetLocalScaleX(this Transform transform, float x)
        {
            var scale = transform.localScale;
            scale.x = x;
            transform.localScale = scale;
        }

        /// <summary>
        /// Uses world-space bounds and sets z to 0, so the point lies on the z=0 plane whatever the
        /// collider's depth.
        /// </summary>
        public static Vector3 GetRandomPointInside(this BoxCollider2D box)
        {
            var bounds = box.bounds;
            return new Vector3(
                Random.Range(bounds.min.x, bounds.max.x),
                Random.Range(bounds.min.y, bounds.max.y),
                0f);
        }

        public static string GetFullName(this GameObject gameObject)
        {
            var parent = gameObject.transform.parent;
            // Recurses up to the root; e.g. Hand under Arm under Body gives Body/Arm/Hand.
            return parent == null ? gameObject.name : parent.gameObject.GetFullName() + "/" + gameObject.name;
        }
    }
}
