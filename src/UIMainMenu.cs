/*
 * Drives the main menu and turns the Escape key into an action chosen by the shared game state.
 * Button names arrive through "MenuBtnResponse" and open map selection, the shop or settings, or
 * exit. The "ShowMenu" message shows the menu again and sets GAME_MENU.
 */
using UnityEngine;

public class UIMainMenu : MonoBehaviour
{
    public GameObject MainMenuUI;

    public static UIMainMenu instance;

    void Start()
    {
        instance = this;
        Messenger<string>.AddListener("MenuBtnResponse", MainMenuBtnClick);
        Messenger.AddListener("ShowMenu", ShowMainMenu);
        MainMenuUI.SetActive(true);
    }

    void Update()
    {
        // Escape goes to the screen that owns the current state: pause during play, exit on the
        // menu, Back on store-like screens, and ShopBtn after game over. GAME_SELECTMAP and
        // GAME_PAUSE are not listed, so Escape does nothing in those states.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Data.YouxiZhuangTai)
            {
                case Data.GState.GAME_PLAY:
                    UIGameIn.instance.GameInBtnClick("PauseBtn");
                    break;

                case Data.GState.GAME_MENU:
                    Messenger<string>.Broadcast("MenuBtnResponse", "ExitBtn");
                    break;

                case Data.GState.GAME_SELECTWEAPON:
                case Data.GState.GAME_SETTING:
                case Data.GState.GAME_SHOP:
                case Data.GState.GAME_STORE:
                case Data.GState.GAME_MAP:
                    // These are handled by UIMenuBase.MenuBaseBtnClick. Its BackBtn branch shows
                    // map selection from any state other than GAME_SELECTMAP.
                    Messenger<string>.Broadcast("ResponseStoreBtn","BackBtn");
                    break;

                case Data.GState.GAME_OVER:
                    Messenger<string>.Broadcast("ResponseGameOverBtn","ShopBtn");
                    break;
            }
        }
    }

    public void MainMenuBtnClick(string btnname)
    {
        if ("PlayBtn".Equals(btnname))
        {
            UIMapSelect._instance.ShowMapUI(true);
            MainMenuUI.SetActive(false);
            Data.YouxiZhuangTai = Data.GState.GAME_SELECTMAP;
        }
        else if ("ShopBtn".Equals(btnname))
        {
            MainMenuUI.SetActive(false);
            // Shop and settings open through the "ShowStore" message, which UIMenuBase handles
            // with the state to show.
            Messenger<Data.GState>.Broadcast("ShowStore", Data.GState.GAME_SHOP);
        }
        else if ("SettingBtn".Equals(btnname))
        {
            MainMenuUI.SetActive(false);
            Messenger<Data.GState>.Broadcast("ShowStore", Data.GState.GAME_SETTING);
        }
        else if ("ExitBtn".Equals(btnname))
        {
           RiseSdk.Instance.OnExit();
        }
    }

    private void ShowMainMenu()
    {
        Data.YouxiZhuangTai = Data.GState.GAME_MENU;
        MainMenuUI.SetActive(true);
    }
}
