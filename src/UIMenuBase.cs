/*
 * Runs the menu hub for weapon select, settings, shop and the level/map grid. It switches panels
 * according to the state passed to ShowMenuBase, usually through the "ShowStore" message. Button
 * names arrive through "ResponseStoreBtn": general buttons are handled first, then map, page,
 * enemy-count and level buttons while the state is GAME_MAP. The music and sound switches persist
 * in PlayerPrefs, and the sliders convert to and from Data.LingMinDu and Data.DiRenZhiLi. Starting
 * a game picks a map id, rebuilds the map with CreateMap and broadcasts "startGame".
 */
using UnityEngine;

public class UIMenuBase : MonoBehaviour
{
    public GameObject MenuBaseUI;
    public GameObject SelectLevelUI;
    public GameObject SelectWeaponUI;
    public GameObject SettingUI;
    public GameObject ShopUI;

    public GameObject MapSelectedIcon;

    public UISprite MusicToggle;
    public UISprite SoundToggle;

    public UISlider SensitivitySlider;
    public UILabel SensitivityVauleText;

    public UISlider IntelligentSlider;
    public UILabel IntelligentText;

    public UILabel EnemyCountText;

    public Material MapSkybox;

    public UILabel ModeDescText;

    public GameObject CustomSetShow;

    /// <summary>
    /// A 1-based level number. -1 means none has been chosen yet, and StartGameDelay then uses the
    /// highest unlocked level.
    /// </summary>
    public static int CurrentSelectLevel = -1;

    public Transform LevelShow;

    public static UIMenuBase _instance;

    void Awake()
    {
        _instance = this;
    }

    /// <summary>
    /// Stored under "ismusic" as 1 or 0 and on by default; the setter also updates the toggle
    /// sprite.
    /// </summary>
    public bool IsMusicOn
    {
        get
        {
            return PlayerPrefs.GetInt("ismusic", 1) == 1;
        }
        set
        {
            SetMusic(value);
            PlayerPrefs.SetInt("ismusic", value ? 1 : 0);
        }
    }

    public bool IsSoundOn
    {
        get
        {
            return PlayerPrefs.GetInt("issound", 1) == 1;
        }
        set
        {
            SetSound(value);
            PlayerPrefs.SetInt("issound", value ? 1 : 0);
        }
    }

    void SetMusic(bool b)
    {
        if (b)
        {
            MusicToggle.spriteName = "on";
        }
        else
        {
            MusicToggle.spriteName = "off";
        }
    }

    void SetSound(bool b)
    {
        if (b)
        {
            SoundToggle.spriteName = "on";
        }
        else
        {
            SoundToggle.spriteName = "off";
        }
    }

    public void MusicToggleClick()
    {
        // Flips the stored value, then reads it back into Data before playing menu music or
        // pausing music.
        IsMusicOn = !IsMusicOn;

        Data.YinyueKai = IsMusicOn;

        if (Data.YinyueKai)
        {
            AudioManager.instance.PlayMenuAudio();
        }
        else
        {
            AudioManager.instance.PauseMusic();
        }
    }

    public void SoundToggleClick()
    {
        IsSoundOn = !IsSoundOn;

        Data.ShenyinKai = IsSoundOn;
    }
	
    void Start()
    {
        // The saved PlayerPrefs switches feed both the Data flags and the toggle sprites.
        Data.ShenyinKai = IsSoundOn;
        Data.YinyueKai = IsMusicOn;
        SetSound(Data.ShenyinKai);
        SetMusic(Data.YinyueKai);
        Messenger<Data.GState>.AddListener("ShowStore", ShowMenuBase);
        Messenger<string>.AddListener("ResponseStoreBtn", MenuBaseBtnClick);

        MapSelectedSet(Data.CurMapIndex - 1);
    }

    void Update()
    {
    }

