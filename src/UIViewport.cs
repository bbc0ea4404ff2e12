using UnityEngine;
 
/// <summary>
/// Attach to a camera to have it render the specified source camera.
/// </summary>
 
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    /// <summary>
    /// Orthographic size is fullSize times the rect's height fraction, e.g. fullSize 1 with a rect
    /// covering 0.25 of the screen height gives 0.25.
    /// </summary>
    public float fullSize = 1f;
 
    private Camera mCam;
 
    void Start ()
    {
        mCam = camera;
        if (sourceCamera == null) sourceCamera = Camera.main;
    }
 
    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            // Screen position of the transforms
            Vector3 s0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            // The rect takes its left edge from s0.x and its bottom from s1.y, so topLeft must be
            // left of and above bottomRight or the width and height go negative.
            Vector3 s1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
 
            // Calculate the rectangle in screen coordinates
            Rect sr = new Rect(s0.x / Screen.width, s1.y / Screen.height,
                (s1.x - s0.x) / Screen.width, (s0.y - s1.y) / Screen.height);
 
            // Orthographic size for this rectangle
            float os = fullSize * sr.height;
 
            // Adjust the rect and sizes if necessary -- this avoid constant camera updates
            if (sr != mCam.rect) mCam.rect = sr;
            if (mCam.orthographicSize != os) mCam.orthographicSize = os;
        }
    }
}
