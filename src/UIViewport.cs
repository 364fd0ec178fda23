/*
 * Fits this camera's viewport to the screen area between two world-space markers as seen by a
 * source camera, every frame and in the editor, scaling orthographic size with the rect height.
 */
using UnityEngine;

[AddComponentMenu("NGUI/UI/Viewport Camera")]
[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
    public Camera sourceCamera;
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;

    Camera mCam;

    void Start ()
    {
        mCam = camera;

        if (sourceCamera == null)
            sourceCamera = Camera.main;
    }

    void LateUpdate ()
    {
        if (topLeft != null && bottomRight != null)
        {
            Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
            Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

            // Screen y grows upward, so the bottom-right marker sets the rect's bottom; e.g.
            // marker y of 600 and 300 on a 600-high screen give y 0.5, height 0.5 and, with
            // fullSize 1, size 0.5.
            var rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
                    (v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

            float size = fullSize * rect.height;

            if (rect != mCam.rect) mCam.rect = rect;
            if (mCam.orthographicSize != size) mCam.orthographicSize = size;
        }
    }
}
