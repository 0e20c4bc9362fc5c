/*
 * Scene controller for the shooter that keeps static handles to the current player and its
 * controller transform, records touch and mouse press and release points in Data, and handles the
 * switchWeapon, startGame and FailLevel messages. StartGame clears leftover objects, places the
 * player, picks the starting weapon, resets life and rank state and has EnemyManager create
 * enemies. SwitchWeapon instantiates the weapon prefab, copies its parts and sounds onto the
 * existing player, moves over its PlayerController and destroys the rest. Update then finds the
 * replaced transforms again and restores the saved rotation.
 */
using UnityEngine;


public class GameController : MonoBehaviour {

	public GameObject HitGroundEff;
	public GameObject HitEBodyEff;
	
    public Transform LineEffectTran;
    public GameObject SniperSight;

    public Joystick JoystickS;
    public GUITexture AimTexture1;
    public GUITexture AimTexture2;
    public GameObject[] WeaponPrefabs;
    /// <summary>
    /// Controller rotation saved by SwitchWeapon, which Update applies to the controller it finds
    /// after a swap.
    /// </summary>
    private Quaternion playerRotation;
    public static Transform PlayerTran;
    public static Transform playerController;
    public static bool IsSwitchWeapon;
    public static GameController instance;

    public GameObject playController;
    
    void Start() {
		instance = this;
        
        PlayerTran = GameObject.Find("_Player").transform;
        Messenger<int>.AddListener("switchWeapon", SwitchWeapon);
        Messenger.AddListener("startGame", StartGame);
        Messenger.AddListener("FailLevel", FailLevel);
       
     
        // Keeps this object at the main camera's position; Update and SwitchWeapon repeat this
        // after a swap.
        this.transform.position = Camera.mainCamera.transform.position;
	}
	
	void Update() {
        
        // After SwitchWeapon destroys the old controller, Unity's null check treats the static as
        // missing, so the next frame finds it again by name and applies the rotation saved before
        // the swap.
        if (!playerController)
        {
            playerController = GameObject.Find("PlayerController").transform;
            playerController.rotation = playerRotation;
        }
        if (!PlayerTran)
        {
            // PlayerTran likewise points at the destroyed weapon clone after a swap, so it is
            // found again as _Player.
            PlayerTran = GameObject.Find("_Player").transform;
            this.transform.position = Camera.mainCamera.transform.position;
        }

        UpDownPos();
	}


