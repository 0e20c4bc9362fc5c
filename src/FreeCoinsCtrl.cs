/*
 * Gates a reward ad behind a cooldown, stored in PlayerPrefs under CollingDownTag as the next
 * allowed time. While waiting, Update shows the remaining hh:mm:ss in red; once the cooldown is
 * over the label is green and empty. A successful ad, reported through the static instance, adds
 * 300 coins, restarts the cooldown and broadcasts a store refresh.
 */
using System;
using UnityEngine;

public class FreeCoinsCtrl : MonoBehaviour
{
	public UILabel FreeShow;

	public string CollingDownTag = "FreeCD";

	private DateTime nextWatchDateTime;

	[HideInInspector]
	public int CollingDownTime = 24;

	private int CDSecends = 10;

	public static FreeCoinsCtrl instance;

	public FreeCoinsCtrl()
	{
	}

	private void Start()
	{
		// The default is now, so a first run counts as cooled down. The value round-trips through
		// the current culture's date format.
		this.nextWatchDateTime = DateTime.Parse(PlayerPrefs.GetString(this.CollingDownTag, DateTime.Now.ToString()));
		FreeCoinsCtrl.instance = this;
	}

	private void Update()
	{
		if (!this.IsCoolingDownOver())
		{
			this.FreeShow.color = Color.red;
			this.FreeShow.text = this.GetCoolingDownTime();
		}
		else
		{
			this.FreeShow.color = Color.green;
			this.FreeShow.text = string.Empty;
		}
	}

	public void OnFreeBtnClick()
	{
		if (!this.IsCoolingDownOver())
		{
			return;
		}
		FreeCoinsCtrl.instance = this;
		RiseSdk.Instance.ShowRewardAd(RiseSDKCtrl.FReward_Coins);
	}

	public void FreeSuccess()
	{
		this.SetLastWatchTime();
		Data.BaoCunJinbiShu(Data.JinBiShu + 300);
		Messenger.Broadcast("updateStoreData");
	}

	public void SetLastWatchTime()
	{
		this.nextWatchDateTime = DateTime.Now.AddSeconds(this.CollingDownTime);
		PlayerPrefs.SetString(this.CollingDownTag, this.nextWatchDateTime.ToString());
	}

	public bool IsCoolingDownOver()
	{
		if (DateTime.Compare(DateTime.Now, this.nextWatchDateTime) > 0)
		{
			return true;
		}
		return false;
	}

	public string GetCoolingDownTime()
	{
		TimeSpan timeSpan = this.nextWatchDateTime - DateTime.Now;
		return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
	}
}
