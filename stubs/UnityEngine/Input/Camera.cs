// Engine stand-in: an orthographic camera at its transform position (rotation ignored).
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public static Camera main
        {
            get
            {
                return EngineHost.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.gameObject.tag == "MainCamera");
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            // This stub maps across the whole screen, while Unity maps through the camera's own
            // viewport rectangle, which can be smaller.
            float pixelsPerUnit = Screen.height / (2f * orthographicSize);
            return new Vector3(
                (position.x - origin.x) * pixelsPerUnit + Screen.width / 2f,
                (position.y - origin.y) * pixelsPerUnit + Screen.height / 2f,
                position.z - origin.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 origin = transform.position;
            float unitsPerPixel = 2f * orthographicSize / Screen.height;
            return new Vector3(
                origin.x + (position.x - Screen.width / 2f) * unitsPerPixel,
                origin.y + (position.y - Screen.height / 2f) * unitsPerPixel,
                origin.z + position.z);
        }
    }
}
