// Stand-in for Unity: converts a screen point into a point local to a RectTransform.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (Object.IsNull(rect))
            {
                return false;
            }

            var world = Object.IsNull(cam) ? new Vector3(screenPoint.x, screenPoint.y, 0f) : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
