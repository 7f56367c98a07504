// Stand-in for Unity: an orthographic camera looking at a fixed 1080x1920 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                foreach (var go in World.Walk())
                {
                    if (go.tag != "MainCamera" || !go.activeInHierarchy)
                    {
                        continue;
                    }

                    var camera = go.GetComponent<Camera>();
                    if (camera != null && camera.enabled)
                    {
                        return camera;
                    }
                }

                return null;
            }
        }

        private float WorldHeight
        {
            get { return orthographicSize * 2f; }
        }

        private float WorldWidth
        {
            get { return WorldHeight * ScriptedInput.ScreenWidth / ScriptedInput.ScreenHeight; }
        }

        /// <summary>
        /// Ignores rotation and always projects orthographically, unlike Unity, which uses the
        /// camera's full matrices.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(eye.x + (position.x - 0.5f) * WorldWidth, eye.y + (position.y - 0.5f) * WorldHeight, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var eye = transform.position;
            return new Vector3(
                ((position.x - eye.x) / WorldWidth + 0.5f) * ScriptedInput.ScreenWidth,
                ((position.y - eye.y) / WorldHeight + 0.5f) * ScriptedInput.ScreenHeight,
                position.z - eye.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / ScriptedInput.ScreenWidth, position.y / ScriptedInput.ScreenHeight, position.z));
        }
    }
}
