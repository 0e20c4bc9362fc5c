/*
 * Builds the game's scene entirely in code: Load hands Build to Engine.Load, and Build creates the
 * interface root with its menus, weapon store, battle HUD, pause and exit screens before
 * BuildWorld adds the player, weapon rigs, effects, enemy, maps, level table, audio and plug-in
 * objects. Small helpers create each object under a parent, add its components and set its fields,
 * so wiring reads like the editor's inspector. The build order matters: later fields point at
 * panels built earlier, and BuildWorld finds the GameController by name, so it must run after
 * BuildBattleUI. Objects used only as templates go through Engine.Prefab.
 */
using System;
using UnityEngine;

/// <summary>
/// The game's one scene, built in code: every script on the object it belongs on, its fields wired
/// as the editor would wire them. Art is blank: clips are named silent clips, textures placeholders.
/// The start and the tests load it.
/// </summary>
public static class Scene
{
    public static void Load()
    {
        // Build is passed as a delegate rather than called here, so Engine.Load decides when the
        // objects are created.
        Engine.Load(Build);
    }

    /// <summary>
    /// Parents come before their children, and a panel comes before any field that points at it.
    /// That is why map select can reuse mb.SelectLevelUI and why BuildWorld comes last.
    /// </summary>
    static void Build()
    {
        // A root object with no parent keeps Unity's default position at the origin.
        GameObject ui = Obj("UI Root", null);
        GameObject menuBase = Obj("MenuBase", ui, typeof(UIMenuBase));
        UIMenuBase mb = menuBase.GetComponent<UIMenuBase>();
        // MenuBaseUI and its four child panels start hidden, so the buttons inside them cannot be
        // found by name until the game activates them.
        mb.MenuBaseUI = Panel("MenuBaseUI", menuBase, false);
        // This panel also carries the LevelSelectControl that is fetched and filled further down.
        mb.SelectLevelUI = Panel("SelectLevelUI", mb.MenuBaseUI, false, typeof(LevelSelectControl));
        mb.SelectWeaponUI = Panel("SelectWeaponUI", mb.MenuBaseUI, false);
        mb.SettingUI = Panel("SettingUI", mb.MenuBaseUI, false);
        mb.ShopUI = Panel("ShopUI", mb.MenuBaseUI, false);

        // 主菜单
        GameObject mainMenu = Obj("MainMenu", ui, typeof(UIMainMenu));
        // The main menu panel starts active, so its four buttons are the ones reachable by name
        // right after loading.
        mainMenu.GetComponent<UIMainMenu>().MainMenuUI = Panel("MainMenuUI", mainMenu, true);
        // Buttons gives each name a ButtonEvent button.
        Buttons(mainMenu.GetComponent<UIMainMenu>().MainMenuUI, "PlayBtn", "ShopBtn", "SettingBtn", "ExitBtn");

        // 地图和模式选择
        GameObject mapSelect = Obj("MapSelect", ui, typeof(UIMapSelect), typeof(MapSelect));
        UIMapSelect ms = mapSelect.GetComponent<UIMapSelect>();
        // MapUI starts active, but it sits under MapSelect and holds only the two mode buttons and
        // the map locks.
        ms.MapUI = Panel("MapUI", mapSelect, true);
        Buttons(ms.MapUI, "LevelModeBtn", "ChallangeModeBtn");
        // The MapSelect component sits on the same object as UIMapSelect, and ms.mapsel points at
        // it.
        ms.mapsel = mapSelect.GetComponent<MapSelect>();
        ms.mapsel.MapLocks = new GameObject[4];
        // Lock i goes to MapLock(i+1), so index 0 is "MapLock1".
        for (int i = 0; i < 4; i++) ms.mapsel.MapLocks[i] = Sprite("MapLock" + (i + 1), ms.MapUI, "lock").gameObject;
        // UIMapSelect and UIMenuBase share one level-select panel, so either script showing or
        // hiding it affects the other.
        ms.LevelUI = mb.SelectLevelUI;

        // 菜单框架
        Buttons(mb.MenuBaseUI, "MapBtn", "CoinsBtn", "SettingsBtn", "WeaponsBtn", "PlayBtn", "BackBtn");
        // The skybox is a material that carries only a name.
        mb.MapSkybox = new Material { name = "MapSkybox" };
        mb.ModeDescText = Label("ModeDesc", mb.SelectLevelUI);
        // Index i holds the sprite on the button "Map(i+1)Btn", with the sprite name "map(i+1)".
        // The object is both a ButtonEvent button and a sprite, so look prints it as "[Map2Btn]
        // (map2)".
        mb.MapPositions = new UISprite[4];
        for (int i = 0; i < 4; i++)
        {
            mb.MapPositions[i] = Button("Map" + (i + 1) + "Btn", mb.SelectLevelUI).AddComponent<UISprite>();
            mb.MapPositions[i].spriteName = "map" + (i + 1);
        }
        // The marker sprite starts at the panel origin like every child.
        mb.MapSelectedIcon = Sprite("MapMarker", mb.SelectLevelUI, "selected").gameObject;
        // LevelShow is active inside an inactive panel, and one object serves both mb.LevelShow
        // (as a transform) and ms.LevelMode.
        GameObject levelShow = Panel("LevelShow", mb.SelectLevelUI, true);
        mb.LevelShow = levelShow.transform;
        ms.LevelMode = levelShow;
        Buttons(levelShow, "PreBtn", "NextBtn");
        // The component added when the panel was built.
        LevelSelectControl lsc = mb.SelectLevelUI.GetComponent<LevelSelectControl>();
        // Three parallel arrays of 10, where index i belongs to level i+1.
        lsc.Levels = new GameObject[10];
        lsc.Locks = new GameObject[10];
        lsc.Nums = new UILabel[10];
        for (int i = 0; i < 10; i++)
        {
            lsc.Levels[i] = Button("Level" + (i + 1), levelShow);
            // Five per row, 100 apart: i=4 gives (400, 0, 0), and i=7 gives (200, -100, 0) in the
            // second row.
            lsc.Levels[i].transform.localPosition = new Vector3(i % 5 * 100, i / 5 * -100, 0);
            // The lock sprite and number label are children of their level button, each with a
            // numbered name that is unique across the scene.
            lsc.Locks[i] = Sprite("Lock" + (i + 1), lsc.Levels[i], "lock").gameObject;
            lsc.Nums[i] = Label("Num" + (i + 1), lsc.Levels[i]);
        }
        // The cursor is a single sprite inside LevelShow, shared by all ten levels.
        lsc.SelectCursor = Sprite("SelectCursor", levelShow, "cursor").gameObject;
        // The custom set-up panel starts active inside the hidden level-select panel.
        mb.CustomSetShow = Panel("CustomSetShow", mb.SelectLevelUI, true);
        Buttons(mb.CustomSetShow, "TAdd", "TReduce");
        mb.EnemyCountText = Label("EnemyCount", mb.CustomSetShow);
        // Starts at 0.14, and its changes go to "OnIntelligent" on the menu base object through
        // the slider's receiver and function name.
        mb.IntelligentSlider = Slider("IntelligentSlider", mb.CustomSetShow, 0.14f, menuBase, "OnIntelligent");
        mb.IntelligentText = Label("IntelligentText", mb.CustomSetShow);

        // 设置
        mb.MusicToggle = Button("MusicToggle", mb.SettingUI, menuBase, "MusicToggleClick").AddComponent<UISprite>();
        // Each toggle is both a UIButtonMessage button calling the menu base directly and a
        // sprite, so look prints it with brackets and its sprite name.
        mb.SoundToggle = Button("SoundToggle", mb.SettingUI, menuBase, "SoundToggleClick").AddComponent<UISprite>();
        // Sensitivity starts at 0.47 and reports to "OnSensitivity" on the menu base.
        mb.SensitivitySlider = Slider("SensitivitySlider", mb.SettingUI, 0.47f, menuBase, "OnSensitivity");
        mb.SensitivityVauleText = Label("SensitivityText", mb.SettingUI);

        // 商店：免费金币
        GameObject freeCoins = Obj("FreeCoins", menuBase, typeof(FreeCoinsCtrl));
        // The controller object hangs under the menu base, while the label it drives lives in the
        // shop panel.
        freeCoins.GetComponent<FreeCoinsCtrl>().FreeShow = Label("FreeShow", mb.ShopUI);
        // This button calls FreeCoinsCtrl's handler directly rather than going through
        // ButtonEvent.
        Button("FreeCoinsBtn", mb.ShopUI, freeCoins, "OnFreeBtnClick");
        // A reward label that starts at "300" and carries NumberBeat.
        Label("FreeCoinsReward", mb.ShopUI, "300").gameObject.AddComponent<NumberBeat>();

        // The weapon store's widgets go into the hidden weapon panel, while its controller hangs
        // under the menu base.
        BuildWeaponStore(menuBase, mb.SelectWeaponUI);
        // Builds the in-game HUD and the GameController, both of which BuildWorld needs.
        BuildBattleUI(ui);

        // 暂停和退出
        GameObject pause = Obj("GamePause", ui, typeof(UIGamePause));
        // The pause panel starts active under GamePause, with a position tween starting 480 up and
        // a panel tween.
        GameObject pauseUI = Panel("PauseUI", pause, true, typeof(TweenPosition), typeof(TweenPanel));
        // Only the tween's start is set; its other values stay at the component defaults.
        pauseUI.GetComponent<TweenPosition>().from = new Vector3(0, 480, 0);
        pause.GetComponent<UIGamePause>().PauseUIObj = pauseUI;
        Buttons(pauseUI, "Resume", "Menu");
        GameObject exit = Obj("GameExit", ui, typeof(UIGameExit));
        // The exit panel also starts active, holding Cancel and Exit.
        exit.GetComponent<UIGameExit>().exitUIObj = Panel("ExitUI", exit, true);
        Buttons(exit.GetComponent<UIGameExit>().exitUIObj, "Cancel", "Exit");

        // BuildWorld finds "GameController" by name, so it has to run after BuildBattleUI has
        // created that object.
        BuildWorld(mb);
    }

