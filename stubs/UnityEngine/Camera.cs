// The stand-in for the Unity engine: Camera, a perspective or orthographic camera that renders nothing
// but maps between world and screen as Unity does.
using System;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        // An orthographic camera sees a box orthographicSize high on each side of its axis.
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = new Color(0.19215687f, 0.3019608f, 0.4745098f, 0f);
        public RenderTexture targetTexture;

        Rect? rect;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        // The whole screen unless set.
        public Rect pixelRect
        {
            get { return rect ?? new Rect(0f, 0f, Screen.width, Screen.height); }
            set { rect = value; }
        }

        // Nothing is drawn.
        public void Render()
        {
        }

        // Half the view's height and width at distance 1 (orthographic: at any distance).
        Vector2 HalfView()
        {
            Rect r = pixelRect;
            float h = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * r.width / r.height, h);
        }

        // x, y in pixels; z the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Vector2 half = HalfView();
            Rect r = pixelRect;
            float depth = orthographic ? 1f : local.z;
            float x = local.x / (depth * half.x), y = local.y / (depth * half.y);
            return new Vector3(r.x + (x + 1f) * 0.5f * r.width, r.y + (y + 1f) * 0.5f * r.height, local.z);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 local = ViewDirection(position);
            if (orthographic)
                return transform.position + transform.rotation * new Vector3(local.x, local.y, position.z);
            return transform.position + transform.rotation * local * position.z;
        }

        // From the near plane through the pixel.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = ViewDirection(position);
            Vector3 direction = transform.rotation * local;
            return new Ray(transform.position + direction * nearClipPlane, direction);
        }

        // The direction through a pixel in the camera's own space, with z = 1.
        Vector3 ViewDirection(Vector3 position)
        {
            Rect r = pixelRect;
            Vector2 half = HalfView();
            float x = (position.x - r.x) / r.width * 2f - 1f, y = (position.y - r.y) / r.height * 2f - 1f;
            return new Vector3(x * half.x, y * half.y, 1f);
        }
    }
}