    public void ShowMenuBase(Data.GState gameState)
    {
        if (gameState == Data.GState.GAME_SELECTWEAPON)
        {
            RenderSettings.skybox = null;
            // Gun ids above 10 are previewed as gun 0.
            Show3dGunsCtrl.instance.ShowGunById(Data.ShiYongQiang > 10 ? 0 : Data.ShiYongQiang);

        }
        else
        {
            Show3dGunsCtrl.instance.ShowGunById(-1);
        }

        // Each case sets all five panels explicitly. GAME_NONE does not call ShowMapUI, because
        // ShowMapUI(true) is what broadcasts it, and hiding the map there would undo that call.
        // Any unlisted state, such as GAME_PLAY, hides everything.
        switch (gameState)
        {
            case Data.GState.GAME_SELECTWEAPON:
                Data.YouxiZhuangTai = Data.GState.GAME_SELECTWEAPON;
                MenuBaseUI.SetActive(true);
                SelectLevelUI.SetActive(false);
                SelectWeaponUI.SetActive(true);
                SettingUI.SetActive(false);
                ShopUI.SetActive(false);
                UIMapSelect._instance.ShowMapUI(false);

                Messenger.Broadcast("ShowWeapons");
                Messenger.Broadcast("ShowWeapon");
                Messenger.Broadcast("updateStoreData");
                break;

            case Data.GState.GAME_SETTING:
                Data.YouxiZhuangTai = Data.GState.GAME_SETTING;
                MenuBaseUI.SetActive(true);
                SelectLevelUI.SetActive(false);
                SelectWeaponUI.SetActive(false);
                SettingUI.SetActive(true);
                ShopUI.SetActive(false);
                UIMapSelect._instance.ShowMapUI(false);
                
                Messenger.Broadcast("updateStoreData");
                break;

            case Data.GState.GAME_SHOP:
                Data.YouxiZhuangTai = Data.GState.GAME_SHOP;
                MenuBaseUI.SetActive(true);
                SelectLevelUI.SetActive(false);
                SelectWeaponUI.SetActive(false);
                SettingUI.SetActive(false);
                ShopUI.SetActive(true);
                UIMapSelect._instance.ShowMapUI(false);

                Messenger.Broadcast("updateStoreData");
                break;

            case Data.GState.GAME_MAP:
                // This is the inverse of OnIntelligent. Example: DiRenZhiLi 51 gives (int)50 *
                // 0.01 = 0.5.
                IntelligentSlider.sliderValue = (int)(Data.DiRenZhiLi - 1f) * 0.01f;
                Data.YouxiZhuangTai = Data.GState.GAME_MAP;
                MenuBaseUI.SetActive(true);
                SelectLevelUI.SetActive(true);
                SelectWeaponUI.SetActive(false);
                SettingUI.SetActive(false);
                ShopUI.SetActive(false);
                UIMapSelect._instance.ShowMapUI(false);

                // Level mode shows the level grid. Custom mode hides it and shows the enemy
                // settings.
                if (Data.MoShi == Data.Mode.Level)
                {
                    LevelShow.gameObject.SetActive(true);
                    SelectLevelSelect(false);
                }
                else
                {
                    LevelShow.gameObject.SetActive(false);
                    ShowCustomData();
                }
                 
                break;

            case Data.GState.GAME_NONE:
                MenuBaseUI.SetActive(true);
                SelectLevelUI.SetActive(false);
                SelectWeaponUI.SetActive(false);
                SettingUI.SetActive(false);
                ShopUI.SetActive(false);
                break;

            default:
                MenuBaseUI.SetActive(false);
                SelectLevelUI.SetActive(false);
                SelectWeaponUI.SetActive(false);
                SettingUI.SetActive(false);
                ShopUI.SetActive(false);
                UIMapSelect._instance.ShowMapUI(false);
                break;
        }

    }

    public void ShowCustomData()
    {
        ModeDescText.text = string.Empty;

        // The [00ff00]...[-] markup colors the value green in the label.
        IntelligentText.text = "Terrorist Intelligent:          [00ff00]" + Data.DiRenZhiLi + "[-]";
        EnemyCountText.text = string.Empty + Data.ZiDingYiMoShi_DiRenShu;
    }

    /// <summary>
    /// Redraws the current page of pageLevelNum level buttons, setting their numbers, locks and the
    /// selection cursor. With false the selection becomes the highest unlocked level; with true it
    /// becomes selectLevel.
    /// </summary>
    public void SelectLevelSelect(bool bSelectedLevel)
    {		
        MapSelectedSet(Data.CurMapIndex - 1);

		LevelSelectControl LSC = SelectLevelUI.GetComponent<LevelSelectControl>();

        LSC.SelectCursor.SetActive(false);

        // Example: page 1 with 10 levels per page reads "Level 11 -- 20".
        ModeDescText.text = "Level " + (1 + currentPage * pageLevelNum) + " -- " + (currentPage + 1) * pageLevelNum;

		for (int i = 0; i < pageLevelNum; i++)
		{
			// Example: page 2, slot i = 3 is level 2*10 + 3 + 1 = 24.
			int level = currentPage * pageLevelNum + i + 1;
				
			LSC.Nums[i].text = string.Empty + level;
			int val =PlayerPrefs.GetInt("CurrentLevel", 0) + 1;
			// A level is open when it is at most the stored CurrentLevel plus one. A stored 0
			// opens only level 1.
			if (val >= level)
			{
				LSC.Locks[i].SetActive(false);
			}
			else
			{
				LSC.Locks[i].SetActive(true);
			}

            if (!bSelectedLevel)
            {
                CurrentSelectLevel = val;
            }
            else
            { 
                CurrentSelectLevel = selectLevel;
            }

            if (CurrentSelectLevel == level)
            {
                LSC.SelectCursor.SetActive(true);
                LSC.SelectCursor.transform.localPosition = LSC.Levels[i].transform.localPosition;
            }
		}
    }

