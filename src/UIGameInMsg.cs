/*
 * Shows three short-lived HUD items in response to Messenger events registered in Start: an enemy
 * health slider, a rising kill message and a sliding wave tip. Each show handler records Time.time
 * and sets a flag. Update hides each item once its timeout passes (2, 1.5 and 5 seconds), or at
 * once when the game state leaves GAME_PLAY, and moves the message and wave text until then. The
 * wave tip also flips between green and red through a self-rescheduling Invoke chain that ends
 * once its flag clears.
 */
using UnityEngine;

public class UIGameInMsg : MonoBehaviour {
	public UISlider EBloodSlider;
	public UILabel EMsgText;
	
	public UILabel WaveText;
	
	private float showBloodTime;
	private float showMsgTime;
	private float showWaveTime;
	
	private bool isShowBlood;
	private bool isShowMsg;
	private bool isShowWave;
	
	private Vector3 startMsgPos;
	private Vector3 startWavePos;
	
	/// <summary>
	/// Speeds are scaled from a 800x480 layout in Start, so at 960 pixels high the message rises
	/// 200 units per second.
	/// </summary>
	private Vector3 moveVec3;
	private Vector3 moveWave;
	
	// Use this for initialization
	void Start () {
		Messenger<float>.AddListener("showEnemyBlood",ShowEnemyBlood);
		Messenger<string>.AddListener("showKillEnemyMsg",showKillEnemyMsg);
		Messenger<string>.AddListener("showWave",ShowWaveTips);
		
		// Start positions are captured once, so each new message or tip resets to them before
		// moving again.
		startMsgPos = EMsgText.transform.position;
		startWavePos = WaveText.transform.position;
		
		moveVec3 = new Vector3(0,100*Screen.height/480f,0);
		moveWave = new Vector3(480*Screen.width/800f,0,0);
	}
	
	// Update is called once per frame
	void Update () {
		// Outside play every shown item is hidden and the timers are skipped; clearing the flags
		// also lets the colour chain end on its next call.
		if(Data.YouxiZhuangTai != Data.GState.GAME_PLAY){
			if(isShowBlood){
				EBloodSlider.gameObject.SetActive(false);
				isShowBlood = false;
			}
			if(isShowMsg){
				EMsgText.gameObject.SetActive(false);
				isShowMsg = false;
			}
			if(isShowWave){
				WaveText.gameObject.SetActive(false);
				isShowWave = false;
			}
			return;
		}
		
		if(isShowBlood){
			if(Time.time - showBloodTime > 2.0f){
				EBloodSlider.gameObject.SetActive(false);
				isShowBlood = false;
			}
		}
		
		if(isShowMsg){
			if(Time.time - showMsgTime > 1.5f){
				EMsgText.gameObject.SetActive(false);
				isShowMsg = false;
			}else{
				if(EMsgText.gameObject.active){
					EMsgText.transform.Translate(moveVec3*Time.deltaTime);
				}
			}
		}
		
		if(isShowWave){
			if(Time.time - showWaveTime > 5.0f){
				WaveText.gameObject.SetActive(false);
				isShowWave = false;
			}else{
				WaveText.transform.Translate(moveWave*Time.deltaTime);
			}
		}
	}
	
	public void ShowEnemyBlood(float val){
		// Zero hides the slider without touching the timer or flag; any other value shows it for 2
		// seconds from now.
		if(val == 0f){
			EBloodSlider.gameObject.SetActive(false);
		}else{
			EBloodSlider.gameObject.SetActive(true);
			
			EBloodSlider.sliderValue = val;
			showBloodTime = Time.time;
			isShowBlood = true;
		}
	}
	
	public void showKillEnemyMsg(string msg){
		EMsgText.gameObject.SetActive(true);
		EMsgText.transform.position = startMsgPos;
		EMsgText.text = msg;
		showMsgTime = Time.time;
		isShowMsg = true;
	}
	
	public void ChangeWaveColor(){
		if(WaveText.color == Color.green){
			WaveText.color = Color.red;
		}else{
			WaveText.color = Color.green;
		}
		
		// While the tip is shown this flips every 0.3 seconds; once Update clears the flag, the
		// next call hides the text and schedules nothing more.
		if(isShowWave){
			Invoke("ChangeWaveColor",0.3f);
		}else{
			WaveText.gameObject.SetActive(false);
		}
	}
	
	public void ShowWaveTips(string str){
		WaveText.text = str;
		WaveText.gameObject.transform.position = startWavePos;
		isShowWave = true;
		showWaveTime = Time.time;
		
		WaveText.gameObject.SetActive(true);
		
		// A chain still scheduled from an earlier tip is dropped, so one chain flips the colour.
		CancelInvoke("ChangeWaveColor");
		Invoke("ChangeWaveColor",0.3f);
	}
}
