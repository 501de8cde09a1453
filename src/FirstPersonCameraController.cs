/*
 * Places a fixed first-person camera at the oche distance and gives it an off-centre perspective
 * projection fitted to the screen and to the area DartboardRect reserves for the board. LateUpdate
 * rebuilds the projection only when the screen size or field of view differs from the last values
 * used, and OnValidate reruns setup in the editor. ConfigureProjectionMatrix sets the field of
 * view to 11°, and the change check then stores that value.
 */
using UnityEngine;

public class FirstPersonCameraController : MonoBehaviour
{
    float configuredFOV;
    /// <summary>
    /// Starting at zero makes the first LateUpdate configure the projection for any nonzero screen
    /// size.
    /// </summary>
    Vector2 configuredScreenSize = Vector2.zero;

    Camera cam;


    #region Init 

    void Awake()
    {
        cam = GetComponent<Camera>();

        // The camera sits OcheDistance back along -z, facing +z.
        transform.position = new Vector3(0, 0, -PlayerController.OcheDistance);
        transform.rotation = Quaternion.Euler(0, 0, 0);
    }
    #endregion
    void LateUpdate()
    {
        if (configuredScreenSize.x != Screen.width || configuredScreenSize.y != Screen.height || configuredFOV != cam.fieldOfView) {
            ConfigureProjectionMatrix();
            configuredScreenSize.x = Screen.width;
            configuredScreenSize.y = Screen.height;
            configuredFOV = cam.fieldOfView;
        }
    }

    void OnValidate()
    {
        Awake();
        ConfigureProjectionMatrix();
    }

    void ConfigureProjectionMatrix()
    {
        cam.fieldOfView = 11.0f;

        // Portrait: the frustum is ±t across and off-centre vertically. For 1080×1920 the rect is
        // 1080×1380, l = 2460/1080 ≈ 2.28 and aspectHeight ≈ 1.28, so bottom ≈ -2.28t and top ≈
        // 1.28t.
        if (Screen.width < Screen.height) {//if width is limiting factor, configure top and bottom
            Rect viewRect = DartboardRect();
            float aspectHeight = viewRect.height / viewRect.width;
            float heightLimit = Screen.height - Mathf.Round(viewRect.height * 0.5f);

            float l = heightLimit * 2.0f / Screen.width;
            float t = cam.nearClipPlane * Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad) * 0.5f;
            float b = -t;

            float r = t * aspectHeight;
            float le = b * l;

            cam.projectionMatrix = PerspectiveOffCenter(b, t, le, r, cam.nearClipPlane, cam.farClipPlane);
        }else {//width is not limiting, configure left and right
            Rect viewRect = DartboardRect();
            float aspectHeight = viewRect.height / viewRect.width;
            float widthLimit = Screen.width - Mathf.Round(viewRect.width * 0.5f);

            float w = Screen.height / (widthLimit * 2.0f);
            float t = cam.nearClipPlane * Mathf.Tan(cam.fieldOfView * Mathf.Deg2Rad) * 0.5f;
            float b = -t;

            float r = t / aspectHeight;
            float le = b / w;

            cam.projectionMatrix = PerspectiveOffCenter(le, r, b, t, cam.nearClipPlane, cam.farClipPlane);
        }
    }

    /// <summary>
    /// Off-axis perspective matrix that maps the near-plane rectangle to clip space. a and b shift
    /// the centre when the sides are unequal.
    /// </summary>
    Matrix4x4 PerspectiveOffCenter(float left, float right, float bottom, float top, float near, float far)
    {
        float x = 2.0f * near / (right - left);
        float y = 2.0f * near / (top - bottom);
        float a = (right + left) / (right - left);
        float b = (top + bottom) / (top - bottom);
        float c = -(far + near) / (far - near);
        float d = -(2.0f * far * near) / (far - near);
        float e = -1.0f;
        Matrix4x4 m = new Matrix4x4();
        m [0, 0] = x;
        m [0, 1] = 0;
        m [0, 2] = a;
        m [0, 3] = 0;
        m [1, 0] = 0;
        m [1, 1] = y;
        m [1, 2] = b;
        m [1, 3] = 0;
        m [2, 0] = 0;
        m [2, 1] = 0;
        m [2, 2] = c;
        m [2, 3] = d;
        m [3, 0] = 0;
        m [3, 1] = 0;
        m [3, 2] = e;
        m [3, 3] = 0;
        return m;
    }

    /// <summary>
    /// Starts from a square on the shorter side. When the longer side exceeds it by more than half
    /// the square, the rect grows along the longer side, leaving half a square free. 1080×1920
    /// gives 1080×1380, and 1080×1500 stays 1080×1080.
    /// </summary>
    public static Rect DartboardRect()
    {
        Rect viewRect = new Rect(0, 0, 0, 0);
        if (Screen.width < Screen.height) {
            viewRect.width = Screen.width;
            viewRect.height = viewRect.width;
            float heightRatio = (Screen.height - viewRect.height) / viewRect.width;
            if (heightRatio > 0.5f) {
                viewRect.height = Screen.height - viewRect.width * 0.5f;
            }
        }else {
            viewRect.width = Screen.height;
            viewRect.height = viewRect.width;
            float widthRatio = (Screen.width - viewRect.width) / Screen.height;
            if (widthRatio > 0.5f) {
                viewRect.width = Screen.width - viewRect.height * 0.5f;
            }
        }

        return viewRect;
    }
}
