/*
 * Keeps one scene-persistent object that initialises the ad SDK and routes its callbacks. Payment
 * results are logged, and reward results are dispatched by reward id to the coin, revive, map
 * unlock or gun unlock handlers. The FReward constants are the ids passed to ShowRewardAd and
 * received back in RewardEvent.
 */
using UnityEngine;

public class RiseSDKCtrl : MonoBehaviour
{
	public const int FReward_Coins = 0;

	public const int FReward_Revive = 1;

	public const int FReward_UnlockMap1 = 2;

	public const int FReward_UnlockMap2 = 3;

	public const int FReward_UnlockMap3 = 4;

	public const int FReward_UnlockGun = 5;

	public static RiseSDKCtrl instance;

	public RiseSDKCtrl()
	{
	}

	private void Awake()
	{
		// Any later copy is destroyed at once, leaving the first instance and its handlers in
		// place.
		if (RiseSDKCtrl.instance != null)
		{
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
		else
		{
			this.InitSdk();
			RiseSDKCtrl.instance = this;
			UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		}
	}

	private void InitSdk()
	{
		RiseSdk.Instance.Init();
		// Removing each handler before adding it keeps it subscribed only once, even if InitSdk
		// runs again.
		RiseSdkListener.OnRewardAdEvent -= this.RewardEvent;
		RiseSdkListener.OnRewardAdEvent += this.RewardEvent;
		RiseSdkListener.OnPaymentEvent -= this.OnPaymentResult;
		RiseSdkListener.OnPaymentEvent += this.OnPaymentResult;
	}

	private void OnPaymentResult(int resultCode, int billId)
	{
		switch (resultCode)
		{
			case 1:
			{
				Debug.LogError(string.Concat("On billing success : ", billId));
				return;
			}
			case 2:
			{
				break;
			}
			case 3:
			{
				return;
			}
			default:
			{
				return;
			}
		}
		Debug.LogError(string.Concat("On billing failure : ", billId));
	}

	private void RewardEvent(bool success, int rewardId)
	{
		// Revive results are broadcast with the success flag either way, so the listener also
		// learns of failures.
		if (rewardId == FReward_Revive)
		{
			Messenger<bool>.Broadcast("ReviveVideoBack", success);
		}
		if (success)
		{
			// Rewards 2 to 4 unlock maps 1 to 3.
			switch (rewardId)
			{
				case FReward_Coins:
				{
					// Depends on FreeCoinsCtrl.instance having been set by a live FreeCoinsCtrl.
					FreeCoinsCtrl.instance.FreeSuccess();
					return;
				}
				case FReward_Revive:
				{
					return;
				}
				case FReward_UnlockMap1:
				{
					UIMapSelect._instance.mapsel.UnlockMap(1);
					return;
				}
				case FReward_UnlockMap2:
				{
					UIMapSelect._instance.mapsel.UnlockMap(2);
					return;
				}
				case FReward_UnlockMap3:
				{
					UIMapSelect._instance.mapsel.UnlockMap(3);
					return;
				}
				case FReward_UnlockGun:
				{
					Messenger<int>.Broadcast("UnlockGun", 0);
					return;
				}
				default:
				{
					return;
				}
			}
		}
	}

	public enum RewardType
	{
		Coins,
		Revive,
		UnLockMap1,
		UnLockMap2,
		UnLockMap3
	}
}
