/*
 * Drives the in-battle HUD: button presses, the weapon-switch order, buying ammo and medkits with
 * coins, the fake kill ranking and the match clock. ShowPlayUI, called through the "ShowPlay"
 * message, opens the HUD and starts the ShowGameTime coroutine. That coroutine writes the elapsed
 * seconds into TimeCount, and Update compares TimeCount with the level or mission limit to
 * broadcast "showGameOver" once, guarded by canTimeOut. Most of the displayed values live in the
 * static Data and Player classes, and UpdateGameInData copies them into the labels after each
 * change.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIGameIn : MonoBehaviour
{

	public GameObject GameInUI;//游戏战斗画面

	public UISlider CameraFovSlider;//摄像机视野变化滑动条
	public GameObject PauseBtn;//暂停按钮
	public GameObject SwitchBtn;//切换武器按钮
	public GameObject SquatBtn;//茶机下蹲按钮
	public GameObject StandBtn;//茶机站立按钮
	public GameObject ReloadBtn;//换弹按钮
	public GameObject SimpleTutorial;//简单的手势教程

	public UILabel GunClipText;//枪的弹夹数
	public UILabel MedicalCountText;//药箱数据显示
	public UILabel CoinCountText;//金币数显示静态
	public UISlider BloodSlider;//主角血量滑动条
	public UILabel BloodVauleText;//主角血量显示


	public UILabel GrenadeCountText;//手雷数量显示；
	public UILabel KillCountText;//击杀数量显示
	public UISprite MedicalSprite;//药品背景
	public UISprite ClipSprite;//显示弹夹数量下面的图片
	public UISprite GrenadeSprite;//显示手雷数量下面的图片
	public UILabel TimeText;



	private float startCameraFovV;//视野滑动条的上次取值
	private Player player;
	private float timeTemp;
	/// <summary>
	/// Starts at -1 so that it matches no real frame before the first blink toggle.
	/// </summary>
	private int timeTempFrame = -1;
	private float switchWeaponTime;//切换武器的时间
	private float playGameTime;//当前游戏共花费的时间；
	public static UIGameIn instance;
	/// <summary>
	/// Whole seconds since StartShowTime, written each frame by ShowGameTime and read by Update and
	/// UseTimeToOverGame.
	/// </summary>
	public int TimeCount;
	private GameLevelData levelData;

	//_________________________________________
	public string[] Names = new string[] {"Tom", "Tony", "Jack", "Jay", "Michelle", "James", "Crystal", "George", "Matilda", "Salvatore", "Hatch", "Harry", "Hare",
		"Hanna", "Jinx", "Vayne", "Ezreal", "Goss", "Grace", "Freek", "Griggs"
	};
	public GameObject MiniMap;//小地图
	public KGFMapSystem kGFMapSystem;
	private int CountDown;//倒计时

	//_________________________________________

	private bool gunsBtnOFFAndON;
	/// <summary>
	/// Last headshot count that played the scale tween, so each new count animates only once.
	/// </summary>
	private int HeadShotTemp = 0;
	public GameObject Ranking, HeadShot, addone;
	private int NamePoint = 0;
	public GameObject[] rankings;
	public GameObject LeadRank;
	public string[] RankName = new string[9];
	public GameObject GameBeginUI;
	public UILabel HeadShotNum, KilledNum, TimeNum, UseGuns;//游戏开始时显示的数据
	public UILabel levelNum;
	public UILabel UserHeadShot;


	//复活视频系列的弹框（请求复活）
	public ShowRevive ReviveUI;
	public void ShowRevive ()
	{
		ReviveUI.Show ();
	}
	public bool canTimeOut = true;

	//复活开始
	public void ReviveVideoBack (bool b)
	{
		ReviveUI.ReviveVideoBack (b);
	}

	/// <summary>
	/// Styles the player's ranking row: ranks 1, 2 and 3 get their own label colour and sprite "r1"
	/// to "r3", and any other value resets it to white with no sprite.
	/// </summary>
	public void RushColor (int j)
	{
		if (j == 1) {
			LeadRank.transform.FindChild ("name").transform.GetComponent<UILabel> ().color = new Color32 (241, 255, 0, 255);
			LeadRank.transform.FindChild ("KillCount").transform.GetComponent<UILabel> ().color = new Color32 (241, 255, 0, 255);
			LeadRank.transform.FindChild ("id").transform.GetComponent<UILabel> ().color = new Color32 (241, 255, 0, 255);
			LeadRank.transform.FindChild ("Kill").transform.GetComponent<UILabel> ().color = new Color32 (241, 255, 0, 255);
			LeadRank.transform.FindChild ("sprite").transform.GetComponent<UISprite> ().spriteName = "r1";
		} else if (j == 2) {
			LeadRank.transform.FindChild ("name").transform.GetComponent<UILabel> ().color = new Color32 (9, 255, 0, 255);
			LeadRank.transform.FindChild ("KillCount").transform.GetComponent<UILabel> ().color = new Color32 (9, 255, 0, 255);
			LeadRank.transform.FindChild ("id").transform.GetComponent<UILabel> ().color = new Color32 (9, 255, 0, 255);
			LeadRank.transform.FindChild ("Kill").transform.GetComponent<UILabel> ().color = new Color32 (9, 255, 0, 255);
			LeadRank.transform.FindChild ("sprite").transform.GetComponent<UISprite> ().spriteName = "r2";
		} else if (j == 3) {
			LeadRank.transform.FindChild ("name").transform.GetComponent<UILabel> ().color = new Color32 (0, 139, 255, 255);
			LeadRank.transform.FindChild ("KillCount").transform.GetComponent<UILabel> ().color = new Color32 (0, 139, 255, 255);
			LeadRank.transform.FindChild ("id").transform.GetComponent<UILabel> ().color = new Color32 (0, 139, 255, 255);
			LeadRank.transform.FindChild ("Kill").transform.GetComponent<UILabel> ().color = new Color32 (0, 139, 255, 255);
			LeadRank.transform.FindChild ("sprite").transform.GetComponent<UISprite> ().spriteName = "r3";
		} else {
			LeadRank.transform.FindChild ("name").transform.GetComponent<UILabel> ().color = new Color32 (255, 255, 255, 255);
			LeadRank.transform.FindChild ("KillCount").transform.GetComponent<UILabel> ().color = new Color32 (255, 255, 255, 255);
			LeadRank.transform.FindChild ("id").transform.GetComponent<UILabel> ().color = new Color32 (255, 255, 255, 255);
			LeadRank.transform.FindChild ("Kill").transform.GetComponent<UILabel> ().color = new Color32 (255, 255, 255, 255);
			LeadRank.transform.FindChild ("sprite").transform.GetComponent<UISprite> ().spriteName = "";
		}
	}

	/// <summary>
	/// Resets the ranking to zero kills with the player first, and fills the nine other slots with
	/// names from Names. rankings must hold at least ten entries.
	/// </summary>
	public void InitRank ()
	{
		LeadRank.transform.FindChild ("name").transform.GetComponent<UILabel> ().text = "you";
		LeadRank.transform.FindChild ("KillCount").transform.GetComponent<UILabel> ().text = "0";
		LeadRank.transform.FindChild ("id").transform.GetComponent<UILabel> ().text = "1";
		RushColor (1);
		// The int overload of Random.Range excludes its upper bound, so the start index is 0 to
		// Length-2. Each slot then steps two names ahead and wraps by subtracting Length. With 21
		// names a start of 17 gives 19, then 21 wraps to 0, then 2.
		NamePoint = UnityEngine.Random.Range (0, Names.Length - 1);
		for (int i = 0; i < 9; i++) {
			NamePoint += 2;
			if (NamePoint > Names.Length - 1) {
				NamePoint = NamePoint - Names.Length;
			}
			RankName [i] = Names [NamePoint];
		}
		for (int i = 0; i < 10; i++) {
			rankings [i].transform.FindChild ("KillCount").transform.GetComponent<UILabel> ().text = "" + 0;
			if (i == 0) {
				rankings [i].transform.FindChild ("name").transform.GetComponent<UILabel> ().text = "you";
			} else {
				rankings [i].transform.FindChild ("name").transform.GetComponent<UILabel> ().text = RankName [i - 1];
			}

		}
	}

	// Use this for initialization
	void Start ()
	{
		instance = this;
        // Listeners are registered here, so ShowPlay and updatePlayData messages sent before Start
        // runs reach nothing.
        Messenger<bool>.AddListener("ShowPlay", ShowPlayUI);
		Messenger.AddListener ("updatePlayData", UpdateGameInData);
		//初始化摄像机与生命条的值
		startCameraFovV = CameraFovSlider.sliderValue;
		// Maps the slider's 0..1 value linearly onto the view angle, so 0 gives ZuiXiaoShiJiao and
		// 1 gives ZuiDaShiJiao.
		Data.ShiJiao = CameraFovSlider.sliderValue * (Data.ZuiDaShiJiao - Data.ZuiXiaoShiJiao) + Data.ZuiXiaoShiJiao;

		//提示复活视频弹框系列方法调用
		Messenger.AddListener ("ShowRevive", ShowRevive);
		Messenger<bool>.AddListener ("ReviveVideoBack", ReviveVideoBack);
	}

	// Update is called once per frame
	void Update ()
	{
		// In Level mode the level's own time limit applies. Otherwise, and also while the
		// game-over screen is showing, the mission limit RenWuXianShi applies, unless the
		// level-select screen is open.
		if (Data.MoShi == Data.Mode.Level && !UIGameOver._instance.GameOverUI.activeSelf) {	//生命模式
			if (TimeCount > 0) {
				UseTimeToOverGame ();
			}
		} else if (TimeCount > Data.RenWuXianShi && !UIMenuBase._instance.SelectLevelUI.activeSelf && canTimeOut) {
			Messenger<bool>.Broadcast ("showGameOver", false);
			canTimeOut = false;
		}

		// The lines below only keep the HUD in step during active play.
		if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY)
			return;
		// While scoping, the zoom slider takes the place of the switch and pause buttons. The
		// active-state checks make each swap happen once per change, not on every frame.
		if (Player.isSight) {
			if (!CameraFovSlider.gameObject.active) {
				CameraFovSlider.gameObject.SetActive (true);
				SwitchBtn.gameObject.SetActive (false);
				PauseBtn.gameObject.SetActive (false);
			}
		} else {		
			if (CameraFovSlider.gameObject.active) {
				CameraFovSlider.gameObject.SetActive (false);
				// In Level mode the switch button comes back only when the level allows more than
				// one gun. Guns are counted as entries equal to 1 in levelData.guns.
				if (Data.MoShi == Data.Mode.Level) {
					int gunNum = 0;
					levelData = UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1];
					for (int i = 0; i < levelData.guns.Length; i++) {
						if (levelData.guns [i] == 1) {
							gunNum++;
						}
					}

					if (gunNum <= 1) {
						SwitchBtn.gameObject.SetActive (false);
					} else {
						SwitchBtn.gameObject.SetActive (true);
					}

				} else {
					SwitchBtn.gameObject.SetActive (true);
				}
				PauseBtn.gameObject.SetActive (true);
			}				
		}
		// Each background blinks once its stock reaches zero: medkits, grenade clips while weapon
		// 11 is held, or the current gun's clips otherwise.
		SpriteColorBlink (MedicalSprite, Data.YaoXiangShu);	//药箱数目
		if (Data.ShiYongQiang == 11) {	
			SpriteColorBlink (GrenadeSprite, Data.DanHeShangXian [Data.ShiYongQiang]);	//显示弹夹数量下面的背景
		} else {						
			SpriteColorBlink (ClipSprite, Data.DanHeShangXian [Data.ShiYongQiang]);	//显示弹夹数量下面的背景
		}
	}
	//闪烁方式提醒玩家是否要点击
	public void SpriteColorBlink (UISprite ss, int count)
	{
		// Blinks only when count is zero or below. timeTemp is shared by every sprite passed in,
		// and each one passed in the frame of a toggle toggles too, so they keep one 0.5 s beat.
		if (count <= 0) {
			if (Time.time - timeTemp > 0.5f || Time.frameCount == timeTempFrame) {
				timeTemp = Time.time;
				timeTempFrame = Time.frameCount;
				if (ss.color == Color.white) {
					ss.color = Color.red;
				} else {
					ss.color = Color.white;
				}
			}
		}
	}

	void ShowPauseDelay ()
	{
		UIGamePause.instance.ShowPauseUI (true);
	}

	//游戏的战斗界面,所有按钮的事件接收
	public void GameInBtnClick (string btnname)
	{
		if ("ReloadBtn".Equals (btnname)) {
			Player.isPressedReload = true;
		} else if ("JumpBtn".Equals (btnname)) {
			Player.isPressedJump = true;
		} else if ("SlightBtn".Equals (btnname)) {
			Player.isPressedSight = true;

			// For weapons 9 and 10, the squat button is shown in place of reload when the player
			// is squatting and in sight mode. Leaving sight mode hides both.
			if (Data.ShiYongQiang <= 10 && Data.ShiYongQiang >= 9) {
				if (Player.isSight) {
					if (!player) {
						player = GameObject.Find ("_Player").GetComponent<Player> ();
					}
					SquatBtn.SetActive (player.IsSquat);
					ReloadBtn.SetActive (!player.IsSquat);
				} else {
					SquatBtn.SetActive (false);
					ReloadBtn.SetActive (false);
				}
			}

		} else if ("PauseBtn".Equals (btnname)) {
			RiseSdk.Instance.ShowAd("pause");
			// Invoke runs on scaled time, so the pause menu opens half a second after the ad call
			// only while timeScale is above zero.
			Invoke ("ShowPauseDelay", 0.5f);
		} else if ("SquatBtn".Equals (btnname)) {
			// Squat and Stand swap visibility with each other, so exactly one of the two is shown
			// after either press.
			SquatBtn.SetActive (false);
			StandBtn.SetActive (true);
			if (!player) {
				player = GameObject.Find ("_Player").GetComponent<Player> ();
			}
			if (player) {
				player.DoNoHide ();
			}
		} else if ("StandBtn".Equals (btnname)) {
			SquatBtn.SetActive (true);
			StandBtn.SetActive (false);
			if (!player) {
				player = GameObject.Find ("_Player").GetComponent<Player> ();
			}
			if (player) {
				player.DoHide ();
			}
		} else if ("SwitchBtn".Equals (btnname)) {
			// Switching is limited to once per second and is ignored after game over.
			if ((Time.time - switchWeaponTime > 1) && !Player.isGameOver) {
				if (Data.MoShi == Data.Mode.Level) {
					levelData = UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1];
					// A level with a single gun hides the button again after a switch. This covers
					// returning from the grenade, which GrenadeBtn made the button visible for.
					if (gunsBtnOFFAndON) {
						SwitchBtn.SetActive (false);
					}
				}
				switchWeaponTime = Time.time;
				SquatBtn.SetActive (false);
				StandBtn.SetActive (true);
				// The order is weapons 9–10 to 12, weapons 0–8 to DangQianJuJiQiang, and 12 to
				// DangQianJiQiang. In Level mode each target needs its guns flag: guns[0] for 12,
				// guns[1] for DangQianJiQiang, guns[2] for DangQianJuJiQiang. If the flag is 0 the
				// next weapon in the order is tried, and if both are off nothing is broadcast.
				if (Data.ShiYongQiang <= 10 && Data.ShiYongQiang >= 9) {
					if (Data.MoShi == Data.Mode.Level) {
						if (levelData.guns [0] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", 12);
						} else if (levelData.guns [0] == 0 && levelData.guns [1] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJiQiang);
						}
					} else {
						Messenger<int>.Broadcast ("switchWeapon", 12);
					}
				} else if (Data.ShiYongQiang >= 0 && Data.ShiYongQiang <= 8) {
					if (Data.MoShi == Data.Mode.Level) {
						if (levelData.guns [2] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJuJiQiang);
						} else if (levelData.guns [2] == 0 && levelData.guns [0] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", 12);
						}
					} else {
						Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJuJiQiang);
					}
				} else if (Data.ShiYongQiang == 12) {
					if (Data.MoShi == Data.Mode.Level) {
						if (levelData.guns [1] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJiQiang);
						} else if (levelData.guns [1] == 0 && levelData.guns [2] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJuJiQiang);
						}

					} else {
						Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJiQiang);
					}
				} else {
					// Covers weapon 11 (grenade) and any other index. It goes to DangQianJiQiang
					// or DangQianJuJiQiang, and on a single-gun level it falls back to whichever
					// single gun is enabled.
					if (Data.MoShi == Data.Mode.Level) {
						if (levelData.guns [1] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJiQiang);
						} else if (levelData.guns [1] == 0 && levelData.guns [2] == 1) {
							Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJuJiQiang);
						} else if (Data.ShiYongQiang == 11 && gunsBtnOFFAndON) {//当手枪被占用时，主枪默认是1或2
							if (levelData.guns [0] == 1) {
								Messenger<int>.Broadcast ("switchWeapon", 12);
							} else if (levelData.guns [1] == 1) {
								Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJiQiang);
							} else if (levelData.guns [2] == 1) {
								Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJuJiQiang);
							}
						}
					} else {
						Messenger<int>.Broadcast ("switchWeapon", Data.DangQianJiQiang);
					}
				}
				UpdateGameInData ();
			}
		} else if ("ClipBtn".Equals (btnname)) {
			// Buys five clips of the current gun. ClickBuy returns how many it could afford, which
			// may be fewer than five, and that many are added.
			int num = ClickBuy (5, Data.ZidanJiage [Data.ShiYongQiang]);	//弹夹价格
			if (num != 0) {
				Data.BaoCunZiDanJia (Data.ShiYongQiang, Data.DanHeShangXian [Data.ShiYongQiang] + num);
				UpdateGameInData ();
			}
		} else if ("MedicalBtn".Equals (btnname)) {
			// A medkit is only used below full health. It adds 40 and is capped at 100, so 75
			// becomes 115 and is clamped to 100. With no medkits the same button buys up to five.
			if (Data.YaoXiangShu > 0) {
				if (Player.CurLifeValue >= 100)
					return;
				AudioManager.instance.DrinkMedkitSound ();
				Player.CurLifeValue = Player.CurLifeValue + 40;	//每次加血加40
				if (Player.CurLifeValue > 100)
					Player.CurLifeValue = 100;
				Data.YaoXiangShu--;
				Data.BaoCunYaoXiang (Data.YaoXiangShu);
			} else {
				int num = ClickBuy (5, Data.YaoXiangJiage); //每一个药箱的价格
				if (num != 0) {
					Data.BaoCunYaoXiang (Data.YaoXiangShu + num);
				}
			}
			UpdateGameInData ();
		} else if ("okBtn".Equals (btnname)) {
			GameBeginUI.SetActive (false);
			// Restores the clock and gameplay that ShowPlayUI froze when it showed the level
			// briefing.
			Time.timeScale = 1;
        }else if("GrenadeBtn".Equals(btnname))
        {
			// The first press equips the grenade, and on a single-gun level it shows the switch
			// button as the way back. Pressing again while holding it buys one grenade clip.
			if (Data.ShiYongQiang != 11)
			{
				Messenger<int>.Broadcast ("switchWeapon", 11);
				if (gunsBtnOFFAndON) {
					SwitchBtn.SetActive (true);
				}
			} else {
				int num = ClickBuy (1, Data.ZidanJiage [11]);
				if (num != 0) {
					Data.BaoCunZiDanJia (11, Data.DanHeShangXian [11] + num);

					UpdateGameInData ();
				}
			}
        }
    }

	//更新游戏战斗画面的数据 
	public void UpdateGameInData ()
	{
		// The grenade has no clip readout; for other guns the label shows QiangZiDan over
		// DanHeShangXian for the current weapon.
		if (Data.ShiYongQiang == 11) {	//显示弹夹位置
			GunClipText.text = "" + 0;
		} else {
			GunClipText.text = "" + Data.QiangZiDan [Data.ShiYongQiang] + "/" + Data.DanHeShangXian [Data.ShiYongQiang];
		}
		MedicalCountText.text = "" + Data.YaoXiangShu;
		CoinCountText.text = "" + Data.JinBiShu;

		// Life runs 0..100, so 100 fills the slider to 1.0.
		BloodSlider.sliderValue = Player.CurLifeValue * 0.01f;
		BloodVauleText.text = "" + Player.CurLifeValue + "/100";

		// Total grenades are clips times the per-clip count plus the loose ones, so 2 clips of 3
		// plus 1 shows 7.
		GrenadeCountText.text = "" + (Data.DanHeShangXian [11] * Data.YiheZidanShu [11] + Data.QiangZiDan [11]);	//手雷显视的情况
		if (Data.MoShi == Data.Mode.Custom) {	
			// Shows how many enemies are left against the total. A headshot count of zero never
			// plays the tween.
			KillCountText.text = "" + (Data.CustomWaveShu - Data.CustomWaveJiShaShu) + "/" + (Data.CustomWaveShu);
			if (HeadShotTemp != Data.HeadShotCount && Data.HeadShotCount != 0) {
				UserHeadShot.text = "" + Data.HeadShotCount;
				TweenScalePanel1.instance.ScaleSprite ();
				HeadShotTemp = Data.HeadShotCount;
			} else {
				UserHeadShot.text = "" + Data.HeadShotCount;
			}
		} else {
			KillCountText.text = "" + (Data.RenWuJiShaShu - Data.JiShaShu) + "/" + (Data.RenWuJiShaShu);
			if (HeadShotTemp != Data.HeadShotCount && Data.HeadShotCount != 0) {
				UserHeadShot.text = "" + Data.HeadShotCount;
				TweenScalePanel1.instance.ScaleSprite ();
				HeadShotTemp = Data.HeadShotCount;
			} else {
				UserHeadShot.text = "" + Data.HeadShotCount;
			}
		}
	}

	/// <summary>
	/// Fills the level briefing from the selected level's data. CurrentSelectLevel is 1-based.
	/// </summary>
	public void InitGameBegin ()
	{
		GameLevelData levelDate = UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1];
		HeadShotNum.text = "" + levelDate.HitHeadNums;
		KilledNum.text = "" + levelDate.EnemyNums;
		levelNum.text = "" + UIMenuBase.CurrentSelectLevel;
		TimeNum.text = "" + levelDate.Times;
		// Only three gun combinations get their own text; every other combination, including any
		// two guns, falls to the last label.
		if (levelDate.guns [0] == 1 && levelDate.guns [1] == 1 && levelDate.guns [2] == 1) {
			UseGuns.text = "ALL";
		} else if (levelDate.guns [0] == 1 && levelDate.guns [1] == 0 && levelDate.guns [2] == 0) {
			UseGuns.text = "pistol";
		} else if (levelDate.guns [0] == 0 && levelDate.guns [1] == 1 && levelDate.guns [2] == 0) {
			UseGuns.text = "Submachine gun";
		} else {
			UseGuns.text = "sniper fifle";
		}
	}

	/// <summary>
	/// true opens the HUD for a new round and false closes it and stops the clock.
	/// </summary>
	public void ShowPlayUI (bool bShow)
	{

		if (bShow) {
			Data.BaoCunLingMinDu (Data.LingMinDu);
			Data.BaoCunDiRenZhiLi (Data.DiRenZhiLi);
			Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
			GameInUI.SetActive (true);
			SquatBtn.SetActive (false);
			StandBtn.SetActive (true);

			if (Data.MoShi == Data.Mode.Custom) {//自定义需求的那种模式
				TimeText.transform.parent.gameObject.SetActive (true);
				Ranking.SetActive (true);
				StartShowTime ();
			} else {//生存模式
				TimeText.transform.parent.gameObject.SetActive (true);
				Ranking.SetActive (false);
				//开始游戏倒计时等计算数据初始化
				InitGameBegin ();
				GameBeginUI.SetActive (true);
				StartShowTime ();
				// Time.time stops at timeScale 0, so the clock shown by ShowGameTime stays frozen
				// until okBtn resumes it.
				Time.timeScale = 0;
				int gunNum = 0;
				levelData = UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1];
				for (int i = 0; i < levelData.guns.Length; i++) {
					if (levelData.guns [i] == 1) {
						gunNum++;
					}
				}
				// gunsBtnOFFAndON records a level with one gun or none. GameInBtnClick reads it to
				// decide whether the switch button appears around grenade use.
				if (gunNum <= 1) {
					SwitchBtn.gameObject.SetActive (false);
					gunsBtnOFFAndON = true;
				} else {
					SwitchBtn.gameObject.SetActive (true);
					gunsBtnOFFAndON = false;
				}
			}

			//一进来就显示的教程提示
			if (Data.descCount < 1) {
				Data.saveDescCount (Data.descCount + 1);
				SimpleTutorial.SetActive (true);
				Invoke ("HideSimpleTutorial", 5.0f);
			} else {
				SimpleTutorial.SetActive (false);
			}
		} else {
			GameInUI.SetActive (false);
			StopCoroutine ("ShowGameTime");
		}

	}

	//摄像机视野调整
	public void DoCameraFovS ()
	{
		// Changes smaller than 0.05 from the last applied value are ignored. As an example, slider
		// 0.5 gives 18.5 above ZuiXiaoShiJiao.
		if (Mathf.Abs (startCameraFovV - CameraFovSlider.sliderValue) >= 0.05f) {
			Data.ShiJiao = CameraFovSlider.sliderValue * 37f + Data.ZuiXiaoShiJiao;
			startCameraFovV = CameraFovSlider.sliderValue;
			Camera.mainCamera.fov = Data.ShiJiao;
		}
	}

	//点击购买商品的方法
	public int ClickBuy (int count, int price)
	{
		int jia = count * price;
		if (Data.JinBiShu >= jia) {
			Data.BaoCunJinbiShu (Data.JinBiShu - jia);
			//人物获得分数：
			Messenger<string>.Broadcast ("showKillEnemyMsg", "+" + count + "/-" + jia + " coins");
			return count;
		} else {
			int buyCount = Data.JinBiShu / price;
			if (buyCount > 0) {
				Data.BaoCunJinbiShu (Data.JinBiShu - buyCount * price);

				//人物获得分数：
				Messenger<string>.Broadcast ("showKillEnemyMsg", "+" + buyCount + "/-" + buyCount * price + " coins");
				return buyCount;
			} else {
				Messenger<string>.Broadcast ("showMsg", "There is not enough coins." + "Price:" + price);
				return 0;
			}
		}
	}

	//隐藏掉开始简单的教程
	public void HideSimpleTutorial ()
	{
		SimpleTutorial.SetActive (false);
	}

	/// <summary>
	/// The coroutine is started by name so StopCoroutine can find it. Restarting it resets the
	/// elapsed time to zero; the results and the pause menu's Menu stop it.
	/// </summary>
	public void StartShowTime ()
	{
		playGameTime = Time.time;
		StopCoroutine ("ShowGameTime");
		StartCoroutine ("ShowGameTime");
	}

	/// <summary>
	/// Runs every frame until stopped, including while timeScale is 0. It counts down from the
	/// level's Times when that is above zero in Level mode, and counts up otherwise.
	/// </summary>
	IEnumerator ShowGameTime ()
	{
		int time = 0;
		float nextBeep = 10;
		while (true) {
			time = (int)(Time.time - playGameTime);
			TimeCount = time;
			if (Data.MoShi == Data.Mode.Level && UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1].Times > 0) {	//倒计时显示
				CountDown = (int)(UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1].Times);
				int CountDownTime = CountDown - time;
				// nextBeep starts at 10 and drops by one after each beep, so each of the last ten
				// seconds beeps once. For example, with Times = 60, the first beep comes at time = 50.
				if (CountDownTime <= 10 && CountDownTime == nextBeep && CountDownTime >= 0) {
					nextBeep--;
					AudioManager.instance.TimeDownAudio ();
				}
				// Shows minutes and seconds left. With CountDown 90 and time 25, 65 remains and
				// shows "01:05".
				TimeText.text = string.Format ("{0:00}:{1:00}", (CountDown - time) / 60, (CountDown - time) % 60);		//倒计时
				yield return null;
			} else {
				TimeText.text = string.Format ("{0:00}:{1:00}", (time / 60), time % 60);		//正计算时
				yield return null;
			}
		}
	}

	void UseTimeToOverGame ()
	{
		// A Times of 0 means the level has no time limit.
		if (UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1].Times == 0) {
			return;
		} else if (UIMenuBase._instance.gameLevelDates [UIMenuBase.CurrentSelectLevel - 1].Times <= TimeCount) {
			// The canTimeOut flag makes sure showGameOver is broadcast only once. Update's
			// time-limit branch clears the same flag, so whichever fires first wins.
			if (canTimeOut) {
				Messenger<bool>.Broadcast ("showGameOver", false);
				canTimeOut = false;
			}
		}
	}
}