    /// <summary>
    /// Invoked by name 0.5 s after a Play or Challenge press.
    /// </summary>
    public void StartGameDelay()
    {
        int mapId = -1;

        if (Data.MoShi == Data.Mode.Custom)
        {
            // Integer Random.Range excludes its upper bound, so the result is 0, 1 or 2.
            mapId = Random.Range(0, 3);
        }
        else
        {
            if (CurrentSelectLevel == -1)
            {
                // Falls back to the highest unlocked level, as SelectLevelSelect does.
                CurrentSelectLevel = PlayerPrefs.GetInt("CurrentLevel", 0) + 1;
            }
            // Level 1 reads entry 0.
            mapId = _instance.gameLevelDates[CurrentSelectLevel - 1].MapId;
        }

        CreateMap(mapId);

        Data.YouxiZhuangTai = Data.GState.GAME_PLAY;
        // GAME_PLAY falls to the default case, which hides every menu panel and the map screen.
        ShowMenuBase(Data.GState.GAME_PLAY);

        Messenger.Broadcast("startGame");
    }


    /// <summary>
    /// Handles names from "ResponseStoreBtn". The if-chain runs in any state, and the switch below
    /// handles grid buttons only while the state is GAME_MAP.
    /// </summary>
    public void MenuBaseBtnClick(string btnname)
    {
        if ("MapBtn".Equals(btnname))
        {
            UIMapSelect._instance.ShowMapUI(true);
        }
        else if ("CoinsBtn".Equals(btnname))
        {
            ShowMenuBase(Data.GState.GAME_SHOP);
        }
        else if ("SettingsBtn".Equals(btnname))
        {
            // This is the inverse of OnSensitivity: it takes off the 0.03 floor and rounds to
            // hundredths.
            SensitivitySlider.sliderValue = Mathf.RoundToInt((Data.LingMinDu-0.03f) * 100) * 0.01f;

            ShowMenuBase(Data.GState.GAME_SETTING);
        }
        else if ("WeaponsBtn".Equals(btnname))
        {
            ShowMenuBase(Data.GState.GAME_SELECTWEAPON);
        }
        else if ("PlayBtn".Equals(btnname))
        {
            // Shows the level panel if it is not already up, then starts the game 0.5 s later.
            if (Data.YouxiZhuangTai != Data.GState.GAME_MAP)
            {
                ShowMenuBase(Data.GState.GAME_MAP);
            }
            RiseSdk.Instance.ShowAd("start");     
            Invoke("StartGameDelay", 0.5f);
        }
        else if ("BackBtn".Equals(btnname))
        {
            // Back from map selection goes to the main menu. GAME_MENU falls to the default case
            // and hides every menu panel. From any other state Back shows map selection.
            if (Data.YouxiZhuangTai == Data.GState.GAME_SELECTMAP)
            {
                Messenger.Broadcast("ShowMenu");
                ShowMenuBase(Data.GState.GAME_MENU);
            }
            else
            {
                UIMapSelect._instance.ShowMapUI(true);
            }
        }
        // "NextBtn" and "PreBtn" here page the grid; they match nothing in the chain above.
        switch (Data.YouxiZhuangTai)
        {
            case Data.GState.GAME_MAP:
                #region
                if ("Map1Btn".Equals(btnname))
                {
                    Data.CurMapIndex = 1;
                    SelectLevelSelect(false);
                }
                else if ("Map2Btn".Equals(btnname))
                {
                    Data.CurMapIndex = 2;
                    SelectLevelSelect(false);
                }
                else if ("Map3Btn".Equals(btnname))
                {
                    Data.CurMapIndex = 3;
                    SelectLevelSelect(false);
                }
                else if ("Map4Btn".Equals(btnname))
                {
                    Data.CurMapIndex = 4;
                    SelectLevelSelect(false);
                }
                else if ("PreBtn".Equals(btnname))
                {
                    // The page buttons return early at either end and skip the rest of the method.
                    if (currentPage <= 0)
                        return;
                    currentPage--;
                    SelectLevelSelect(false);
                }
                else if ("NextBtn".Equals(btnname))
                {
                    // Paging stops once currentPage reaches pageNum, so pages run from 0 to 4.
                    if (currentPage >= pageNum)
                        return;
                    currentPage++;
                    SelectLevelSelect(false);
                }
                // Enemy count stays between 2 and 100 and is saved on each change.
                if ("TAdd".Equals(btnname))
                {
                    if (Data.ZiDingYiMoShi_DiRenShu >= 100)
                        return;
                    Data.BaoCunDiRenShu(++Data.ZiDingYiMoShi_DiRenShu);
                    EnemyCountText.text = string.Empty + Data.ZiDingYiMoShi_DiRenShu;
                }
                else if ("TReduce".Equals(btnname))
                {
                    if (Data.ZiDingYiMoShi_DiRenShu <= 2)
                        return;
                    Data.BaoCunDiRenShu(--Data.ZiDingYiMoShi_DiRenShu);
                    EnemyCountText.text = string.Empty + Data.ZiDingYiMoShi_DiRenShu;
                }
                else if (btnname.StartsWith("Level") && !btnname.Equals("LevelModeBtn"))
                {
                    // The remainder after "Level" is a slot number, offset by the page. Example:
                    // "Level3" on page 1 is level 13. A remainder that is not a number makes
                    // int.Parse throw.
                    string str = btnname.Substring(5);

                    Debug.Log("str==" + str + "btnname" + btnname);

                    int val = int.Parse(btnname.Substring(5));

                    val += pageLevelNum * currentPage;

                    int unLockLevel = PlayerPrefs.GetInt("CurrentLevel", 0) + 1;

                    // Presses on locked levels are ignored.
                    if (val <= unLockLevel)
                    {
                        selectLevel = val;

                        SelectLevelSelect(true);
                    }
                }
                #endregion
                break;
        }
    }

