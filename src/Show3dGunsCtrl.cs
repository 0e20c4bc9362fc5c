using UnityEngine;

public class Show3dGunsCtrl : MonoBehaviour
{

	public GameObject[] Guns;
	public CameraController gun3dCameraCtrl;
	public Transform CenterObj;


	private Vector3 OriginalPostion;
	private Vector3 FullScreenPostion;

	private Vector3 startPostion;
	private Vector3 startAngle;
	private Vector3 targetPostion;
	private Vector3 targetAngle;

	private bool isFullProgress;
	private float fullProgress;

	private float Distance;
	public static Show3dGunsCtrl instance;

	void Awake ()
	{
		// First instance survives scene loads; any later copy destroys itself immediately, though
		// the rest of Awake still runs on it.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
		} else {
			DestroyImmediate (gameObject);
		}


		// All models start hidden until one is chosen by name or index.
		foreach (var item in Guns) {
			item.SetActive (false);
		}

		// The camera starts where the scene places it; full screen brings it half way in toward
		// CenterObj, on the same line.
		OriginalPostion = gun3dCameraCtrl.transform.localPosition;
		FullScreenPostion = Vector3.Lerp (CenterObj.localPosition, OriginalPostion, 0.5f);
	}

	// Update is called once per frame
	void Update ()
	{
		// The camera moves from the start pose to the target pose in half a second, then the next
		// click may start another move.
		if (isFullProgress) {
			fullProgress = Mathf.Clamp01 (fullProgress + Time.deltaTime * 2);
			gun3dCameraCtrl.transform.localPosition = Vector3.Lerp (startPostion, targetPostion, fullProgress);
			gun3dCameraCtrl.transform.localEulerAngles = new Vector3 (Mathf.LerpAngle (startAngle.x, targetAngle.x, fullProgress),
				Mathf.LerpAngle (startAngle.y, targetAngle.y, fullProgress), Mathf.LerpAngle (startAngle.z, targetAngle.z, fullProgress));
			if (fullProgress >= 1) {
				fullProgress = 0;
				isFullProgress = false;
			}
		}
	}

	public void ShowGunByName (string name)
	{
		// Exactly one model with a matching name is shown; if none matches, all end up hidden.
		foreach (var item in Guns) {
			if (item.name.Equals (name))
				item.SetActive (true);
			else
				item.SetActive (false);
		}
	}
	
	public void ShowGunById (int id)
	{
		// An id outside the array hides every model.
		for (int i = 0; i < Guns.Length; i++) {
			if (id == i) {
				Guns [i].SetActive (true);
			} else
				Guns [i].SetActive (false);
		}
	}

	public void FullScreenModel ()
	{
		// Records the start and target poses; a call while the camera is still moving does
		// nothing.
		if (isFullProgress == true)
			return;
		isFullProgress = true;

		// Enabled camera control returns toward the original pose, disabled goes toward full
		// screen; both end with zero rotation.
		if (gun3dCameraCtrl.enabled) {
			startPostion = gun3dCameraCtrl.transform.localPosition;
			startAngle = gun3dCameraCtrl.transform.localEulerAngles;
			targetPostion = OriginalPostion;
			targetAngle = Vector3.zero;

		} else {
			startPostion = gun3dCameraCtrl.transform.localPosition;
			startAngle = gun3dCameraCtrl.transform.localEulerAngles;
			targetPostion = FullScreenPostion;
			targetAngle = Vector3.zero;

		}
	}

	public void FullScreenModelCtrl ()
	{
		if (gun3dCameraCtrl.enabled) {
			gun3dCameraCtrl.enabled = false;
		} else {
			gun3dCameraCtrl.enabled = true;
		}
	}



}
