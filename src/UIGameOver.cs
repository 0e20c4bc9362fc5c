/*
 * Shows the end-of-round screen when a "showGameOver" message arrives with a win flag.
 * ShowGameOverUI hides in-game overlays, stops the round clock and stores the flag in isGameWin.
 * Half a second later, ShowGameOverDelay saves stats and animates the kill, head-shot and coin
 * counters, plus the score counter in Custom mode. It then picks the win or fail art and buttons,
 * and requests an ad two seconds after that. Button presses arrive as "ResponseGameOverBtn"
 * strings and either restart the round, return to map selection or load the next level.
 */
using UnityEngine;

public class UIGameOver : MonoBehaviour
{
    public GameObject GameOverUI;

    public GameObject winTexture;
    public GameObject failTexture;

    public GameObject GameInUI;

    public GameObject NextBtnObj;
    public GameObject RestartBtnObj;

    public UILabel LevelText;

    /// <summary>
    /// ShowGameOverUI writes this and the delayed ShowGameOverDelay reads it, so the screen
    /// reflects the most recent call.
    /// </summary>
    private bool isGameWin = false;

    public GameObject KGFMap;

    public UILabel KillCount;
    public UILabel HeadShotCount;
    public UILabel GetCoinText;
    public UILabel GetScoreText;

    /// <summary>
    /// Set to whichever instance last ran Start.
    /// </summary>
    public static UIGameOver _instance;
  
    void Start()
    {
        _instance = this;
        
        // Both handlers are hooked up in Start, and nothing here removes them.
        Messenger<string>.AddListener("ResponseGameOverBtn", GameOverBtnClick);
        Messenger<bool>.AddListener("showGameOver", ShowGameOverUI);
    }

    private void ShowGameOverDelay()
    {
        // The round's kill count is added to a running total before the in-game UI is hidden and
        // the state becomes GAME_OVER.
        Data.ZengJiaZongJiShaShu(Data.JiShaShu);
        GameInUI.SetActive(false);
        Data.BaoCunZiDan();
        Data.YouxiZhuangTai = Data.GState.GAME_OVER;

        // Each counter uses the same order: Reset, then set the target endNum, then set
        // startAnimation to run the count.
        KillCount.transform.GetComponent<WordCountAnimation>().Reset();
        KillCount.transform.GetComponent<WordCountAnimation>().endNum = Data.KillCount;
        KillCount.transform.GetComponent<WordCountAnimation>().startAnimation = true;

        HeadShotCount.transform.GetComponent<WordCountAnimation>().Reset();
        HeadShotCount.transform.GetComponent<WordCountAnimation>().endNum = Data.HeadShotCount;
        HeadShotCount.transform.GetComponent<WordCountAnimation>().startAnimation = true;

        GetCoinText.transform.GetComponent<WordCountAnimation>().Reset();
        GetCoinText.transform.GetComponent<WordCountAnimation>().endNum = Data.RewardCoins;
        GetCoinText.transform.GetComponent<WordCountAnimation>().startAnimation = true;

        GameOverUI.SetActive(true);

        // Custom mode saves and shows a score for the current map and hides the level row. Level
        // mode shows the level number and hides the score row.
        if (Data.MoShi == Data.Mode.Custom)
        {
            Data.BaoCunFenShu(Data.CurMapIndex, Data.RewardScores);

            GetScoreText.transform.GetComponent<WordCountAnimation>().Reset();
            GetScoreText.transform.GetComponent<WordCountAnimation>().endNum = Data.RewardScores;
            GetScoreText.transform.GetComponent<WordCountAnimation>().startAnimation = true;

            GetScoreText.transform.parent.gameObject.SetActive(true);
            LevelText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            LevelText.text = string.Empty + UIMenuBase.CurrentSelectLevel;

            GetScoreText.transform.parent.gameObject.SetActive(false);
            LevelText.transform.parent.gameObject.SetActive(true);
        }

        if (isGameWin)
        {
            winTexture.SetActive(true);
            failTexture.SetActive(false);

            AudioManager.instance.PlayWin();

            // On a win Restart starts hidden. Custom mode has no next level, so it turns Restart
            // back on and adds to the win count.
            RestartBtnObj.SetActive(false);

            if (Data.MoShi == Data.Mode.Custom)
            {
                NextBtnObj.SetActive(false);

                RestartBtnObj.SetActive(true);

                Data.ZengJiaShengLiShu();
            }
            else 
            {
                // Next only while there is a next level.
                NextBtnObj.SetActive(UIMenuBase.CurrentSelectLevel < UIMenuBase._instance.gameLevelDates.Length);

                // CurrentLevel holds the highest unlocked level minus one. Example: stored 4 means
                // levels 1 to 5 are open. Clearing level 5 (5 >= 5) stores 5, which opens level 6.
                int unlockedLevel = PlayerPrefs.GetInt("CurrentLevel", 0) + 1;

                // Replaying an older level leaves the stored value alone. Example: with stored 4,
                // unlocked is 5, and clearing level 3 gives 3 >= 5, which is false.
                if (UIMenuBase.CurrentSelectLevel >= unlockedLevel)
                {
                    PlayerPrefs.SetInt("CurrentLevel", unlockedLevel);
                }
            }
        }
        else
        {
            failTexture.SetActive(true);
            winTexture.SetActive(false);

            AudioManager.instance.PlayFail();

            NextBtnObj.SetActive(false);

            RestartBtnObj.SetActive(true);
        }

        // Requested while the counters may still be running, two seconds after the screen appears.
        Invoke("ShowAdDelay", 2);

        // Raised by one per game over until it reaches 2: 0 becomes 1, 1 becomes 2, and then it
        // stops changing.
        if (Data.PinjiaShu < 2)
        {
            Data.BaoCunPinjiaShu(Data.PinjiaShu+1);
        }
    }