    /// <summary>
    /// i is the 0-based map index, so CurMapIndex 1 uses MapPositions[0].
    /// </summary>
    void MapSelectedSet(int i)
    {
        MapSelectedIcon.transform.position = MapPositions[i].transform.position;
    }

    public UISprite[] MapPositions;

    public GameObject[] MapPrefabs;

    /// <summary>
    /// Indexed by level number minus one; each entry's MapId is passed to CreateMap.
    /// </summary>
    public GameLevelData[] gameLevelDates;

    public ChallageModel challangeModel;

    /// <summary>
    /// DestroyImmediate removes the old MAP objects at once, so they are gone before the new prefab
    /// is created in the same frame.
    /// </summary>
    public void CreateMap(int index)
    {
        GameObject[] ango = GameObject.FindGameObjectsWithTag("MAP");

        for (int i = 0; i < ango.Length; i++)
        {
            DestroyImmediate(ango[i]);
        }

        Instantiate(MapPrefabs[index]);
    }

    public void OnSensitivity()
    {
        // Whole hundredths of the slider plus a 0.03 floor. Example: 0.456 gives 0.03 + 45*0.01 =
        // 0.48.
        Data.LingMinDu = 0.03f + (int)(SensitivitySlider.sliderValue * 100) * 0.01f;

        SensitivityVauleText.text = "Adjust Sensitivity:     " + Data.LingMinDu;
    }

    public void OnIntelligent()
    {
        // The inverse of ShowMenuBase(GAME_MAP): whole hundredths of the slider, from 1 up.
        Data.DiRenZhiLi = 1f + (int)(IntelligentSlider.sliderValue * 100);

        IntelligentText.text = "Terrorist Intelligent:          [00ff00]" + Data.DiRenZhiLi + "[-]";
    }

    /// <summary>
    /// The zero-based grid page. pageLevelNum levels fit on a page, and pageNum is the highest page
    /// NextBtn can reach.
    /// </summary>
    private int currentPage = 0;
	private int pageLevelNum = 10;
	private int pageNum = 4;
    /// <summary>
    /// Written by a level button and read by SelectLevelSelect(true).
    /// </summary>
    private int selectLevel = 1;
}
