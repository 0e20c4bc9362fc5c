// Stand-in for the RiseSdk ad SDK: there are no ads here. Each call prints one line saying what was
// asked; a rewarded video counts as watched to the end, and the exit ends the game.
using System;
using UnityEngine;

public class RiseSdk
{
    static RiseSdk instance;

    public static RiseSdk Instance { get { return instance ?? (instance = new RiseSdk()); } }

    static void Say(string what) { Console.WriteLine("RiseSdk: " + what); }

    public void Init() { Say("Init"); }
    public void ShowAd(string tag) { Say("ShowAd(\"" + tag + "\")"); }
    public void ShowBanner(int position) { Say("ShowBanner(" + position + ")"); }
    public void CloseBanner() { Say("CloseBanner"); }

    public void ShowRewardAd(int id)
    {
        Say("ShowRewardAd(" + id + ")");
        RiseSdkListener.RewardAdWatched(id);
    }

    public void OnExit()
    {
        Say("OnExit");
        Application.Quit();
    }
}

/// <summary>
/// The SDK's results, which its native side hands on through UnitySendMessage to the object that
/// carries this listener. Nothing in the game pays, so OnPaymentEvent is never raised.
/// </summary>
public class RiseSdkListener : MonoBehaviour
{
    public static event Action<bool, int> OnRewardAdEvent;
    public static event Action<int, int> OnPaymentEvent;

    /// <summary>A rewarded video of the given id was watched to the end.</summary>
    public void RewardAdWatched(string id) { RewardAdWatched(int.Parse(id)); }

    internal static void RewardAdWatched(int id)
    {
        if (OnRewardAdEvent != null) OnRewardAdEvent(true, id);
    }
}