    /// <summary>
    /// Fills the store's widget arrays in the given panel, then builds a separate 3D preview: gun
    /// models under a turning centre, an orbit camera that renders into a UI texture the player can
    /// drag, and a UI camera with a viewport framed by two corner points.
    /// </summary>
    static void BuildWeaponStore(GameObject menuBase, GameObject panel)
    {
        // The store controller hangs under the menu base; its widgets hang under the panel.
        UIWeaponStore ws = Obj("WeaponStore", menuBase, typeof(UIWeaponStore)).GetComponent<UIWeaponStore>();
        // Three parallel arrays of 12, where index i belongs to "WeaponW(i+1)", its clip label and
        // its lock.
        ws.WeaponObjects = new GameObject[12];
        ws.GunBulletTexts = new UILabel[12];
        ws.WeaponLocks = new GameObject[12];
        for (int i = 0; i < 12; i++)
        {
            ws.WeaponObjects[i] = Button("WeaponW" + (i + 1), panel);
            // Six per row, 80 apart: i=8 gives (160, -80, 0).
            ws.WeaponObjects[i].transform.localPosition = new Vector3(i % 6 * 80, i / 6 * -80, 0);
            ws.GunBulletTexts[i] = Label("Clips" + (i + 1), ws.WeaponObjects[i]);
            ws.WeaponLocks[i] = Sprite("WeaponLock" + (i + 1), ws.WeaponObjects[i], "lock").gameObject;
        }
        ws.SelectedIcon = Sprite("SelectedIcon", panel, "selected").gameObject;
        // Five damage stars and five fire-rate stars, all with the sprite name "star".
        ws.DMGStars = new GameObject[5];
        ws.FRateStars = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            ws.DMGStars[i] = Sprite("DamageStar" + (i + 1), panel, "star").gameObject;
            ws.FRateStars[i] = Sprite("FireRateStar" + (i + 1), panel, "star").gameObject;
        }
        // Each price label is a child of its own price button.
        ws.BulletPriceShow = Button("BuyBullet", panel);
        ws.BulletPriceText = Label("BulletPrice", ws.BulletPriceShow);
        ws.UnlockPriceShow = Button("UnlockBtn", panel);
        ws.UnlockPriceText = Label("UnlockPrice", ws.UnlockPriceShow);
        // The coin icon sits inside the unlock button.
        ws.CoinIcon = Sprite("CoinIcon", ws.UnlockPriceShow, "COIN");
        ws.CoinsText = Label("Coins", panel);

