/*
 * Runs a revive countdown panel. While it is enabled, a slider drains from 1 to 0 over DelayTime
 * seconds. If it empties, the panel hides and a game-over message is broadcast. The video button
 * pauses the countdown and requests a reward ad. ReviveVideoBack then resumes the countdown, or
 * calls ReviveSuccess to restore the player.
 */
using UnityEngine;

public class ShowRevive : MonoBehaviour {

	public UISlider timeProgress;

	private float DelayTime = 5f;
	public static int ReviveTimes = 0;

	private bool IsShowVideo;
	public static bool RemovePlayer ;


	private float tempTime;

	void OnEnable () {
		timeProgress.value = 1f;
		IsShowVideo = false;
		tempTime = Time.time;
	}
	
	void Update () {
		if (IsShowVideo == true)
			return;

		if (timeProgress.value > 0) {
			// Lerp clamps its fraction, so 2.5 s in the value is 0.5 and after 5 s it reaches 0.
			// Time spent waiting on an ad still counts.
			timeProgress.value = Mathf.Lerp (1f, 0f, (Time.time - tempTime) / DelayTime);
		} else {
			Hide ();
			Messenger<bool>.Broadcast ("showGameOver",false);
		}
	}

	public void VideoBtnOnClick(){
		IsShowVideo = true;

		RiseSdk.Instance.ShowRewardAd(RiseSDKCtrl.FReward_Revive);
	}

	public void ReviveVideoBack(bool b)
	{
		if (!b) {
			IsShowVideo = false;
		} else {
			
			ReviveSuccess ();
			
		}
	}

	/// <summary>
	/// 复活
	/// </summary>
	public void ReviveSuccess() {
		Hide ();
		ReviveTimes++;
		Player.isGameOver = false;
		// A one-shot flag, cleared before the Player-tagged object is moved to a fixed position.
		if (RemovePlayer) {
			RemovePlayer = false;
			GameObject player = GameObject.FindGameObjectWithTag ("Player");
			player.transform.localPosition = new Vector3 (-131.5855f, -9.224158f, 90.42986f);
        }
		Player.CurLifeValue = 100 ;
		Messenger.Broadcast ("updatePlayData");
    }
	
	public void Hide() {
		gameObject.SetActive (false);
	}
	
	public void Show() {
		gameObject.SetActive (true);
	}
	

}
