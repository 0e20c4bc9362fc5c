/*
 * Orbits this object around target using mouse drag, one-finger drag and two-finger pinch. Input
 * builds cursorVelocity, which yaws about world up, pitches about local x and decays by dampening
 * each frame. Pinch and cursorVelocity.z move targetDistance, and distance eases toward it. Every
 * frame the position is rebuilt as the rotation applied to a backward offset plus the target
 * position, even when canMove is off.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Transform target;

	public Vector3[] cameraOrbitPositions;

	public Vector3 cursorVelocity;

	public Vector3 cursorSpeed;

	public float targetDistance;

	public float distance;

	public float minDistance;

	public float maxDistance;

	public float zoomSpeed = 10f;

	public float _pinchDist;

	public Vector2 dampening;

	public bool canMove;

	public bool displayPlate;

	public bool displayTire;

	private Quaternion tireRotation;

	private Quaternion initialRotation;

	private Transform _transform;

	private Quaternion plateRotation;

	private Vector3 lastMousePos = Vector3.zero;

	public CameraController()
	{
	}

	private void Start()
	{
		this._transform = base.transform;
		this.initialRotation = this._transform.rotation;
	}

	private void Update()
	{
		if (this.canMove)
		{
			if (Input.touchCount == 0 && Input.GetMouseButton(0))
			{
				Vector3 mouseDelta = Input.mousePosition - this.lastMousePos;
				this.cursorVelocity.x = this.cursorVelocity.x + (mouseDelta.x * this.cursorSpeed.x) * 0.2f;
				this.cursorVelocity.y = this.cursorVelocity.y - (mouseDelta.y * this.cursorSpeed.y) * 0.2f;
			}
			if (Input.touchCount == 1)
			{
				this.cursorVelocity.x = this.cursorVelocity.x + (Input.GetTouch(0).deltaPosition.x * this.cursorSpeed.x) * 0.2f;
				this.cursorVelocity.y = this.cursorVelocity.y - (Input.GetTouch(0).deltaPosition.y * this.cursorSpeed.y) * 0.2f;
			}
			// _pinchDist zero means no pinch is in progress, so the first two-finger frame only
			// records the baseline spread.
			if (Input.touchCount != 2)
			{
				this._pinchDist = 0f;
			}
			else
			{
				if (this._pinchDist == 0f)
				{
					this._pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				}
				else
				{
					// Spreading the fingers zooms in: a spread going from 200 to 220 px with
					// cursorSpeed.z 1 adds (200-220)*0.01 = -0.2 to targetDistance.
					this.targetDistance = this.targetDistance + (this._pinchDist - Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position)) * 0.01f * this.cursorSpeed.z;
					this._pinchDist = Vector2.Distance(Input.GetTouch(0).position, Input.GetTouch(1).position);
				}
				if (this.targetDistance < this.minDistance)
				{
					this.targetDistance = this.minDistance;
				}
				else if (this.targetDistance > this.maxDistance)
				{
					this.targetDistance = this.maxDistance;
				}
			}
			this._transform.Rotate(new Vector3(0f, this.cursorVelocity.x * Time.deltaTime, 0f), Space.World);
			// eulerAngles.x is read in 0 to 360, so a pitch step applies only while the result
			// stays strictly between 0 and 60 degrees.
			if (this._transform.eulerAngles.x + this.cursorVelocity.y * Time.deltaTime < 60f && this._transform.eulerAngles.x + this.cursorVelocity.y * Time.deltaTime > 0f)
			{
				this._transform.Rotate(new Vector3(this.cursorVelocity.y * Time.deltaTime, 0f, 0f), Space.Self);
			}
			this.targetDistance = Mathf.Clamp(this.targetDistance + this.cursorVelocity.z, this.minDistance, this.maxDistance);
			// Moves a fixed share of the remaining gap each frame: deltaTime 0.016 with zoomSpeed
			// 10 closes 16 percent of it.
			this.distance = Mathf.Lerp(this.distance, this.targetDistance, Time.deltaTime * this.zoomSpeed);
		}
		this.cursorVelocity.x = Mathf.Lerp(this.cursorVelocity.x, 0f, Time.deltaTime * this.dampening.x);
		this.cursorVelocity.y = Mathf.Lerp(this.cursorVelocity.y, 0f, Time.deltaTime * this.dampening.y);
		// Equals 0.5*(1-cos(pi*a)), where a is the absolute dot of the camera's forward and world
		// x. It is 0 when facing along z, 0.5 at a=0.5 and 1 when looking along x.
		float pullBack = -0.5f * (Mathf.Cos(3.141593f * Mathf.Abs(Vector3.Dot(base.camera.transform.forward, Vector3.right))) - 1f);
		this._transform.position = this._transform.rotation * new Vector3(0f, 0f, -this.distance - pullBack) + this.target.position;
		this.cursorVelocity.z = 0f;
		this.lastMousePos = Input.mousePosition;
	}
}