        // 3D枪预览：枪的模型、环绕相机、渲染纹理和视口相机
        GameObject preview = Obj("Show3dGuns", null, typeof(Show3dGunsCtrl));
        // The preview root sits 100 below the world origin.
        preview.transform.position = new Vector3(0, -100, 0);
        Show3dGunsCtrl guns = preview.GetComponent<Show3dGunsCtrl>();
        // Turning this centre turns every gun model, since all of them are its children.
        guns.CenterObj = Obj("GunCenter", preview).transform;
        // Eleven models, "Gun0Model" to "Gun10Model"; look reports the first active one.
        guns.Guns = new GameObject[11];
        for (int i = 0; i < 11; i++) guns.Guns[i] = Obj("Gun" + i + "Model", guns.CenterObj.gameObject, typeof(Renderer));
        // One camera object carries the camera, the orbit controller and the render-to-texture
        // link.
        GameObject gunCamera = Obj("GunCamera", preview, typeof(Camera), typeof(CameraController), typeof(RenderTextureUITexture));
        CameraController orbit = gunCamera.GetComponent<CameraController>();
        // The orbit centres on the gun centre at distance 3, with a target distance of 3.
        orbit.target = guns.CenterObj;
        orbit.distance = orbit.targetDistance = 3;
        // The camera stands where the orbit puts it at rest: 3 behind the gun, looking at it.
        gunCamera.transform.localPosition = new Vector3(0, 0, -orbit.distance);
        // Zoom stays between 1.5 and 6.
        orbit.minDistance = 1.5f;
        orbit.maxDistance = 6;
        orbit.cursorSpeed = new Vector3(1, 1, 1);
        orbit.dampening = new Vector2(5, 5);
        orbit.canMove = true;
        guns.gun3dCameraCtrl = orbit;
        // The on-screen preview is a UITexture, and NGUIDrag3D on the same object turns the gun
        // centre at half the drag.
        UITexture view = Obj("GunPreview", panel, typeof(UITexture), typeof(NGUIDrag3D)).GetComponent<UITexture>();
        RenderTextureUITexture rt = gunCamera.GetComponent<RenderTextureUITexture>();
        // The preview camera's image is routed into this texture.
        rt.renderCamera = gunCamera.GetComponent<Camera>();
        rt.uiTexture = view;
        NGUIDrag3D drag = view.GetComponent<NGUIDrag3D>();
        drag.target = guns.CenterObj;
        drag.dragScale = new Vector2(0.5f, 0.5f);
        // The helper already adds a UIButtonMessage calling "FullScreenModelCtrl" on the preview.
        // AddComponent then puts a second UIButtonMessage on the same button, which calls
        // "FullScreenModel", so one click can reach both names.
        UIButtonMessage full = Button("FullScreenBtn", panel, preview, "FullScreenModelCtrl").AddComponent<UIButtonMessage>();
        full.target = preview;
        full.functionName = "FullScreenModel";

