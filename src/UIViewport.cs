using UnityEngine;

/// <summary>
/// Viewport camera sets its rect based on the position of the two specified transforms.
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

	// Use this for initialization
	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 pos = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 bl = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Screen y grows upward, so the bottom edge comes from bottomRight. With an 800x600
			// screen, topLeft at (200,450) and bottomRight at (600,150), the rect is
			// (0.25,0.25,0.5,0.5).
			Rect rect = new Rect(pos.x / Screen.width, bl.y / Screen.height, (bl.x - pos.x) / Screen.width, (pos.y - bl.y) / Screen.height);
			// Scaling by the rect height keeps world scale equal to the full view: 1 × 0.5 gives
			// 0.5.
			float newSize = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != newSize) mCam.orthographicSize = newSize;
		}
	}
}
