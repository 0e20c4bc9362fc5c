/*
 * Shows an exit panel by switching the shared game state to GAME_EXIT. "Cancel" hides the panel
 * and puts back the state saved when it opened, and "Exit" quits the application.
 */
using UnityEngine;

public class UIGameExit : MonoBehaviour 
{
    public GameObject exitUIObj;

    private Data.GState preState;
    public static UIGameExit instance;
	// Use this for initialization
	void Start ()
	{
        instance = this;
        exitUIObj.SetActive(false);
	}
    public void ShowGameExit(bool bShow)
    {
        if (bShow)
        {
            preState = Data.YouxiZhuangTai;
            Data.YouxiZhuangTai = Data.GState.GAME_EXIT;
            exitUIObj.SetActive(true);
        }
        else
        {
            Data.YouxiZhuangTai = preState;
            exitUIObj.SetActive(false);
        }
    }
    public void ExitUIBtnClick(string btnStr)
    {
        // Button names other than "Cancel" and "Exit" are ignored.
        switch (btnStr)
        {
            case "Cancel":
                ShowGameExit(false);
                break;
            case "Exit":
                Application.Quit();
                break;
            default:
                break;
        }
    }
}
