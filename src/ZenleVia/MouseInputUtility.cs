/*
 * Converts the mouse position to a 2D world point with the given camera, or with Camera.main when
 * none is passed, and can return the unit direction to it from a point.
 */
using UnityEngine;

namespace ZenleVia
{
    public static class MouseInputUtility
    {
        public static Vector2 GetDirectionToMouse(Vector2 origin, Camera cam = null)
        {
            cam = GetCamera(cam);

            var mousePos = (Vector2)cam.ScreenToWorldPoint(Input.mousePosition);

            var dir = mousePos - origin;
            var dirMag = dir.magnitude;
            // Dividing by the magnitude normalizes, so an offset of (3, 4) becomes (0.6, 0.8).
            dir.Set(dir.x / dirMag, dir.y / dirMag);

            return dir;
        }

        public static Vector2 GetMousePosInWorld(Camera cam = null)
        {
            cam = GetCamera(cam);
            return (Vector2)cam.ScreenToWorldPoint(Input.mousePosition);
        }

        private static Camera GetCamera(Camera cam)
        {
            if (cam == null)
                cam = Camera.main;

            return cam;
        }
    }
}
