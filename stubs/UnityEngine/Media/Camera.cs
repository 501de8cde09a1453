// Stand-in for the Unity engine: the camera and its perspective projection maths.

namespace UnityEngine
{
    /// <summary>A perspective camera looking along its transform's +Z. Screen conversions use
    /// projectionMatrix: the one the game set, else one built from fieldOfView (vertical,
    /// degrees), aspect and the clip planes.</summary>
    public class Camera : Behaviour
    {
        float aspect_;
        bool aspectSet;
        Matrix4x4 projection_;
        bool projectionSet;

        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture;

        /// <summary>The first active, enabled camera tagged "MainCamera", or null.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>Width over height: the value set, else that of the pixel rect (the screen, or
        /// the target texture, times rect).</summary>
        public float aspect
        {
            get
            {
                Rect pixels = PixelRect();
                return aspectSet ? aspect_ : pixels.width / Mathf.Max(pixels.height, 1f);
            }
            set
            {
                aspect_ = value;
                aspectSet = true;
            }
        }

        /// <summary>Once set, kept (fieldOfView and aspect no longer change it), as in Unity.</summary>
        public Matrix4x4 projectionMatrix
        {
            get { return projectionSet ? projection_ : Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane); }
            set
            {
                projection_ = value;
                projectionSet = true;
            }
        }

        /// <summary>World to camera space (right-handed, the camera looking along -z).</summary>
        Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Matrix4x4 world = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * world.inverse;
            }
        }

        /// <summary>A ray from the near plane through the screen point (pixels, origin bottom left).</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            Matrix4x4 toWorld = (projectionMatrix * worldToCameraMatrix).inverse;
            Vector2 ndc = ScreenToNdc(position);
            Vector3 near = Unproject(toWorld, new Vector4(ndc.x, ndc.y, -1f, 1f));
            Vector3 far = Unproject(toWorld, new Vector4(ndc.x, ndc.y, 1f, 1f));
            return new Ray(near, (far - near).normalized);
        }

        /// <summary>The world point under the screen point at position.z world units in front of
        /// the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 ndc = ScreenToNdc(position);
            Vector3 near = Unproject(projectionMatrix.inverse, new Vector4(ndc.x, ndc.y, -1f, 1f));
            Vector3 view = Mathf.Abs(near.z) > 1e-12f ? near * (position.z / -near.z) : near;
            return worldToCameraMatrix.inverse.MultiplyPoint(view);
        }

        /// <summary>Pixels (origin bottom left); z is the distance in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 view = worldToCameraMatrix.MultiplyPoint(position);
            Vector4 clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            float w = Mathf.Abs(clip.w) > 1e-12f ? clip.w : 1e-12f;
            Rect pixels = PixelRect();
            return new Vector3(
                pixels.x + (clip.x / w + 1f) * 0.5f * pixels.width,
                pixels.y + (clip.y / w + 1f) * 0.5f * pixels.height,
                -view.z);
        }

        Rect PixelRect()
        {
            float width = targetTexture != null ? targetTexture.width : Screen.width;
            float height = targetTexture != null ? targetTexture.height : Screen.height;
            return new Rect(rect.x * width, rect.y * height, rect.width * width, rect.height * height);
        }

        Vector2 ScreenToNdc(Vector3 position)
        {
            Rect pixels = PixelRect();
            return new Vector2(
                (position.x - pixels.x) / Mathf.Max(pixels.width, 1f) * 2f - 1f,
                (position.y - pixels.y) / Mathf.Max(pixels.height, 1f) * 2f - 1f);
        }

        static Vector3 Unproject(Matrix4x4 m, Vector4 p)
        {
            Vector4 r = m * p;
            float w = Mathf.Abs(r.w) > 1e-12f ? r.w : 1e-12f;
            return new Vector3(r.x / w, r.y / w, r.z / w);
        }
    }
}
