/*
 * Pauses and resumes play by setting Time.timeScale to 0 or 1 and swapping the shared game state.
 * The state from before the pause is kept so that Resume can put it back. The Menu button instead
 * ends the round: it hides overlays, lets time run again, saves bullets, destroys gangster objects
 * and returns to map selection.
 */
using UnityEngine;

public class UIGamePause : MonoBehaviour 
{
    public GameObject PauseUIObj;

    /// <summary>
    /// Only ShowPauseUI(true) writes this; it holds the state that was active when the pause began.
    /// </summary>
    private Data.GState preState;

    public static UIGamePause instance;

    void Start()
    {
        instance = this;
        PauseUIObj.SetActive(false);
    }

    //暂停游戏
    public void ShowPauseUI(bool bShow)
    {
        if (bShow)
        {
            Time.timeScale = 0;
            preState = Data.YouxiZhuangTai;
            Data.YouxiZhuangTai = Data.GState.GAME_PAUSE;
            PauseUIObj.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;
            Data.YouxiZhuangTai = preState;
            PauseUIObj.SetActive(false);
        }
    }

    public void PauseUIBtnClick(string btnStr)
    {
        switch (btnStr)
        {
            //继续游戏
            case "Resume":
                ShowPauseUI(false);
                break;
               
            //退出到主界面
            case "Menu":
                UIGameIn.instance.HeadShot.SetActive(false);
                UIGameIn.instance.addone.SetActive(false);
                UIGameIn.instance.MiniMap.SetActive(false);
                // Time must run again because the pause set it to 0. The game state is not
                // restored from preState; ShowMapUI sets it to GAME_SELECTMAP instead.
                Time.timeScale = 1;
                PauseUIObj.SetActive(false);
                Data.BaoCunZiDan();
               
                 // Dead and live gangster objects are both destroyed, so none carry over into the
                 // next round.
                 GameObject[] ango = GameObject.FindGameObjectsWithTag("GangstersDeath");
                 
                 for (int i = 0; i < ango.Length; i++)
                 {
                     Destroy(ango[i]);
                 }

                 ango = GameObject.FindGameObjectsWithTag("Gangsters");

                 for (int i = 0; i < ango.Length; i++)
                 {
                     Destroy(ango[i]);
                 }

                Data.BaoCunZiDan();
                Messenger<bool>.Broadcast("ShowPlay", false);
                UIMapSelect._instance.ShowMapUI(true);
                break;
        }
    }
}
