using UnityEngine;

/// <summary>
/// This script makes it easy to create a picture-in-picture effect by embedding one camera's viewport into another camera.
/// You will want to use it like this:
/// 1st camera: main scene camera, depth = 0.
/// 2nd camera: render texture camera, depth = 1.
/// 3rd camera: UI camera with the viewport script attached to it, depth = 2. Make sure its viewport rect is at (0, 0, 1, 1).
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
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
		if (sourceCamera == null) sourceCamera = Camera.main;
	}
	
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// Screen y grows upward, so br.y is the bottom edge. At 800x480 with tl (200,400) and
			// br (600,160), the rect is (0.25, 0.333, 0.5, 0.5).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Orthographic size follows the viewport's height fraction, so content keeps its
			// scale.
			float fs = fullSize * rect.height;
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != fs) mCam.orthographicSize = fs;
		}
	}
}
