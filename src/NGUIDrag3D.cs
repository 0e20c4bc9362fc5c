/*
 * Rotates target by dragging an NGUI widget. When autoRotate is on, it also spins the target while
 * the widget is not pressed by feeding a time-scaled rotateSpeed through the same drag handler.
 */
using UnityEngine;

public class NGUIDrag3D : MonoBehaviour
{
	public Vector2 dragScale;

	public Vector2 rotateSpeed = new Vector2(20f, 20f);

	public Transform target;

	public UIWidget uiWidget;

	public bool autoRotate;

	private bool dragging;

	public NGUIDrag3D()
	{
	}

	private void OnWidgetDrag(GameObject go, Vector2 delta)
	{
		if (this.target != null && base.enabled)
		{
			// A drag delta of (10, 0) with dragScale (0.5, 0.5) lowers yaw by 5 degrees. Storing
			// the angles in a Vector2 drops z, which is written back as 0.
			delta.Scale(this.dragScale);
			Vector2 angles = this.target.localEulerAngles;
			angles.y = angles.y - delta.x;
			angles.x = angles.x - delta.y;
			this.target.localEulerAngles = angles;
		}
	}

	private void OnWidgetPress(GameObject go, bool isPressed)
	{
		this.dragging = isPressed;
	}

	private void Start()
	{
		if (this.uiWidget == null)
		{
			this.uiWidget = base.GetComponent<UIWidget>();
		}
		// += appends, so existing listeners on the widget keep firing.
		UIEventListener.Get(this.uiWidget.gameObject).onDrag += this.OnWidgetDrag;
		UIEventListener.Get(this.uiWidget.gameObject).onPress += this.OnWidgetPress;
	}

	private void Update()
	{
		if (this.autoRotate && !this.dragging)
		{
			this.OnWidgetDrag(null, new Vector2(this.rotateSpeed.x * Time.deltaTime, this.rotateSpeed.y * Time.deltaTime));
		}
	}
}