    void UpDownPos()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // AnXiaDian holds the press point while a finger or mouse button is down and is
                // zeroed on release, when the release point goes to TaiQiDian.
                Data.AnXiaDian = touch.position;
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Data.AnXiaDian.x = Data.AnXiaDian.y = 0;
                Data.TaiQiDian = touch.position;
            }
        }

        //测试
        if (Input.GetMouseButtonDown(0))
        {
            // The mouse branch repeats the touch logic, so press tracking also works with a mouse.
            Data.AnXiaDian = Input.mousePosition;
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                Data.AnXiaDian.x = Data.AnXiaDian.y = 0;
                Data.TaiQiDian = Input.mousePosition;
            }
        }
    }


	public void SwitchWeapon(int index) {

        IsSwitchWeapon = true;

        // FailLevel sends 13; this index leaves the selected weapon in Data.ShiYongQiang and skips
        // initPlay below.
        if (index != 13)
        {
            Data.ShiYongQiang = index;
        }

       
        
        // Fire interval by index: 1 gives 0.08, 2 gives 1.3, 12 gives 0.15, and any other 0.1.
        if (index != 1)
        {
            if (index != 2)
            {
                if (index != 12)
                {
                    Player.ShootingInterval = 0.1f;
                }else{
                    Player.ShootingInterval = 0.15f;
                }
            }
            else
            {
                Player.ShootingInterval = 1.3f;
            }
        }
        else
        {
            Player.ShootingInterval = 0.08f;
        }

        GameObject curPlayer = GameObject.Find("_Player");
        playerController = GameObject.Find("PlayerController").transform;
        Transform curController = playerController.transform;
        Vector3 euler = playerController.eulerAngles;


        
        JoystickEvent.XAngle = 0;
        JoystickEvent.YAngle = 0;
        curController.eulerAngles = euler;
		// The prefab is created at the current player pose; it serves only as a source of parts
		// and is destroyed below.
		GameObject obj = Instantiate(WeaponPrefabs[index], PlayerTran.position, PlayerTran.rotation) as GameObject;
        obj.transform.parent = curPlayer.transform.parent; ;
        PlayerTran = obj.transform;
        // Saved before the old controller is destroyed, so Update can apply it to the replacement.
        playerRotation = playerController.rotation;


		///////赋值
		Player player = curPlayer.GetComponent<Player>();
        Player newPlayer = obj.GetComponent<Player>();
        // The existing _Player object is kept and takes the new weapon's muzzle, controller and
        // model references.
        player.MuzzlePos = newPlayer.MuzzlePos;
        player.PlayerCtrl = newPlayer.PlayerCtrl;
        player.WeaponObject = newPlayer.WeaponObject;

        // Only index 11 carries a grenade; every other index clears it.
        if (index == 11)
        {
            player.Grenade = newPlayer.Grenade;
        }
        else
        {
            player.Grenade = null;
        }


        // Index 11 keeps the previous weapon's sound settings.
        if (index != 11)
        {
            GunSoundControl playerSound = curPlayer.GetComponent<GunSoundControl>();
            GunSoundControl newplayerSound = obj.GetComponent<GunSoundControl>();
            playerSound.GType = newplayerSound.GType;
            playerSound.ShootAudioClip = newplayerSound.ShootAudioClip;
            playerSound.ClipInAudioClip = newplayerSound.ClipInAudioClip;
            playerSound.ClipOutAudioClip = newplayerSound.ClipOutAudioClip;
            playerSound.BoltpullAudioClip = newplayerSound.BoltpullAudioClip;
            playerSound.BoltslapAudioClip = newplayerSound.BoltslapAudioClip;
            playerSound.ReadyAudioClip = newplayerSound.ReadyAudioClip;
            playerSound.InsertShellAudioClip = newplayerSound.InsertShellAudioClip;
            playerSound.DeployAudioClip = newplayerSound.DeployAudioClip;
        }

		// The prefab's PlayerController child is moved under the old controller's parent before
		// the old controller and the clone are destroyed, so it survives as the new controller.
		obj.transform.Find("PlayerController").transform.parent = playerController.parent;
		
		Destroy(playerController.gameObject);
		Destroy(obj);
		//初始化玩家的生命值、护盾等
        if (index != 13)
        {
            curPlayer.GetComponent<Player>().initPlay();
        }
        
        //若当前武器没有子弹
        if ( Data.QiangZiDan[Data.ShiYongQiang] == 0 && Data.DanHeShangXian[Data.ShiYongQiang] > 0)
        {
        
            // An empty magazine is refilled from one spare, e.g. 0 bullets and 3 spares become one
            // full magazine and 2 spares, with the new count saved through BaoCunZiDanJia.
            Data.QiangZiDan[Data.ShiYongQiang] = Data.YiheZidanShu[Data.ShiYongQiang];
            Data.BaoCunZiDanJia(Data.ShiYongQiang, Data.DanHeShangXian[Data.ShiYongQiang] - 1);
        }

	    this.transform.position = Camera.mainCamera.transform.position;
        IsSwitchWeapon = false;
	}

	
	//从场景中随机取出player的初始位置
	public void SetPlayerPosition(){
		GameObject[] agunner = GameObject.FindGameObjectsWithTag("PlayerPos");
		// Integer Random.Range excludes its upper bound, so any PlayerPos object can be picked.
		GameObject p = agunner[Random.Range(0, agunner.Length)];
		PlayerTran.position = p.transform.position;
		PlayerTran.rotation = p.transform.rotation;
		
		playerController.rotation = PlayerTran.rotation;
	}

    /// <summary>
    /// Destroys corpses, live enemies and objects tagged Medical before a new session.
    /// </summary>
    private void ClearEnemys()
    {
        GameObject[] deathAgunner = GameObject.FindGameObjectsWithTag("GangstersDeath");
        for (int i = 0; i < deathAgunner.Length; i++)
        {
            Destroy(deathAgunner[i]);
        }
        
        deathAgunner = GameObject.FindGameObjectsWithTag("Gangsters");
        for (int i = 0; i < deathAgunner.Length; i++)
        {
            Destroy(deathAgunner[i]);
        }

        deathAgunner = GameObject.FindGameObjectsWithTag("Medical");
        for (int i = 0; i < deathAgunner.Length; i++)
        {
            Destroy(deathAgunner[i]);
        }
    }




    private void StartGame()
    {

        RiseSdk.Instance.CloseBanner();

        
        ClearEnemys();
        // The player is placed before the weapon switch, because SwitchWeapon instantiates the
        // weapon at PlayerTran's pose.
        SetPlayerPosition();



        if (Data.MoShi == Data.Mode.Level)
        {
            
            //若只有一种武器，则切换到该武器，如双枪等
            int gunSolution = 0,gunNum = 0;
            // guns holds one flag per weapon class (indexes 0, 1 and 2 map to the choices below);
            // a value of 1 marks a class allowed, and gunNum ends as the last allowed index.
            GameLevelData gameLevelData = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1];
            for (int i = 0; i < gameLevelData.guns.Length; i++ )
            {
                if (gameLevelData.guns[i] == 1)
                {
                    gunSolution += 1;
                    gunNum = i;
                }
            }


            // With at most one allowed class the level forces it; when none is allowed gunNum
            // stays 0, so index 12 is used.
            if (gunSolution <= 1)
            {

                //这里应该切换到gunNum所表示的武器上
                if (gunNum == 0)
                {
                    //切换到冲锋枪
                    SwitchWeapon(12);
                }
                else if (gunNum == 1)
                {
                    //切换到当前机枪枪类中默认武器
                    SwitchWeapon(Data.DangQianJiQiang);
                }
                else if (gunNum == 2)
                {
                    //切换到当前狙击枪类中默认武器
                    SwitchWeapon(Data.DangQianJuJiQiang);
                }
            }
            else
            {
                SwitchWeapon(Data.ShiYongQiang);
            }
        }
        else
        {
            SwitchWeapon(Data.ShiYongQiang);
        }



        ShowRevive.ReviveTimes = 0;
        Player.CurLifeValue = 100;
        Player.isGameOver = false;
        // Enemies are created only after life, revive count and game-over state are reset.
        EnemyManager.instance.CreateEnemy();

        UIGameIn.instance.TimeCount = 0;
        UIGameIn.instance.canTimeOut = true;
        //排行榜清空
        Enemy.Datas = new int[10];
        Enemy.MinEnemy = 0;
        // Enemy.Datas was replaced with ten zeroed entries above, so the rank view starts empty.
        UIGameIn.instance.InitRank();



        // Set from the first custom wave in every mode; in Custom mode CreateOneWaveEnemy
        // overwrites it for each wave.
        Data.CustomWaveShu = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[0];


        UIGameIn.instance.MiniMap.SetActive(true);
        UIGameIn.instance.HeadShot.SetActive(false);
        UIGameIn.instance.addone.SetActive(false);
        UIGameIn.instance.UserHeadShot.text = string.Empty + 0;
    }



    public void FailLevel()
    {
        // Goes through the same message as other switches; SwitchWeapon shows how index 13
        // differs.
        Messenger<int>.Broadcast("switchWeapon", 13);
        Messenger<string, int>.Broadcast("PopMsg", "Sorry! You Lost.", 2);
        
    }


    /// <summary>
    /// coins must be an integer string, since int.Parse throws otherwise; the amount is added to
    /// JinBiShu and saved through BaoCunJinbiShu.
    /// </summary>
    public void AddPointsByAds(string coins)
    {
        Data.ZongShaRenShu = 0;
        Data.ZengJiaZongJiShaShu(0);
        //金币
        Data.BaoCunJinbiShu(Data.JinBiShu + int.Parse(coins));
        Messenger<string>.Broadcast("showMsg", "Get " + coins + " coins");
        Messenger.Broadcast("updateStoreData");
    }	


    public void CreateHitGroundEffect(Vector3 point)
    {
        // Hit effects take the camera's rotation, so they face the same way as the view.
        Instantiate(HitGroundEff, point, Camera.mainCamera.transform.rotation);

    }

    public void CreateHitBodyEffect(Vector3 point)
    {
        Instantiate(HitEBodyEff, point, Camera.mainCamera.transform.rotation);
    }





}