    private void ShowAdDelay()
    {
        RiseSdk.Instance.ShowAd("passlevel");
    }

    /// <summary>
    /// Handler for "showGameOver"; bw is true for a win.
    /// </summary>
    public  void ShowGameOverUI(bool bw)
    {
        RiseSdk.Instance.ShowBanner(4);

        UIGameIn.instance.HeadShot.SetActive(false);

        isGameWin = bw;

        UIGameIn.instance.MiniMap.SetActive(false);

        // The game is over, so its clock stops.
        UIGameIn.instance.StopCoroutine("ShowGameTime");

        // The screen itself appears half a second later, and isGameWin is read at that point.
        Invoke("ShowGameOverDelay", 0.5f);
    }

    /// <summary>
    /// Handles "ResponseGameOverBtn" strings. Any other string does nothing.
    /// </summary>
    public void GameOverBtnClick(string btnStr)
    {
        if ("RestartBtn".Equals(btnStr))
        {
            GameOverUI.SetActive(false);

            // Unlike NextBtn, no new map is created; the panel is hidden and "startGame" is
            // broadcast.
            Messenger.Broadcast("startGame");
        }
        else if ("ShopBtn".Equals(btnStr))
        {
            // The Escape key sends this same string while the state is GAME_OVER, so Escape leaves
            // to map selection.
            RiseSdk.Instance.CloseBanner();
            GameInUI.SetActive(false);
            GameOverUI.SetActive(false);
            UIMapSelect._instance.ShowMapUI(true);
        }
        else if ("NextBtn".Equals(btnStr))
        {
            // Level numbers start at 1 and gameLevelDates starts at 0, so the next level N reads
            // entry N-1. After the last level Next is not offered.
            UIMenuBase.CurrentSelectLevel += 1;
            GameOverUI.SetActive(false);
            // Example: finishing level 3 makes CurrentSelectLevel 4, so the map id comes from
            // gameLevelDates[3].
            int mapId = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].MapId;
            UIMenuBase._instance.CreateMap(mapId);
            Messenger.Broadcast("startGame");

            RiseSdk.Instance.ShowAd("custom");
        }
    }
}
