using UnityEngine;

/// <summary>
/// The shooter on "_Player": walks by the move stick, jumps, crouches, scopes, reloads and fires.
/// Weapon prefabs carry one only so GameController.SwitchWeapon can copy MuzzlePos, PlayerCtrl,
/// WeaponObject and Grenade from it; those are swapped on every switch, so they are read at the
/// time of use. Nothing runs in Awake, since the prefab copies are destroyed in the frame they are made.
/// </summary>
public class Player : MonoBehaviour {

	public static float ShootingInterval = 0.1f;	//射击间隔（秒）
	public static float CurLifeValue = 100;			//生命值 0–100
	public static bool isGameOver;
	public static bool isSight;						//狙击镜开着
	public static bool isPressedFire, isPressedReload, isPressedJump, isPressedSight;

	public Transform MuzzlePos;		//枪口
	public Transform PlayerCtrl;	//"PlayerController": camera, weapon, muzzle and "towardto"
	public GameObject WeaponObject;	//枪的模型
	public GameObject Grenade;		//手雷（只有11号武器）
	public bool IsSquat;			//蹲着

	private const float MoveSpeed = 4f;			// metres per second at full stick
	private const float JumpHeight = 1.2f;
	private const float JumpTime = 0.6f;		// seconds up and back down
	private const float SquatDrop = 0.8f;		// how far the PlayerController goes down when crouching
	private const float GrenadeReach = 30f;		// farthest burst point
	private const float GrenadeRadius = 5f;

	private float normalFov;		// camera fov at the start, restored when the scope goes off
	private float lastShotTime = -100;
	private float jumpStart = -1;	// Time.time the jump began, -1 on the ground
	private float jumpOffset;		// height already added by the jump

	void Start () {
		normalFov = Camera.mainCamera.fov;
	}

	/// <summary>
	/// A fresh weapon in hand. The new PlayerController arrives standing, so only IsSquat is reset.
	/// </summary>
	public void initPlay () {
		SetSight (false);
		isPressedFire = isPressedReload = isPressedJump = isPressedSight = false;
		IsSquat = false;
		AudioManager.instance.SwitchShotSound ();
		Messenger.Broadcast ("updatePlayData");
	}

	void Update () {
		JumpArc ();	// runs even after the game stops, so a jump always lands
		if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY || isGameOver)
			return;

		// Stick x strafes, y walks forward, both along where the player faces.
		Vector2 stick = GameController.instance.JoystickS.position;
		if (stick.sqrMagnitude > 0.01f) {
			transform.Translate (new Vector3 (stick.x, 0, stick.y) * MoveSpeed * Time.deltaTime);
			if (jumpStart < 0)
				AudioManager.instance.FootStepSound ();
		}

		if (isPressedJump) {
			isPressedJump = false;
			if (jumpStart < 0)
				jumpStart = Time.time;
		}

		if (isPressedSight) {
			isPressedSight = false;
			if (Data.ShiYongQiang == 9 || Data.ShiYongQiang == 10)
				SetSight (!isSight);
		}

		if (isPressedReload) {
			isPressedReload = false;
			Reload ();
		}

