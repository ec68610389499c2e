// Stand-in for the EasyTouch asset: the gesture of the touch under way. No touch screen here: a drag
// sets EasyTouch.current (a test's own gesture) before calling the dragged object's handlers.
using UnityEngine;

namespace EKTouch
{
    public class Gesture
    {
        /// <summary>Where the finger is, in screen pixels.</summary>
        public Vector2 position;

        /// <summary>The screen point in the world: through the main camera, else as it is.</summary>
        public Vector3 GetTouchToWorldPoint(Vector2 screenPosition)
        {
            Camera camera = Camera.main;
            Vector3 point = new Vector3(screenPosition.x, screenPosition.y, 0);
            return camera != null ? camera.ScreenToWorldPoint(point) : point;
        }
    }

    public static class EasyTouch
    {
        /// <summary>The gesture under way, or null when no finger is down.</summary>
        public static Gesture current;
    }
}
