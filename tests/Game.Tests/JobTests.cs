/*
 * Drives the whole game end to end through a Session, one test per job: each test opens a Session,
 * feeds it text commands through Do (clicks, keys, waits in seconds, messages sent to named
 * objects, and slider, drag, touch and swipe input), and checks the returned log text, UI labels
 * and the game's static state. Sound lines in that log start with ♪, so a test proves a sound by
 * searching for its name. Find, Shows and Label come from Session through the using static import.
 * StartLevel, Shoot and KillAll shorten common steps, and a Session built with fresh: false is
 * expected to keep what the one before it saved, which the restart tests check.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>One test a job of shared/JOBS.md, run from the start as a player runs it.</summary>
public class JobTests
{
    /// <summary>
    /// Enemies are recognised only by this tag, so a test that counts enemies also counts on every
    /// live enemy keeping it.
    /// </summary>
    static GameObject[] Enemies() { return GameObject.FindGameObjectsWithTag("Gangsters"); }

    /// <summary>The enemies' role slots in use: fighting, random walk, hide.</summary>
    static int[] Slots()
    {
        // The field names must match Enemy's private static fields exactly: a wrong name makes
        // GetField return null, and the chained GetValue throws a NullReferenceException. The
        // order of the names fixes the order of the array checked against { 3, 0, 0 } below.
        return new[] { "hasFightingGCount", "hasRandomWalkGCount", "hasHideGCount" }
            .Select(n => (int)typeof(Enemy).GetField(n, BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).ToArray();
    }

    [Fact]
    public void MainMenuOpensItsScreensAndExits()
    {
        using Session s = new Session();
        // The click is proved by its sound and by the state change that follows.
        Assert.Contains("♪ button_click", s.Do("click PlayBtn"));
        Assert.Equal(Data.GState.GAME_SELECTMAP, Data.YouxiZhuangTai);
        Assert.True(Shows("ChallangeModeBtn"));
        s.Do("click BackBtn", "click ShopBtn");
        Assert.Equal(Data.GState.GAME_SHOP, Data.YouxiZhuangTai);
        Assert.True(Shows("FreeCoinsBtn"));
        s.Do("key Escape");
        Assert.Equal(Data.GState.GAME_SELECTMAP, Data.YouxiZhuangTai);
        s.Do("click BackBtn", "click SettingBtn");
        Assert.True(Shows("MusicToggle"));
        s.Do("key Escape", "click BackBtn");
        Assert.Equal(Data.GState.GAME_MENU, Data.YouxiZhuangTai);
        Assert.Contains("RiseSdk: OnExit", s.Do("click ExitBtn"));
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void ModeSelectOpensLevelsOrStartsAChallenge()
    {
        using Session s = new Session();
        s.Do("click PlayBtn", "click LevelModeBtn");
        Assert.Equal(Data.GState.GAME_MAP, Data.YouxiZhuangTai);
        Assert.True(Shows("Level10"));
        s.Do("click BackBtn", "click ChallangeModeBtn", "wait 0.6");
        Assert.Equal(Data.Mode.Custom, Data.MoShi);
        Assert.Equal(Data.GState.GAME_PLAY, Data.YouxiZhuangTai);
        Assert.True(Shows("Ranking"));
        Assert.Equal("Wave 1", Label("WaveText"));
    }

    [Fact]
    public void LevelScreenPagesAndPicksOpenLevelsOnly()
    {
        using Session s = new Session();
        // With CurrentLevel at 12, levels up to 13 are open. On the second page slot n is level 10
        // + n, so Lock3 (level 13) is hidden and Lock4 (level 14) is shown.
        PlayerPrefs.SetInt("CurrentLevel", 12);
        s.Do("click PlayBtn", "click LevelModeBtn", "click NextBtn");
        Assert.Equal("Level 11 -- 20", Label("ModeDesc"));
        Assert.Equal("11", Label("Num1"));
        Assert.False(Shows("Lock3"));
        Assert.True(Shows("Lock4"));
        s.Do("click Level4");
        // Level4 is locked, so the click changes nothing and the selection stays at 13, the last
        // open level, not 14.
        Assert.Equal(13, UIMenuBase.CurrentSelectLevel);
        s.Do("click Level2");
        Assert.Equal(12, UIMenuBase.CurrentSelectLevel);
        s.Do("click PreBtn", "click Map3Btn");
        Assert.Equal("Level 1 -- 10", Label("ModeDesc"));
        Assert.Equal(3, Data.CurMapIndex);
        // The marker must sit exactly on the chosen map's button.
        Assert.Equal(Find("Map3Btn").transform.position, Find("MapMarker").transform.position);
        s.Do("click PreBtn");
        Assert.Equal("1", Label("Num1"));
    }

    [Fact]
    public void ChallengeSettingsCountEnemiesAndSetIntelligence()
    {
        using Session s = new Session();
        s.Do("click PlayBtn", "click LevelModeBtn", "click TAdd");
        // The count starts at 10, so one TAdd shows 11 and two TReduce then store 9.
        Assert.Equal("11", Label("EnemyCount"));
        s.Do("click TReduce", "click TReduce");
        Assert.Equal(9, PlayerPrefs.GetInt("ZiDingYiMoShi_DiRenShu"));
        s.Do("slide IntelligentSlider 0.5");
        Assert.Equal(51f, Data.DiRenZhiLi);
        Assert.Contains("51", Label("IntelligentText"));
        // The negative damage raises the player's life so that the player outlives the wave.
        s.Do("click BackBtn", "click ChallangeModeBtn", "wait 5", "send _Player ApplyDamage -100000");
        Assert.Equal(51f, PlayerPrefs.GetFloat("DiRenZhiLi"));
        // Intelligence 51 lets up to 3 of the 3 of wave 1 fight at once.
        Assert.InRange(Enemy.fightingGCount, 1, 3);
        s.KillAll();
        // The wave's reward is checked only after every enemy has been killed.
        Assert.Equal(60, Data.RewardCoins);
    }

    [Fact]
    public void SettingsToggleMusicAndSoundAndSetSensitivity()
    {
        using Session s = new Session();
        s.Do("click SettingBtn", "click MusicToggle");
        // Turning music off shows the "off" sprite and stores 0 under "ismusic"; the second click
        // turns it back on and restarts the menu music.
        Assert.Equal("off", Find("MusicToggle").GetComponent<UISprite>().spriteName);
        Assert.Equal(0, PlayerPrefs.GetInt("ismusic"));
        Assert.Contains("♪ menu_music", s.Do("click MusicToggle"));
        s.Do("click SoundToggle");
        Assert.False(Data.ShenyinKai);
        // With sound off, a click logs no ♪ line at all.
        Assert.DoesNotContain("♪", s.Do("click BackBtn"));
        s.Do("click BackBtn", "click SettingBtn", "click SettingsBtn");
        Assert.Equal(0.47f, Find("SensitivitySlider").GetComponent<UISlider>().sliderValue, 3);
        s.Do("slide SensitivitySlider 0.8");
        Assert.Equal(0.83f, Data.LingMinDu, 3);
        // The label is the fixed text followed by the float's default string form, so any change
        // in how LingMinDu is rounded changes this text too.
        Assert.Equal("Adjust Sensitivity:     " + Data.LingMinDu, Label("SensitivityText"));
    }

    [Fact]
    public void WeaponStoreUnlocksBuysAndEquips()
    {
        using Session s = new Session();
        s.Do("click ShopBtn", "click WeaponsBtn", "click WeaponW2");
        Assert.False(Shows("WeaponLock12"));
        // Worked coins: the game starts with 1000, so this 1500 unlock fails. Adding 1000 gives
        // 2000, and the unlock then leaves 500; one BuyBullet then costs 100 and leaves 400.
        Assert.Equal("1500", Label("UnlockPrice"));
        Assert.True(Find("Gun1Model").activeSelf);
        s.Do("click UnlockBtn");
        Assert.False(Data.YiYouQiang[1]);
        Assert.StartsWith("There is not enough coins", Label("Message"));
        s.Do("send GameController AddPointsByAds 1000", "click UnlockBtn");
        Assert.True(Data.YiYouQiang[1]);
        Assert.Equal("500", Label("Coins"));
        s.Do("click WeaponW2", "click BuyBullet");
        Assert.Equal(1, Data.DangQianJiQiang);
        Assert.Equal("15/X", Label("Clips2"));
        Assert.Equal(400, Data.JinBiShu);
        // W1 is unlocked through a rewarded ad with argument 5, not with coins.
        Assert.Contains("RiseSdk: ShowRewardAd(5)", s.Do("click WeaponW1", "click UnlockBtn"));
        Assert.False(Shows("WeaponLock1"));
        Transform center = Find("GunCenter").transform, gunCamera = Find("GunCamera").transform;
        Vector3 turned = center.localEulerAngles, original = gunCamera.localPosition;
        // A 40 pixel drag turns the preview. Full screen must disable the camera's controller and
        // bring the camera more than 1 unit closer to the centre, and leaving it must put the
        // camera back exactly.
        s.Do("drag GunPreview 40 0", "click FullScreenBtn", "wait 1");
        Assert.NotEqual(turned, center.localEulerAngles);
        Assert.False(gunCamera.GetComponent<CameraController>().enabled);
        Assert.True(Vector3.Distance(gunCamera.localPosition, center.localPosition) < Vector3.Distance(original, center.localPosition) - 1);
        s.Do("click FullScreenBtn", "wait 1");
        Assert.True(gunCamera.GetComponent<CameraController>().enabled);
        Assert.Equal(original, gunCamera.localPosition);
        // s is disposed here so that the second session starts after it; the using declaration
        // disposes it once more when the method ends.
        s.Dispose();
        using Session restart = new Session(fresh: false);
        // Unlocks, coins and clip capacity must survive the restart.
        Assert.True(Data.YiYouQiang[0] && Data.YiYouQiang[1]);
        Assert.Equal(400, Data.JinBiShu);
        Assert.Equal(15, Data.DanHeShangXian[1]);
    }

    [Fact]
    public void FreeCoinsPayForAVideoThenCoolDown()
    {
        using Session s = new Session();
        s.Do("click ShopBtn");
        Assert.Contains("RiseSdk: ShowRewardAd(0)", s.Do("click FreeCoinsBtn"));
        // The ad adds 300 to the starting 1000. The label then counts down from about 20 seconds,
        // and a second click inside that time shows no ad.
        Assert.Equal(1300, Data.JinBiShu);
        Assert.Matches("00:00:2[0-4]", Label("FreeShow"));
        Assert.DoesNotContain("RiseSdk", s.Do("click FreeCoinsBtn"));
    }

    [Fact]
    public void StartingALevelBuildsTheMapAndHoldsTimeForTheBriefing()
    {
        using Session s = new Session();
        PlayerPrefs.SetInt("CurrentLevel", 2);
        // With CurrentLevel 2, Level3 is the last open level and can be played.
        s.Do("click PlayBtn", "click LevelModeBtn", "click Level3", "click PlayBtn", "wait 0.6");
        Assert.Single(GameObject.FindGameObjectsWithTag("MAP"));
        Assert.Equal(-20, Find("_Player").transform.position.z, 3);
        Assert.Equal(Data.DangQianJiQiang, Data.ShiYongQiang);
        Assert.False(Shows("SwitchBtn"));
        Assert.Equal("5", Label("BriefKills"));
        Assert.True(Shows("Tutorial"));
        // While the briefing is open no enemies spawn, even after 6 seconds; they come 4.5 seconds
        // after okBtn.
        s.Do("wait 6");
        Assert.Empty(Enemies());
        s.Do("click okBtn", "wait 4.5");
        Assert.Equal(5, Enemies().Length);
        Assert.Equal("5/5", Label("Kills"));
        // Weapon 12 in level 1 starts with 12 rounds, as the "11/10" after one shot shows.
        Assert.Equal("30/5", Label("GunClip"));
        s.Do("wait 1");
        Assert.False(Shows("Tutorial"));
    }

    [Fact]
    public void ShootingHurtsKillsAndPays()
    {
        using Session s = new Session();
        s.StartLevel(1);
        s.Do("wait 4.5");
        Assert.Contains("♪ pistol_shoot", s.Shoot(Enemies()[0]));
        Assert.Equal("11/10", Label("GunClip"));
        Assert.Equal(1, Data.SheJiShu);
        s.KillAll();
        Assert.Equal("+13 coins", Label("KillMsg"));
        Assert.Equal(3, Data.JiShaShu);
        // Worked coins: 1000 at the start plus 3 kills × 13 gives 1039.
        Assert.Equal(1039, Data.JinBiShu);
        s.Do("wait 1");
        Assert.Equal(Data.GState.GAME_OVER, Data.YouxiZhuangTai);
    }

    [Fact]
    public void EmptyClipReloadsOrClicksAndTheScopeZooms()
    {
        using Session s = new Session();
        s.StartLevel(1);
        // With one spare and an empty gun, the reload moves the spare in, so the label reads 12/0.
        // The gun is then emptied again with no spare left, so firing gives only the empty click.
        Data.DanHeShangXian[12] = 1;
        Data.QiangZiDan[12] = 0;
        Assert.Contains("♪ pistol_clip_out", s.Do("click ReloadBtn", "wait 0.4"));
        Assert.Equal("12/0", Label("GunClip"));
        Data.QiangZiDan[12] = 0;
        Assert.Contains("♪ shot_empty", s.Do("press FireBtn", "release FireBtn"));
        // Each switch needs about a second, so the waits of 1.1 let the first switch finish before
        // the second one; two switches end on weapon 9.
        s.Do("click SwitchBtn", "wait 1.1", "click SwitchBtn");
        Assert.Equal(9, Data.ShiYongQiang);
        s.Do("click SlightBtn", "wait 0.1");
        Assert.True(Shows("SniperSight"));
        Assert.True(Shows("CameraFovSlider"));
        // The scope starts at the field of view in Data.ShiJiao; the slider at 1 gives 45, and
        // leaving the scope restores 60.
        Assert.Equal(Data.ShiJiao, Camera.main.fov);
        s.Do("slide CameraFovSlider 1");
        Assert.Equal(45, Camera.main.fov, 3);
        s.Do("click SlightBtn", "wait 0.1");
        Assert.False(Shows("SniperSight"));
        Assert.Equal(60, Camera.main.fov);
        s.Dispose();

        using Session challenge = new Session();
        // The same scope check runs in challenge mode, with its own time for the wave to start.
        challenge.Do("click PlayBtn", "click ChallangeModeBtn", "wait 1.2", "click SwitchBtn", "wait 1.1", "click SwitchBtn", "click SlightBtn", "wait 0.1");
        Assert.True(Shows("CameraFovSlider"));
        challenge.Do("click SlightBtn", "wait 0.1");
        Assert.False(Shows("CameraFovSlider"));
    }

    [Fact]
    public void MovingWalksAimsJumpsAndCrouches()
    {
        using Session s = new Session();
        s.StartLevel(1);
        Transform player = Find("_Player").transform;
        Vector3 start = player.position;
        // Dragging 60 pixels up for one second must carry the player more than 2 units forward and
        // play a footstep sound.
        string steps = s.Do("touch 100 100", "move 100 160", "wait 1");
        Assert.Contains("♪ footstep_1", steps);
        Assert.True(player.position.z > start.z + 2);
        s.Do("lift", "wait 0.2");
        Vector3 stopped = player.position;
        // After the stick is lifted, a swipe turns the player without moving it.
        s.Do("wait 0.5", "swipe 90 0");
        Assert.Equal(stopped, player.position);
        Assert.InRange(player.eulerAngles.y, 30, 60);
        s.Do("click JumpBtn", "wait 0.3");
        // The jump must pass 0.5 within 0.3 seconds and be back on the ground at 0 by 0.8 seconds.
        Assert.True(player.position.y > 0.5f);
        s.Do("wait 0.5");
        Assert.Equal(0, player.position.y, 3);
        float stand = Find("towardto").transform.position.y;
        // StandBtn crouches: the aim point "towardto" drops by more than 0.5, and SquatBtn brings
        // it back exactly.
        s.Do("click StandBtn");
        Assert.True(Shows("SquatBtn"));
        Assert.True(Find("towardto").transform.position.y < stand - 0.5f);
        s.Do("click SquatBtn");
        Assert.Equal(stand, Find("towardto").transform.position.y, 3);
        // The stick's finger lifted outside its strip still puts the stick away.
        s.Do("touch 100 100", "move 400 100", "lift", "wait 0.1");
        Assert.False(Shows("JoystickBg"));
        float yaw = player.eulerAngles.y;
        // After FingerMoveDisable, a swipe must leave the yaw unchanged.
        s.Do("send JoystickEvent FingerMoveDisable", "swipe 90 0");
        Assert.Equal(yaw, player.eulerAngles.y);
    }

    [Fact]
    public void WeaponsInBattleSwitchByTheLevelsRulesAndThrowGrenades()
    {
        using Session s = new Session();
        PlayerPrefs.SetInt("CurrentLevel", 1);
        // Level 2 starts on weapon 12 with no switch button; choosing grenades selects weapon 11
        // and shows it.
        s.StartLevel(2);
        Assert.Equal(12, Data.ShiYongQiang);
        Assert.False(Shows("SwitchBtn"));
        s.Do("click GrenadeBtn");
        Assert.Equal(11, Data.ShiYongQiang);
        Assert.True(Shows("SwitchBtn"));
        Assert.Equal("4", Label("Grenades"));
        s.Do("wait 4.5");
        string thrown = s.Shoot(Enemies()[0]);
        Assert.Contains("♪ grenade_explode", thrown);
        // The throw at the enemy uses one grenade, so 4 becomes 3.
        Assert.Equal("3", Label("Grenades"));
        s.Do("wait 1.1", "click SwitchBtn");
        Assert.Equal(12, Data.ShiYongQiang);
        s.Do("click GrenadeBtn", "click GrenadeBtn");
        // Selecting grenades again must not use one, so the count stays at 3.
        Assert.Equal(3, Data.DanHeShangXian[11]);
        Assert.Equal(970 + Data.RewardCoins, Data.JinBiShu);
    }

    [Fact]
    public void BattleShopSellsClipsAndMedkitsAndHeals()
    {
        using Session s = new Session();
        // This runs before the level starts, so the level begins with the medkit count this call
        // stores.
        Data.BaoCunYaoXiang(0);
        s.StartLevel(1);
        s.Do("click ClipBtn");
        Assert.Equal("12/15", Label("GunClip"));
        Assert.Equal("+5/-25 coins", Label("KillMsg"));
        s.Do("click MedicalBtn");
        // With no medkits, the first click buys 5.
        Assert.Equal("5", Label("Medkits"));
        s.Do("send _Player ApplyDamage 75", "click MedicalBtn");
        // Worked life: 100 − 75 = 25, and one kit adds 40 to give 65. Of the next two clicks the
        // first caps life at 100 and uses a kit (4 to 3); the second, at full life, uses none.
        Assert.Equal(65f, Player.CurLifeValue);
        Assert.Equal("4", Label("Medkits"));
        s.Do("click MedicalBtn", "click MedicalBtn");
        Assert.Equal(100f, Player.CurLifeValue);
        Assert.Equal("3", Label("Medkits"));
    }

    [Fact]
    public void EnemiesSpawnOnPointsFightShootReloadAndDie()
    {
        using Session s = new Session();
        s.StartLevel(1);
        // Life becomes 100 + 1000 = 1100, so the bound of 1100 below proves that enemies hit the
        // player.
        s.Do("send _Player ApplyDamage -1000", "wait 4.1");
        Vector3[] points = GameObject.FindGameObjectsWithTag("GangstersPoint").Select(p => p.transform.position).ToArray();
        Assert.Equal(3, Enemies().Length);
        // Each enemy must stand within 0.5 of a spawn point.
        Assert.All(Enemies(), e => Assert.Contains(points, p => Vector3.Distance(p, e.transform.position) < 0.5f));
        // A hit draws a walking or hiding enemy into the fight, with its role slot.
        foreach (GameObject e in Enemies()) e.GetComponent<Enemy>().ApplyDamage(false);
        Assert.Equal(new[] { 3, 0, 0 }, Slots());
        string fight = s.Do("wait 30");
        Assert.True(Player.CurLifeValue < 1100);
        Assert.Contains("_reload", fight);
        // A reload must be followed by an enemy's gunshot within the same 30 seconds of fighting.
        Assert.Matches("_reload[\\s\\S]*enemy_(ak47|m4a1)_shoot", fight);
        Assert.Contains(Enemies(), e => e.GetComponent<Enemy>().gState != Enemy.EnemyState.Idle);
        Assert.Contains("♪ enemy_die_", s.KillAll());
    }

    [Fact]
    public void WavesRankTheKillsAndLevelsEndByTheirRules()
    {
        using Session s = new Session();
        s.Do("click PlayBtn", "click ChallangeModeBtn", "wait 5");
        s.KillAll();
        // Clearing wave 1 starts wave 2 and puts the player first in the ranking with 3 kills.
        Assert.Equal("Wave 2", Label("WaveText"));
        Assert.Equal("you", Find("Ranking").transform.Find("LeadRank/name").GetComponent<UILabel>().text);
        Assert.Equal("3", Find("Ranking").transform.Find("LeadRank/KillCount").GetComponent<UILabel>().text);
        s.Do("wait 4.5", "send _Player ApplyDamage -100000");
        Assert.Equal(5, Enemies().Length);
        // Even with the player kept alive, ten minutes of play ends the challenge with Fail.
        s.Do("wait 600");
        Assert.Equal(Data.GState.GAME_OVER, Data.YouxiZhuangTai);
        Assert.True(Shows("Fail"));
        s.Dispose();

        using Session level = new Session();
        PlayerPrefs.SetInt("CurrentLevel", 10);
        level.StartLevel(11);
        level.Do("wait 4.5", "send _Player ApplyDamage -100000");
        // Killing every enemy does not win level 11; the failure leaves CurrentLevel at 10.
        level.KillAll();
        level.Do("wait 1");
        Assert.True(Shows("Fail"));
        Assert.Equal(10, PlayerPrefs.GetInt("CurrentLevel"));
        level.Do("click RestartBtn", "click okBtn", "send _Player ApplyDamage -100000");
        // 02:20 is 140 seconds. No beep comes in the first 129; the next 12 seconds, which pass
        // the 140 mark, give 11 beeps and end the game.
        Assert.Equal("02:20", Label("Time"));
        Assert.DoesNotContain("countdown_beep", level.Do("wait 129"));
        Assert.Equal(Data.GState.GAME_PLAY, Data.YouxiZhuangTai);
        string beeps = level.Do("wait 12");
        // Splitting on the sound's name gives one more piece than there are beeps, hence the − 1.
        Assert.Equal(11, beeps.Split("countdown_beep").Length - 1);
        Assert.Equal(Data.GState.GAME_OVER, Data.YouxiZhuangTai);
    }

    [Fact]
    public void DeathOffersARevive()
    {
        using Session s = new Session();
        s.StartLevel(1);
        s.Do("send _Player ApplyDamage 100");
        Assert.True(Shows("ReviveUI"));
        // The revive ad restores full life and clears isGameOver.
        Assert.Contains("RiseSdk: ShowRewardAd(1)", s.Do("click VideoBtn"));
        Assert.False(Shows("ReviveUI"));
        Assert.Equal(100f, Player.CurLifeValue);
        Assert.False(Player.isGameOver);
        // A second death offers no revive; the camera holder drops to 0.3 and Fail shows.
        s.Do("send _Player ApplyDamage 100", "wait 1");
        Assert.False(Shows("ReviveUI"));
        Assert.Equal(0.3f, Find("PlayerController").transform.localPosition.y, 3);
        Assert.True(Shows("Fail"));
        s.Dispose();

        using Session timeOut = new Session();
        timeOut.StartLevel(1);
        // An unanswered revive offer closes on its own within 6.5 seconds and ends the game.
        timeOut.Do("send _Player ApplyDamage 100", "wait 6.5");
        Assert.False(Shows("ReviveUI"));
        Assert.Equal(Data.GState.GAME_OVER, Data.YouxiZhuangTai);
    }

    [Fact]
    public void ResultsCountUpAndLeadOn()
    {
        using Session s = new Session();
        s.StartLevel(1);
        s.Do("wait 4.5");
        s.KillAll(head: true);
        string win = s.Do("wait 0.6");
        Assert.Contains("♪ game_win", win);
        // The result counts up: fewer than 3 kills show after 0.6 seconds, and the final 3 after
        // about 2.2 seconds.
        Assert.True(int.Parse(Label("ResultKills")) < 3);
        s.Do("wait 1.6");
        Assert.Equal("3", Label("ResultKills"));
        Assert.Equal("3", Label("ResultHeadShots"));
        Assert.Equal("48", Label("ResultCoins"));
        Assert.True(Shows("NextBtn"));
        // Winning level 1 stores 1 as CurrentLevel.
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLevel"));
        // The game is over, so its clock no longer counts down.
        Assert.DoesNotContain("countdown_beep", s.Do("wait 120"));
        s.Do("click NextBtn", "wait 0.1");
        // NextBtn moves straight to level 2's briefing, which asks for 4 kills.
        Assert.Equal(2, UIMenuBase.CurrentSelectLevel);
        Assert.Equal("4", Label("BriefKills"));
        s.Do("click okBtn", "click PauseBtn", "wait 0.6", "click Menu");
        Assert.Equal(Data.GState.GAME_SELECTMAP, Data.YouxiZhuangTai);
        s.Dispose();

        using Session last = new Session();
        PlayerPrefs.SetInt("CurrentLevel", 49);
        last.StartLevel(50);
        last.Do("wait 4.5", "send _Player ApplyDamage -100000");
        last.KillAll(head: true);
        last.Do("wait 1");
        Assert.True(Shows("Win"));
        // The last level, 50, shows no NextBtn and offers the shop instead.
        Assert.False(Shows("NextBtn"));
        Assert.True(Shows("ShopBtn"));
    }

    [Fact]
    public void PauseFreezesResumesAndLeaves()
    {
        using Session s = new Session();
        s.StartLevel(1);
        Assert.Contains("RiseSdk: ShowAd(\"pause\")", s.Do("click PauseBtn", "wait 0.6"));
        Assert.Equal(Data.GState.GAME_PAUSE, Data.YouxiZhuangTai);
        // Pausing shows an ad and sets timeScale to 0, so no enemy spawns in the next 5 seconds;
        // after Resume they arrive within 4.
        Assert.Equal(0, Time.timeScale);
        s.Do("wait 5");
        Assert.Empty(Enemies());
        s.Do("click Resume", "wait 4");
        Assert.Equal(Data.GState.GAME_PLAY, Data.YouxiZhuangTai);
        Assert.Equal(3, Enemies().Length);
        // Escape also pauses. Leaving to the menu clears the enemies and the HUD and stops the
        // level's clock, so no Fail appears later.
        s.Do("key Escape", "wait 0.6", "click Menu", "wait 0.1");
        Assert.Empty(Enemies());
        Assert.True(Shows("LevelModeBtn"));
        Assert.False(Shows("GameInUI"));
        Assert.DoesNotContain("countdown_beep", s.Do("wait 120"));
        Assert.False(Shows("Fail"));
    }

    [Fact]
    public void ExitDialogCancelsOrEnds()
    {
        using Session s = new Session();
        s.Do("click ShopBtn", "send GameExit ShowGameExit true");
        Assert.Equal(Data.GState.GAME_EXIT, Data.YouxiZhuangTai);
        Assert.True(Shows("ExitUI"));
        s.Do("click Cancel");
        // Cancel returns to the state the dialog was opened from, here the shop.
        Assert.Equal(Data.GState.GAME_SHOP, Data.YouxiZhuangTai);
        Assert.False(Shows("ExitUI"));
        s.Do("send GameExit ShowGameExit true", "click Exit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SoundsFollowTheGame()
    {
        using Session s = new Session();
        string battle = s.StartLevel(1) + s.Do("wait 1");
        Assert.Contains("♪ ambience_", battle);
        Data.QiangZiDan[12] = 0;
        string reload = s.Do("click ReloadBtn", "wait 2");
        // The reload sounds must come in this order: clip out, clip in, bolt pull.
        Assert.Matches("pistol_clip_out[\\s\\S]*pistol_clip_in[\\s\\S]*pistol_boltpull", reload);
        s.Do("click SwitchBtn", "wait 1.1", "click SwitchBtn", "wait 1.1");
        Assert.Contains("♪ sniperifle1_shoot", s.Do("press FireBtn", "release FireBtn"));
        // The sniper rifle's bolt pull follows its shot within 0.7 seconds.
        Assert.Contains("sniperifle1_boltpull", s.Do("wait 0.7"));
        Assert.Contains("♪ menu_music", s.Do("click PauseBtn", "wait 0.7"));
    }

    [Fact]
    public void MessagesShowAndFade()
    {
        using Session s = new Session();
        s.StartLevel(1);
        s.Do("press FireBtn", "release FireBtn");
        Assert.False(Shows("Message"));
        Data.DanHeShangXian[12] = 0;
        s.Do("press FireBtn", "release FireBtn");
        // With no spare clips, firing shows this message; it is gone after 3.1 seconds.
        Assert.Equal("No Bullets. Please Clice Bullet Icon To Buy.", Label("Message"));
        s.Do("wait 3.1");
        Assert.False(Shows("Message"));
        Data.DanHeShangXian[12] = 10;
        s.Do("wait 4");
        // The loop shoots up to 20 times until the enemy's life bar shows. The bar must then read
        // between 0.5 and 0.9 and hide again 2.1 seconds later.
        for (int shot = 0; shot < 20 && !Shows("EnemyLife"); shot++) s.Shoot(Enemies()[0]);
        Assert.InRange(Find("EnemyLife").GetComponent<UISlider>().sliderValue, 0.5f, 0.9f);
        s.Do("wait 2.1");
        Assert.False(Shows("EnemyLife"));
        s.Dispose();

        using Session waves = new Session();
        waves.Do("click PlayBtn", "click ChallangeModeBtn", "wait 0.6");
        Color before = Find("WaveText").GetComponent<UILabel>().color;
        waves.Do("wait 0.3");
        // The wave text changes colour while it shows and is hidden after 5 more seconds.
        Assert.NotEqual(before, Find("WaveText").GetComponent<UILabel>().color);
        waves.Do("wait 5");
        Assert.False(Shows("WaveText"));
    }

    [Fact]
    public void AdOfferCoinsArriveWithAMessage()
    {
        using Session s = new Session();
        s.Do("send GameController AddPointsByAds 250");
        // The coins are saved at once under "JinBiShu", and the message names the amount.
        Assert.Equal(1250, Data.JinBiShu);
        Assert.Equal(1250, PlayerPrefs.GetInt("JinBiShu"));
        Assert.Equal("Get 250 coins", Label("Message"));
    }

    [Fact]
    public void RewardedVideoUnlocksAMapForGood()
    {
        using Session s = new Session();
        s.Do("click PlayBtn", "send RiseSdkListener RewardAdWatched 3");
        // The ad unlocks map 3 only, and the unlock survives the restart.
        Assert.False(Shows("MapLock3"));
        Assert.True(Shows("MapLock2"));
        s.Dispose();
        using Session restart = new Session(fresh: false);
        restart.Do("click PlayBtn");
        Assert.False(Shows("MapLock3"));
        Assert.True(Shows("MapLock4"));
    }

    [Fact]
    public void ScreenHelpersScaleShowAndMove()
    {
        using Session s = new Session();
        Assert.Equal(1f, CorrectGUIRect.xBili);
        float sea = Find("Sea").GetComponent<Renderer>().sharedMaterial.mainTextureOffset.y;
        s.Do("wait 1");
        // The sea's texture offset must go down over a second.
        Assert.True(Find("Sea").GetComponent<Renderer>().sharedMaterial.mainTextureOffset.y < sea);
        Camera viewport = Find("ViewportCamera").GetComponent<Camera>();
        Assert.NotEqual(new Rect(0, 0, 1, 1), viewport.rect);
        // The viewport camera's orthographic size must equal its rect height.
        Assert.Equal(viewport.rect.height, viewport.orthographicSize, 3);
        s.Do("click ShopBtn", "wait 0.5");
        // The free-coin reward counts up: between 100 and 200 after 0.5 seconds, and 300 after
        // 1.1.
        Assert.InRange(int.Parse(Label("FreeCoinsReward")), 100, 200);
        s.Do("wait 0.6");
        Assert.Equal("300", Label("FreeCoinsReward"));
        s.Do("click WeaponsBtn");
        Assert.IsType<RenderTexture>(Find("GunPreview").GetComponent<UITexture>().mainTexture);
        s.Do("click BackBtn", "click BackBtn");
        s.StartLevel(1);
        Assert.StartsWith("lightmap_", LightmapSettings.lightmaps[0].lightmapFar.name);
        s.Do("click SwitchBtn", "wait 1.1", "click SwitchBtn", "click SlightBtn", "wait 0.1");
        // The sight covers 800 × 480 pixels around the centre.
        Assert.Equal(new Rect(-400, -240, 800, 480), Find("SniperSight").GetComponent<GUITexture>().pixelInset);
        s.Do("click SlightBtn", "wait 4.5", "send _Player ApplyDamage -1000");
        GameObject enemy = Enemies()[0];
        // The loop stops as soon as the enemy's tag changes, at most after 20 head shots.
        for (int shot = 0; shot < 20 && enemy.tag == "Gangsters"; shot++) s.Shoot(enemy, head: true);
        Assert.True(Shows("HitBody(Clone)"));
        Assert.True(Shows("HeadShot"));
        s.Do("wait 0.3");
        // The head-shot mark is scaled to 2 at 0.3 seconds and back to 1 after 2.5.
        Assert.Equal(2, Find("UserHeadShot").transform.localScale.x, 3);
        s.Do("click GrenadeBtn", "press FireBtn", "release FireBtn");
        Transform grenade = Find("Grenade(Clone)").transform;
        Vector3 thrown = grenade.position;
        s.Do("wait 0.03");
        // The expected distance is 12 × Commands.FrameTime, so changing the frame step changes
        // this bound too.
        Assert.Equal(12 * Commands.FrameTime, Vector3.Distance(thrown, grenade.position), 3);
        s.Do("wait 2.2");
        Assert.False(Shows("HitBody(Clone)"));
        Assert.False(Shows("HeadShot"));
        Assert.Equal(1, Find("UserHeadShot").transform.localScale.x, 3);
        s.Do("click PauseBtn", "wait 0.55");
        // The pause panel slides in: it is still above 0 at 0.55 seconds and at 0 after 1.55.
        Assert.True(Find("PauseUI").transform.localPosition.y > 0);
        s.Do("wait 1");
        Assert.Equal(0, Find("PauseUI").transform.localPosition.y, 3);
    }
}