		if (isPressedFire && Time.time - lastShotTime >= ShootingInterval) {
			lastShotTime = Time.time;
			Fire ();
		}
	}

	// A sine arc up and back down; only the change is applied, so other moves of the player are kept.
	void JumpArc () {
		if (jumpStart < 0)
			return;
		float t = (Time.time - jumpStart) / JumpTime;
		float h = t < 1 ? Mathf.Sin (t * Mathf.PI) * JumpHeight : 0;
		Vector3 pos = transform.position;
		pos.y += h - jumpOffset;
		transform.position = pos;
		jumpOffset = h;
		if (t >= 1)
			jumpStart = -1;
	}

	void SetSight (bool on) {
		isSight = on;
		GameController.instance.SniperSight.SetActive (on);
		if (WeaponObject)
			WeaponObject.SetActive (!on);
		Camera.mainCamera.fov = on ? Data.ShiJiao : normalFov;
	}

	/// <summary>
	/// Refills the clip from a spare one. False when there is no spare or the clip is full.
	/// </summary>
	bool Reload () {
		int gun = Data.ShiYongQiang;
		if (Data.DanHeShangXian [gun] <= 0 || Data.QiangZiDan [gun] >= Data.YiheZidanShu [gun])
			return false;
		Data.QiangZiDan [gun] = Data.YiheZidanShu [gun];
		Data.BaoCunZiDanJia (gun, Data.DanHeShangXian [gun] - 1);
		GunSoundControl sound = GetComponent<GunSoundControl> ();
		if (sound.GType == Data.GunType.M3)
			sound.InsertshellSound ();	// the M3's ReloadSound plays nothing
		else
			sound.ReloadSound ();
		Messenger.Broadcast ("updatePlayData");
		return true;
	}

	void Fire () {
		int gun = Data.ShiYongQiang;
		if (Data.QiangZiDan [gun] <= 0) {
			if (!Reload ())
				AudioManager.instance.ShotEmptySound ();
			return;
		}
		Data.QiangZiDan [gun]--;
		Data.SheJiShu++;
		GetComponent<GunSoundControl> ().ShootSound ();

		// The ray from the centre of the screen decides what is hit.
		Transform cam = Camera.mainCamera.transform;
		RaycastHit hit;
		bool isHit = Physics.Raycast (cam.position, cam.forward, out hit);
		if (gun == 11) {
			bool near = isHit && hit.distance <= GrenadeReach;
			ThrowGrenade (near ? hit.point : cam.position + cam.forward * GrenadeReach);
		} else if (isHit) {
			Enemy enemy = FindEnemy (hit.collider.transform);
			if (enemy) {
				enemy.ApplyDamage (hit.collider.gameObject == enemy.Head);
				Data.SheZhongShu++;
				GameController.instance.CreateHitBodyEffect (hit.point);
			} else {
				GameController.instance.CreateHitGroundEffect (hit.point);
			}
		}
		Messenger.Broadcast ("updatePlayData");
	}

	// The Enemy on the hit object or one of its parents, or null.
	Enemy FindEnemy (Transform t) {
		for (; t; t = t.parent) {
			Enemy enemy = t.GetComponent<Enemy> ();
			if (enemy)
				return enemy;
		}
		return null;
	}

	// The grenade flies from the muzzle; live enemies near the burst point take a body hit.
	void ThrowGrenade (Vector3 burst) {
		if (Grenade)
			Instantiate (Grenade, MuzzlePos.position, MuzzlePos.rotation);
		foreach (GameObject g in GameObject.FindGameObjectsWithTag ("Gangsters")) {
			Enemy enemy = g.GetComponent<Enemy> ();
			if (enemy && Vector3.Distance (g.transform.position, burst) <= GrenadeRadius)
				enemy.ApplyDamage (false);
		}
	}

	/// <summary>
	/// 蹲下: the camera and "towardto" go lower, so low cover hides the player.
	/// </summary>
	public void DoHide () {
		if (IsSquat)
			return;
		IsSquat = true;
		PlayerCtrl.localPosition -= new Vector3 (0, SquatDrop, 0);
	}

	//站起
	public void DoNoHide () {
		if (!IsSquat)
			return;
		IsSquat = false;
		PlayerCtrl.localPosition += new Vector3 (0, SquatDrop, 0);
	}

	/// <summary>
	/// Sent by Enemy on a hit. The first death of a game offers a revive; a later one fails the level.
	/// </summary>
	public void ApplyDamage (float damage) {
		if (isGameOver)
			return;
		CurLifeValue = Mathf.Max (0, CurLifeValue - damage);
		AudioManager.instance.PlayHit ();
		Messenger.Broadcast ("updatePlayData");
		if (CurLifeValue > 0)
			return;
		isGameOver = true;
		if (ShowRevive.ReviveTimes == 0) {
			Messenger.Broadcast ("ShowRevive");
		} else {
			Messenger.Broadcast ("FailLevel");
			Messenger<bool>.Broadcast ("showGameOver", false);
		}
	}
}