        // The UI camera is a root object 10 units back on z.
        GameObject uiCamera = Obj("UICamera", null, typeof(Camera));
        uiCamera.transform.position = new Vector3(0, 0, -10);
        // The viewport camera is a child of the UI camera, and the UIViewport takes the UI camera
        // as its source.
        UIViewport viewport = Obj("ViewportCamera", uiCamera, typeof(Camera), typeof(UIViewport)).GetComponent<UIViewport>();
        viewport.sourceCamera = uiCamera.GetComponent<Camera>();
        // The two corners hang under the store panel, and their positions are set in world space
        // after parenting: (-2, 1.5) and (2, -1.5) frame an area 4 wide and 3 high.
        viewport.topLeft = Obj("ViewTopLeft", panel).transform;
        viewport.topLeft.position = new Vector3(-2, 1.5f, 0);
        viewport.bottomRight = Obj("ViewBottomRight", panel).transform;
        viewport.bottomRight.position = new Vector3(2, -1.5f, 0);
    }

    static void BuildBattleUI(GameObject ui)
    {
        // The battle HUD, its overlays, the in-game messages, the game-over screen, the stick and
        // crosshair, and the GameController are all built here.
        GameObject gameIn = Obj("GameIn", ui, typeof(UIGameIn));
        UIGameIn gi = gameIn.GetComponent<UIGameIn>();
        // The HUD starts hidden, so none of its buttons can be found by name until the game shows
        // it.
        GameObject hud = Panel("GameInUI", gameIn, false);
        gi.GameInUI = hud;
        // The field-of-view slider reports to "DoCameraFovS" on GameIn, and it is hidden even once
        // the HUD shows.
        gi.CameraFovSlider = Slider("CameraFovSlider", hud, 0.5f, gameIn, "DoCameraFovS");
        gi.CameraFovSlider.gameObject.SetActive(false);
        // Ten ButtonEvent buttons, five of which are fetched back below by name.
        Buttons(hud, "ReloadBtn", "JumpBtn", "SlightBtn", "PauseBtn", "SquatBtn", "StandBtn", "SwitchBtn", "ClipBtn", "MedicalBtn", "GrenadeBtn");
        // FireBtn carries FireBtnEvent instead of ButtonEvent, but look still marks it as a
        // button.
        Obj("FireBtn", hud, typeof(FireBtnEvent));
        // Transform.Find also finds inactive children, so these lookups work even though the HUD
        // is hidden.
        gi.PauseBtn = hud.transform.Find("PauseBtn").gameObject;
        gi.SwitchBtn = hud.transform.Find("SwitchBtn").gameObject;
        gi.SquatBtn = hud.transform.Find("SquatBtn").gameObject;
        gi.StandBtn = hud.transform.Find("StandBtn").gameObject;
        gi.ReloadBtn = hud.transform.Find("ReloadBtn").gameObject;
        // The tutorial label starts with its text filled in.
        gi.SimpleTutorial = Label("Tutorial", hud, "Move with the stick, swipe to aim, hold FireBtn to shoot").gameObject;
        gi.GunClipText = Label("GunClip", hud);
        gi.MedicalCountText = Label("Medkits", hud);
        gi.CoinCountText = Label("Coins", hud);
        // Life starts full at 1 and reports to no receiver.
        gi.BloodSlider = Slider("Life", hud, 1, null, null);
        gi.BloodVauleText = Label("LifeValue", hud);
        gi.GrenadeCountText = Label("Grenades", hud);
        gi.KillCountText = Label("Kills", hud);
        // Each item sprite is a child of its matching button.
        gi.MedicalSprite = Sprite("MedicalSprite", hud.transform.Find("MedicalBtn").gameObject, "medkit");
        gi.ClipSprite = Sprite("ClipSprite", hud.transform.Find("ClipBtn").gameObject, "clip");
        gi.GrenadeSprite = Sprite("GrenadeSprite", hud.transform.Find("GrenadeBtn").gameObject, "grenade");
        // The time label sits in its own TimePanel, which is active inside the hidden HUD.
        gi.TimeText = Label("Time", Panel("TimePanel", hud, true));
        // The minimap object carries KGFMapSystem, and the field points at that same component.
        gi.MiniMap = Obj("MiniMap", hud, typeof(KGFMapSystem));
        gi.kGFMapSystem = gi.MiniMap.GetComponent<KGFMapSystem>();

        // 排行榜
        gi.Ranking = Panel("Ranking", hud, false);
        // Ten rank rows, each with its own "name" and "KillCount" labels. These names repeat from
        // row to row, so the labels are told apart only by their row.
        gi.rankings = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            gi.rankings[i] = Obj("Rank" + (i + 1), gi.Ranking);
            Label("name", gi.rankings[i]);
            Label("KillCount", gi.rankings[i]);
        }
        // The leading row also adds "id", a fixed "Kill" label and a sprite with an empty name.
        gi.LeadRank = Obj("LeadRank", gi.Ranking);
        Label("name", gi.LeadRank);
        Label("KillCount", gi.LeadRank);
        Label("id", gi.LeadRank);
        Label("Kill", gi.LeadRank, "Kill");
        Sprite("sprite", gi.LeadRank, string.Empty);

        // The headshot badge scales down from 2 and fades to alpha 0 through its tweens, and it
        // starts hidden.
        gi.HeadShot = Obj("HeadShot", hud, typeof(UISprite), typeof(TweenScale), typeof(TweenAlpha), typeof(TweenScalePanel));
        gi.HeadShot.GetComponent<UISprite>().spriteName = "headshot";
        gi.HeadShot.GetComponent<TweenScale>().from = new Vector3(2, 2, 2);
        gi.HeadShot.GetComponent<TweenAlpha>().to = 0;
        gi.HeadShot.SetActive(false);
        // The "+1" pop-up starts hidden.
        gi.addone = Label("addone", hud, "+1").gameObject;
        gi.addone.SetActive(false);
        // A headshot counter that starts at "0" and carries two scale tweens.
        gi.UserHeadShot = Label("UserHeadShot", hud, "0");
        gi.UserHeadShot.gameObject.AddComponent<TweenScale>();
        gi.UserHeadShot.gameObject.AddComponent<TweenScalePanel1>();

        // 关卡简报
        gi.GameBeginUI = Panel("GameBeginUI", hud, false);
        // The five brief labels sit in the hidden GameBeginUI panel with an ok button.
        gi.levelNum = Label("BriefLevel", gi.GameBeginUI);
        gi.KilledNum = Label("BriefKills", gi.GameBeginUI);
        gi.HeadShotNum = Label("BriefHeadShots", gi.GameBeginUI);
        gi.TimeNum = Label("BriefTime", gi.GameBeginUI);
        gi.UseGuns = Label("BriefGuns", gi.GameBeginUI);
        Buttons(gi.GameBeginUI, "okBtn");

        // 复活
        GameObject revive = Panel("ReviveUI", hud, false, typeof(ShowRevive));
        // The revive panel carries ShowRevive, and the field points at that component.
        gi.ReviveUI = revive.GetComponent<ShowRevive>();
        gi.ReviveUI.timeProgress = Slider("ReviveTime", revive, 1, null, null);
        // The video button calls "VideoBtnOnClick" on the revive panel itself.
        Button("VideoBtn", revive, revive, "VideoBtnOnClick");

        // 消息
        UIGameInMsg msg = Obj("GameInMsg", ui, typeof(UIGameInMsg)).GetComponent<UIGameInMsg>();
        // The enemy life bar, the kill message and the wave text are all hidden at start.
        msg.EBloodSlider = Slider("EnemyLife", msg.gameObject, 1, null, null);
        msg.EMsgText = Label("KillMsg", msg.gameObject);
        msg.WaveText = Label("WaveText", msg.gameObject);
        msg.EBloodSlider.gameObject.SetActive(false);
        msg.EMsgText.gameObject.SetActive(false);
        msg.WaveText.gameObject.SetActive(false);
        // The general message label also starts hidden.
        ShowMessageInfo info = Obj("MessageInfo", ui, typeof(ShowMessageInfo)).GetComponent<ShowMessageInfo>();
        info.MessageText = Label("Message", info.gameObject);
        info.MessageText.gameObject.SetActive(false);

        // 结算
        UIGameOver over = Obj("GameOver", ui, typeof(UIGameOver)).GetComponent<UIGameOver>();
        // The game-over panel starts hidden, with win and fail sprites inside it.
        over.GameOverUI = Panel("GameOverUI", over.gameObject, false);
        over.winTexture = Sprite("Win", over.GameOverUI, "win").gameObject;
        over.failTexture = Sprite("Fail", over.GameOverUI, "fail").gameObject;
        // These point at the HUD and the minimap built above, so the game-over script can reach
        // them directly.
        over.GameInUI = hud;
        over.KGFMap = gi.MiniMap;
        Buttons(over.GameOverUI, "NextBtn", "RestartBtn", "ShopBtn");
        // Fetched back by name, like the HUD buttons, with Transform.Find.
        over.NextBtnObj = over.GameOverUI.transform.Find("NextBtn").gameObject;
        over.RestartBtnObj = over.GameOverUI.transform.Find("RestartBtn").gameObject;
        over.LevelText = Label("Level", Panel("LevelPanel", over.GameOverUI, true));
        // Result counters start at "0" and carry WordCountAnimation.
        over.KillCount = Counter("ResultKills", over.GameOverUI);
        over.HeadShotCount = Counter("ResultHeadShots", over.GameOverUI);
        over.GetCoinText = Counter("ResultCoins", over.GameOverUI);
        over.GetScoreText = Counter("ResultScore", Panel("ScorePanel", over.GameOverUI, true));

        // 摇杆和准星
        GameObject gui = Obj("GUI", null, typeof(CorrectGUIRect));
        // The name "JoystickEvent" is the one the swipe command finds.
        JoystickEvent stick = Obj("JoystickEvent", gui, typeof(JoystickEvent)).GetComponent<JoystickEvent>();
        // The stick background is 128 px and the knob 64 px, both hidden, with the Joystick script
        // on the knob linked to the background.
        stick.JoystickBgImg = GuiTexture("JoystickBg", stick.gameObject, 128, false);
        stick.JoyStickImg = GuiTexture("JoystickKnob", stick.gameObject, 64, false);
        stick.JoystickS = stick.JoyStickImg.gameObject.AddComponent<Joystick>();
        stick.JoystickS.JoystickBg = stick.JoystickBgImg;
        // The sniper sight is 480 px, hidden, and scaled by ScaleGUI.
        GameObject sight = GuiTexture("SniperSight", gui, 480, false).gameObject;
        sight.AddComponent<ScaleGUI>();
        // GameController is a root object, and it stays active so that GameObject.Find in
        // BuildWorld can reach it.
        GameObject controller = Obj("GameController", null, typeof(GameController));
        GameController gc = controller.GetComponent<GameController>();
        gc.SniperSight = sight;
        gc.JoystickS = stick.JoystickS;
        // Both aim textures start visible, at 32 px and 16 px.
        gc.AimTexture1 = GuiTexture("Aim1", gui, 32, true);
        gc.AimTexture2 = GuiTexture("Aim2", gui, 16, true);
    }

    static void BuildWorld(UIMenuBase mb)
    {
        // This finds the controller built in BuildBattleUI; GameObject.Find sees only active
        // objects.
        GameController gc = GameObject.Find("GameController").GetComponent<GameController>();
        // The player is on layer 8, with its box 0.8 × 2 × 0.8 centred 1 up, so the bottom of the
        // box rests at the root.
        GameObject player = Obj("_Player", null, typeof(BoxCollider));
        player.tag = "Player";
        player.layer = 8;
        player.GetComponent<BoxCollider>().center = new Vector3(0, 1, 0);
        player.GetComponent<BoxCollider>().size = new Vector3(0.8f, 2, 0.8f);
        // Id 12 gives the live player a rig with the pistol sound set and a model named "Gun12".
        Rig(player, 12);
        // "PlayerController" is the child that Rig creates.
        gc.playController = player.transform.Find("PlayerController").gameObject;
        gc.WeaponPrefabs = new GameObject[14];
        // Fourteen complete rigs with ids 0 to 13, each with its own Player component; id 11
        // carries the grenade and id 13 is the gunless fail view.
        for (int i = 0; i < 14; i++) gc.WeaponPrefabs[i] = Engine.Prefab(Rig(Obj("Weapon" + i, null), i));

        // The hit effects last half a second and each plays its own 0.5 s clip.
        gc.HitGroundEff = Engine.Prefab(Effect("HitGround", Clip("hit_ground"), 0.5f));
        gc.HitEBodyEff = Engine.Prefab(Effect("HitBody", Clip("hit_body"), 0.5f));
        // The tracer has no sound, lasts 0.3 s and moves at speed 100.
        GameObject tracer = Effect("Tracer", null, 0.3f);
        tracer.AddComponent<SimpleMove>().MSpeed = 100;
        gc.LineEffectTran = Engine.Prefab(tracer).transform;

        // The manager gets the enemy template as its only wired field.
        Obj("EnemyManager", null, typeof(EnemyManager)).GetComponent<EnemyManager>().EnemyPrefab = Engine.Prefab(EnemyPrefab());
        mb.MapPrefabs = new GameObject[3];
        // Three map templates, "Map1" to "Map3".
        for (int i = 0; i < 3; i++) mb.MapPrefabs[i] = Engine.Prefab(Map(i));
        mb.challangeModel = Obj("ChallageModel", null, typeof(ChallageModel)).GetComponent<ChallageModel>();
        // Challenge mode sends waves of 3, 5 and 8 enemies.
        mb.challangeModel.EveryWaveEnemyNums = new int[] { 3, 5, 8 };
        mb.gameLevelDates = new GameLevelData[50];
        int[][] guns = { new[] { 1, 1, 1 }, new[] { 1, 0, 0 }, new[] { 0, 1, 0 }, new[] { 0, 0, 1 }, new[] { 1, 1, 0 } };
        for (int i = 0; i < 50; i++)
        {
            // Fifty levels built from the index i. Guns cycle through the five patterns, MapId
            // through 0 to 2, EnemyNums through 3 to 10 and HitHeadNums rise by one every 10
            // levels. Even levels get a time limit of 120 + 2i and odd levels get 0. For i=12 that
            // gives guns {0,1,0}, map 0, 7 enemies, 1 headshot and 144.
            mb.gameLevelDates[i] = new GameLevelData { guns = guns[i % 5], MapId = i % 3, EnemyNums = 3 + i % 8, HitHeadNums = i / 10, Times = i % 2 == 0 ? 120 + i * 2 : 0 };
        }

        // Every sound is a silent clip whose length is given in seconds, 0.5 s unless stated.
        AudioManager audio = Obj("AudioManager", null, typeof(AudioManager)).GetComponent<AudioManager>();
        audio.MenuBgmAudio = Clip("menu_music", 60);
        audio.BtnAudio = Clip("button_click");
        audio.ShotEmptyAudio = Clip("shot_empty");
        // Longer clips, from the medkit's 1 s to the menu music's 60 s, stand for sounds of that
        // length.
        audio.DrinkMedkitAudio = Clip("drink_medkit", 1);
        audio.MoneyTakeAudio = Clip("money_take");
        audio.SwitchShotAudio = Clip("switch_gun");
        audio.GameFailAudio = Clip("game_fail", 2);
        audio.GameWinAudio = Clip("game_win", 2);
        audio.HitAudios = new[] { Clip("hit_1"), Clip("hit_2") };
        audio.DieAudios = new[] { Clip("enemy_die_1"), Clip("enemy_die_2"), Clip("enemy_die_3") };
        audio.TimeDown = Clip("countdown_beep");
        audio.FootStepAudios = new[] { Clip("footstep_1", 0.4f), Clip("footstep_2", 0.4f), Clip("footstep_3", 0.4f), Clip("footstep_4", 0.4f) };
        audio.NiceAudios = new[] { Clip("nice_1", 1), Clip("nice_2", 1) };

        // The two plug-in objects get components only, with no wired fields.
        Obj("RiseSDKCtrl", null, typeof(RiseSDKCtrl));
        Obj("RiseSdkListener", null, typeof(RiseSdkListener));
        // The sea has a renderer and moves at 0.05.
        Obj("Sea", null, typeof(Renderer), typeof(SeaMoveOnHome)).GetComponent<SeaMoveOnHome>().seaMoveSpeed = 0.05f;
    }

    /// <summary>
    /// A shooter: Player and GunSoundControl on the root, and the "PlayerController" with the camera,
    /// the gun, the muzzle and "towardto", the point enemies aim at. 11 throws grenades, 13 is the
    /// fail view: the camera on the ground, looking up, with no gun.
    /// </summary>
    static GameObject Rig(GameObject root, int id)
    {
        // Both scripts sit on the root that the caller passes in.
        Player p = root.AddComponent<Player>();
        GunSoundControl sound = root.AddComponent<GunSoundControl>();
        GameObject ctrl = Obj("PlayerController", root);
        // Eye height is 1.6, and only the fail view drops to 0.3.
        ctrl.transform.localPosition = new Vector3(0, id == 13 ? 0.3f : 1.6f, 0);
        GameObject cam = Obj("Main Camera", ctrl, typeof(Camera));
        cam.tag = "MainCamera";
        p.PlayerCtrl = ctrl.transform;
        p.MuzzlePos = Obj("MuzzlePos", ctrl).transform;
        // The muzzle sits 0.2 right, 0.2 down and 0.8 forward of the eye.
        p.MuzzlePos.localPosition = new Vector3(0.2f, -0.2f, 0.8f);
        Obj("towardto", ctrl);
        // The fail view returns before any gun is made, so WeaponObject, the sound type and the
        // sound clips stay at their defaults.
        if (id == 13)
        {
            cam.transform.localEulerAngles = new Vector3(-60, 0, 0);
            return root;
        }
        // The gun model's name follows the id, so the live player's gun is "Gun12".
        p.WeaponObject = Obj("Gun" + id, ctrl, typeof(Renderer));
        // Ids 11 and 12 sound like a pistol, and every other id is cast straight to GunType. The
        // clip names come from the lowercased type name, for example "pistol_shoot".
        sound.GType = id == 12 || id == 11 ? Data.GunType.Pistol : (Data.GunType)id;
        string gun = sound.GType.ToString().ToLower();
        // Shots are 0.2 s clips; the other gun sounds use the 0.5 s default.
        sound.ShootAudioClip = Clip(gun + "_shoot", 0.2f);
        sound.ClipInAudioClip = Clip(gun + "_clip_in");
        sound.ClipOutAudioClip = Clip(gun + "_clip_out");
        sound.BoltpullAudioClip = Clip(gun + "_boltpull");
        sound.BoltslapAudioClip = Clip(gun + "_boltslap");
        sound.ReadyAudioClip = Clip(gun + "_ready");
        sound.InsertShellAudioClip = Clip(gun + "_insert_shell");
        sound.DeployAudioClip = Clip(gun + "_deploy");
        if (id == 11)
        {
            // The grenade is an effect that lasts 1.5 s, moves at 12 and plays a 1 s explosion;
            // only rig 11 gets one.
            GameObject grenade = Effect("Grenade", Clip("grenade_explode", 1), 1.5f);
            grenade.AddComponent<SimpleMove>().MSpeed = 12;
            p.Grenade = Engine.Prefab(grenade);
        }
        return root;
    }

    /// <summary>The enemy: body and head boxes, both guns with their shoot points, the muzzle fire.</summary>
    static GameObject EnemyPrefab()
    {
        // The tag "Gangsters" is what look searches for, and layer 9 is the enemy layer.
        GameObject e = Obj("Enemy", null, typeof(BoxCollider), typeof(NavMeshAgent), typeof(Animation), typeof(EnemyAnimation), typeof(EnemyGunSound), typeof(Enemy));
        e.tag = "Gangsters";
        e.layer = 9;
        e.GetComponent<BoxCollider>().center = new Vector3(0, 0.8f, 0);
        e.GetComponent<BoxCollider>().size = new Vector3(0.7f, 1.6f, 0.7f);
        Animation anim = e.GetComponent<Animation>();
        // The animations are empty clips named as the scripts expect, lasting 1 s for moving and
        // shooting, 2 s for reloads and 1.5 s for deaths.
        foreach (string clip in new[] { "idle", "crouch_idle", "walk", "run", "walk_shoot", "run_shoot", "shoot", "crouch_shoot" }) anim.AddClip(new AnimationClip { length = 1 }, clip);
        foreach (string clip in new[] { "run_reload", "stand_reload", "crouch_reload" }) anim.AddClip(new AnimationClip { length = 2 }, clip);
        foreach (string clip in new[] { "die_crouch", "die_FrontDown", "die_BackDown", "die_LeftDown", "die_RightDown" }) anim.AddClip(new AnimationClip { length = 1.5f }, clip);
        EnemyGunSound sound = e.GetComponent<EnemyGunSound>();
        sound.AK47ShootAudioClip = Clip("enemy_ak47_shoot", 0.2f);
        sound.M4a1ShootAudioClip = Clip("enemy_m4a1_shoot", 0.2f);
        sound.AK47ReloadAudioClip = Clip("enemy_ak47_reload", 2);
        sound.M4a1ReloadAudioClip = Clip("enemy_m4a1_reload", 2);

        Enemy enemy = e.GetComponent<Enemy>();
        // The body is a renderer child; hits land on the root's box, which is 1.6 tall.
        enemy.bfObj = Obj("Body", e, typeof(Renderer));
        // The head is its own 0.3 box at 1.75 on layer 9, and headobj is its transform, which look
        // projects to the screen.
        enemy.Head = Obj("Head", e, typeof(BoxCollider));
        enemy.Head.layer = 9;
        enemy.Head.transform.localPosition = new Vector3(0, 1.75f, 0);
        enemy.Head.GetComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        enemy.headobj = enemy.Head.transform;
        enemy.ak47Obj = Obj("AK47", e);
        enemy.ak47ShootPos = Obj("AK47ShootPos", enemy.ak47Obj).transform;
        enemy.m4a1Obj = Obj("M4A1", e);
        enemy.m4a1ShootPos = Obj("M4A1ShootPos", enemy.m4a1Obj).transform;
        // Both guns shoot from the same point, 1.3 up and 0.8 forward.
        enemy.ak47ShootPos.localPosition = enemy.m4a1ShootPos.localPosition = new Vector3(0.2f, 1.3f, 0.8f);
        enemy.fireEffect = Obj("FireEffect", e, typeof(ParticleSystem));
        // Enemies neither block each other's sight nor their own.
        enemy.layerMask = ~(1 << 9);
        return e;
    }

    /// <summary>
    /// A map: a walled yard of 60 × 60 with low cover, the player's start points, ten points where
    /// enemies spawn and walk, and four hiding places behind the cover.
    /// </summary>
    static GameObject Map(int index)
    {
        // Each map is tagged "MAP" and carries a 1 × 1 lightmap named after its number.
        GameObject map = Obj("Map" + (index + 1), null, typeof(SetLightMap), typeof(SceneAudio));
        map.tag = "MAP";
        map.GetComponent<SetLightMap>()._lightmap = new Texture2D(1, 1) { name = "lightmap_" + (index + 1) };
        // Three 12 s ambience clips, the third one specific to the map.
        map.GetComponent<SceneAudio>().audioClips = new[] { Clip("ambience_wind", 12), Clip("ambience_birds", 12), Clip("ambience_city_" + (index + 1), 12) };
        // The ground box is centred half a unit down and is 1 thick, so its top is at y = 0.
        Box("Ground", map, new Vector3(0, -0.5f, 0), new Vector3(60, 1, 60));
        // The walls stand at ±30 and are 6 high, enclosing the 60 × 60 yard.
        Box("WallNorth", map, new Vector3(0, 3, 30), new Vector3(60, 6, 1));
        Box("WallSouth", map, new Vector3(0, 3, -30), new Vector3(60, 6, 1));
        Box("WallEast", map, new Vector3(30, 3, 0), new Vector3(1, 6, 60));
        Box("WallWest", map, new Vector3(-30, 3, 0), new Vector3(1, 6, 60));
        for (int i = 0; i < 4; i++)
        {
            // Each map shifts its covers by 2: map index 1 puts them at x = -13, -3, 7 and 17.
            float x = -15 + i * 10 + index * 2;
            Box("Cover" + (i + 1), map, new Vector3(x, 0.6f, 0), new Vector3(3, 1.2f, 1));
            // Each hiding point stands 1.5 behind its cover, on the far side from the player's
            // start at z = -20.
            Point("HidePoint" + (i + 1), "GangstersHidePoint", map, new Vector3(x, 0, 1.5f));
        }
        // Two player starts, 6 apart, at z = -20.
        Point("PlayerPos1", "PlayerPos", map, new Vector3(0, 0, -20));
        Point("PlayerPos2", "PlayerPos", map, new Vector3(6, 0, -20));
        // Spawn points run from x = -18 to 18 in steps of 4, with z cycling through 8, 14 and 20;
        // i=4 gives (-2, 0, 14).
        for (int i = 0; i < 10; i++) Point("GangstersPoint" + (i + 1), "GangstersPoint", map, new Vector3(-18 + i * 4, 0, 8 + i % 3 * 6));
        return map;
    }

    /// <summary>
    /// Creates the object with all of its components at once.
    /// </summary>
    static GameObject Obj(string name, GameObject parent, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        // A child is reset to its parent's origin, so callers set any offset afterwards.
        if (parent != null)
        {
            go.transform.parent = parent.transform;
            go.transform.localPosition = Vector3.zero;
        }
        return go;
    }

    static GameObject Panel(string name, GameObject parent, bool active, params Type[] types)
    {
        GameObject go = Obj(name, parent, types);
        // Components are added first and the object is then hidden or shown, so a hidden panel
        // still has its fields set.
        go.SetActive(active);
        return go;
    }

    static UILabel Label(string name, GameObject parent, string text = "")
    {
        UILabel label = Obj(name, parent, typeof(UILabel)).GetComponent<UILabel>();
        // Labels default to empty text.
        label.text = text;
        return label;
    }

    static UILabel Counter(string name, GameObject parent)
    {
        // A counter is a label starting at "0" with WordCountAnimation added.
        UILabel label = Label(name, parent, "0");
        label.gameObject.AddComponent<WordCountAnimation>();
        return label;
    }

    static UISprite Sprite(string name, GameObject parent, string sprite)
    {
        UISprite s = Obj(name, parent, typeof(UISprite)).GetComponent<UISprite>();
        s.spriteName = sprite;
        return s;
    }

    /// <summary>A button whose clicks ButtonEvent routes to the screen of the game's state.</summary>
    static GameObject Button(string name, GameObject parent)
    {
        return Obj(name, parent, typeof(ButtonEvent));
    }

    static void Buttons(GameObject parent, params string[] names)
    {
        // Each name becomes a plain ButtonEvent button under the same parent.
        foreach (string name in names) Button(name, parent);
    }

    /// <summary>A button that calls a handler directly, through NGUI's UIButtonMessage.</summary>
    static GameObject Button(string name, GameObject parent, GameObject target, string function)
    {
        // The button calls the function by name on the target rather than going through
        // ButtonEvent.
        UIButtonMessage m = Obj(name, parent, typeof(UIButtonMessage)).GetComponent<UIButtonMessage>();
        m.target = target;
        m.functionName = function;
        return m.gameObject;
    }

    static UISlider Slider(string name, GameObject parent, float value, GameObject receiver, string function)
    {
        UISlider s = Obj(name, parent, typeof(UISlider)).GetComponent<UISlider>();
        // Value, receiver and function name are set together; passing null and null gives a bar
        // that reports to no receiver.
        s.sliderValue = value;
        s.eventReceiver = receiver;
        s.functionName = function;
        return s;
    }

    static GUITexture GuiTexture(string name, GameObject parent, float size, bool active)
    {
        // Every GUI texture is tagged "GUI".
        GameObject go = Panel(name, parent, active, typeof(GUITexture));
        go.tag = "GUI";
        GUITexture t = go.GetComponent<GUITexture>();
        // A square centred on its position: a size of 64 gives Rect(-32, -32, 64, 64).
        t.pixelInset = new Rect(-size / 2, -size / 2, size, size);
        return t;
    }

    static AudioClip Clip(string name, float seconds = 0.5f)
    {
        // A silent mono clip at 44100 Hz, not streamed; the sample count is the seconds times
        // 44100, cut to a whole number, so 0.5 s gives 22050 samples.
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static GameObject Effect(string name, AudioClip sound, float seconds)
    {
        // An effect is a root object with a renderer and a TimedDestroyObject holding a delay and
        // an optional sound, which is null for the tracer.
        GameObject go = Obj(name, null, typeof(Renderer), typeof(TimedDestroyObject));
        go.GetComponent<TimedDestroyObject>().bombAudioClip = sound;
        go.GetComponent<TimedDestroyObject>().DelayTime = seconds;
        return go;
    }

    static void Box(string name, GameObject parent, Vector3 position, Vector3 size)
    {
        // Position is local to the parent and size goes on the collider, so the object itself
        // keeps a scale of 1.
        GameObject go = Obj(name, parent, typeof(BoxCollider));
        go.transform.localPosition = position;
        go.GetComponent<BoxCollider>().size = size;
    }

    static void Point(string name, string tag, GameObject parent, Vector3 position)
    {
        GameObject go = Obj(name, parent);
        // A point is an empty tagged marker placed relative to its map.
        go.tag = tag;
        go.transform.localPosition = position;
    }
}
