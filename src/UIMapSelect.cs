/*
 * Shows the mode-selection screen and starts either mode. Level mode opens the level grid.
 * Challenge mode (Data.Mode.Custom) starts a game on UIMenuBase half a second later.
 */
using UnityEngine;

public class UIMapSelect : MonoBehaviour
{
    public GameObject MapUI;

    public static UIMapSelect _instance;

    public MapSelect mapsel;

	public GameObject LevelUI;
	public GameObject LevelMode;
	
	void Start ()
	{
        _instance = this;
        MapUI.SetActive(false);
        Data.CurMapIndex = 1;
	}

    public void ShowMapUI(bool bShow)
    {
        if (bShow)
        {
            Data.YouxiZhuangTai = Data.GState.GAME_SELECTMAP;
            // GAME_NONE makes UIMenuBase show its base panel with every sub-panel hidden, without
            // changing the game state.
            Messenger<Data.GState>.Broadcast("ShowStore", Data.GState.GAME_NONE);
            MapUI.SetActive(true);
        }
        else
        {
            MapUI.SetActive(false);
        }
    }

    public void MapUIBtnClick(string btnStr)
    {
        switch (btnStr)
        {
		case "LevelModeBtn":
				{
					MapUI.SetActive(false);
					
					Data.MoShi = Data.Mode.Level;
					
					
					LevelUI.SetActive(true);
					LevelMode.SetActive(true);
					
					// Passing false makes the highest unlocked level the selection.
					UIMenuBase._instance.SelectLevelSelect(false);
					
                    Data.YouxiZhuangTai = Data.GState.GAME_MAP;
				}
                break;

            case "ChallangeModeBtn":
                // Challenge mode skips the level grid. StartGameDelay then picks a random map from
                // prefabs 0 to 2.
                Data.MoShi = Data.Mode.Custom;

                Data.YouxiZhuangTai = Data.GState.GAME_MAP;

                UIMenuBase._instance.Invoke("StartGameDelay", 0.5f);
                break;

            default:
                break;
        }
    }
}
