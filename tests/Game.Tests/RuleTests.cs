/*
 * Checks the game's rules through Session, each test opening a fresh Session in a using block so
 * that Dispose restores the console and fails the test if any logged exception appears. Tests
 * drive play with command strings passed to Do, call game methods directly, and read PlayerPrefs,
 * static Data fields and UI labels found by name. Because each Session clears saved prefs and
 * resets static state, every test sets up its own preconditions in order.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Session;

/// <summary>The rules the jobs rest on: their branches and error paths.</summary>
public class RuleTests
{
    [Fact]
    public void MessengerKeepsOneSignatureAName()
    {
        using Session s = new Session();
        int heard = 0;
        Callback<int> listener = n => heard += n;
        Messenger<int>.AddListener("test", listener);
        // Once a name has an int listener, the test expects adding or broadcasting that name with
        // another signature to throw.
        Assert.Throws<InvalidOperationException>(() => Messenger<string>.AddListener("test", t => { }));
        Assert.Throws<InvalidOperationException>(() => Messenger<string>.Broadcast("test", "x"));
        Messenger<int>.Broadcast("test", 2);
        Assert.Equal(2, heard);
        // With no listener and the default mode, a broadcast is silent; REQUIRE_LISTENER turns the
        // same case into an exception.
        Messenger<int>.Broadcast("nobody", 1);
        Assert.Throws<InvalidOperationException>(() => Messenger<int>.Broadcast("nobody", 1, Messenger.MsgMode.REQUIRE_LISTENER));
        Messenger<int>.RemoveListener("test", listener);
        // Removing the last listener drops the name from the table, which is what lets a string
        // listener take the same name below.
        Assert.False(MessengerInternal.eventTable.ContainsKey("test"));
        Messenger<string>.AddListener("test", t => heard = -1);
        Messenger<string>.Broadcast("test", "x");
        Assert.Equal(-1, heard);
    }

    [Fact]
    public void BuyingTakesWhatTheCoinsCover()
    {
        using Session s = new Session();
        Data.BaoCunJinbiShu(100);
        // With 100 coins, 11 is refused whole (result 0, coins kept) rather than cut down, while
        // 10 spends all 100.
        Assert.Equal(0, Data.GouMai("10", 11));
        Assert.Equal(100, Data.JinBiShu);
        Assert.Equal(10, Data.GouMai("10", 10));
        Assert.Equal(0, PlayerPrefs.GetInt("JinBiShu"));
        s.StartLevel(1);
        Data.BaoCunJinbiShu(100);
        Assert.Equal(5, UIGameIn.instance.ClickBuy(5, 20));
        Assert.Equal(0, Data.JinBiShu);
        Data.BaoCunJinbiShu(100);
        // 100 coins at price 30 buy 3 of the 5 asked (90 spent, 10 left), so ClickBuy takes as
        // many as the coins cover.
        Assert.Equal(3, UIGameIn.instance.ClickBuy(5, 30));
        Assert.Equal(10, Data.JinBiShu);
        Data.BaoCunJinbiShu(29);
        // 29 coins are below one price of 30, so nothing is bought, coins stay 29 and the message
        // appears after a short wait.
        Assert.Equal(0, UIGameIn.instance.ClickBuy(5, 30));
        Assert.Equal(29, Data.JinBiShu);
        s.Do("wait 0.1");
        Assert.Equal("There is not enough coins.Price:30", Label("Message"));
    }

    [Fact]
    public void WinningTheHighestOpenLevelOpensTheNextOnly()
    {
        using Session s = new Session();
        PlayerPrefs.SetInt("CurrentLevel", 4);
        UIMenuBase.CurrentSelectLevel = 3;
        // Winning level 3 while CurrentLevel is 4 must not lower it; winning level 5 next raises
        // it to 5.
        s.Do("send GameOver ShowGameOverUI true", "wait 0.6");
        Assert.Equal(4, PlayerPrefs.GetInt("CurrentLevel"));
        UIMenuBase.CurrentSelectLevel = 5;
        s.Do("send GameOver ShowGameOverUI true", "wait 0.6");
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
        s.Do("send GameOver ShowGameOverUI false", "wait 0.6");
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.False(Shows("NextBtn"));
        // With no level picked, a game starts on the highest open one.
        UIMenuBase.CurrentSelectLevel = -1;
        // With CurrentLevel at 5 and no selection, the test expects level 6 to be chosen.
        UIMenuBase._instance.StartGameDelay();
        Assert.Equal(6, UIMenuBase.CurrentSelectLevel);
    }

    [Fact]
    public void KillRankingPlacesThePlayerAndRivalsOnlyRise()
    {
        using Session s = new Session();
        s.Do("click PlayBtn", "click ChallangeModeBtn", "wait 5", "send _Player ApplyDamage -100000");
        int[] before = new int[10];
        for (int kills = 1; kills <= 3; kills++)
        {
            GameObject enemy = GameObject.FindGameObjectsWithTag("Gangsters")[0];
            // An enemy counts as dead once its tag stops being Gangsters; 50 shots caps the loop
            // if it never dies.
            for (int shot = 0; shot < 50 && enemy.tag == "Gangsters"; shot++) s.Shoot(enemy);
            Assert.Equal(kills, Data.JiShaShu);
            // Rival kill counts may only grow between kills; before starts at zeros, so the first
            // check passes for any non-negative counts.
            Assert.All(before.Zip(Enemy.Datas, (was, now) => now >= was), Assert.True);
            before = (int[])Enemy.Datas.Clone();
            int[] shown = UIGameIn.instance.rankings.Select(r => int.Parse(r.transform.Find("KillCount").GetComponent<UILabel>().text)).ToArray();
            Assert.Equal(shown.OrderByDescending(n => n), shown);
            int id = int.Parse(UIGameIn.instance.LeadRank.transform.Find("id").GetComponent<UILabel>().text);
            Assert.Equal("you", UIGameIn.instance.rankings[id - 1].transform.Find("name").GetComponent<UILabel>().text);
            Assert.Equal(kills, shown[id - 1]);
            // LeadRank's id is the player's 1-based row, and the row above must hold strictly more
            // kills, so a tie places the player above the rivals.
            Assert.True(id == 1 || shown[id - 2] > kills);
        }
    }

    [Fact]
    public void SwitchingWeaponsSetsIntervalsSoundsAndClips()
    {
        using Session s = new Session();
        s.StartLevel(1);
        float[] interval = new float[13];
        for (int i = 0; i <= 12; i++)
        {
            Messenger<int>.Broadcast("switchWeapon", i);
            interval[i] = Player.ShootingInterval;
            s.Do("wait 0.1");
        }
        // Index 1 fires fastest at 0.08, index 2 slowest at 1.3, index 12 at 0.15, and all others
        // at 0.1.
        Assert.Equal(new[] { 0.1f, 0.08f, 1.3f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.1f, 0.15f }, interval);
        GunSoundControl sound = Find("_Player").GetComponent<GunSoundControl>();
        Assert.Equal(Data.GunType.Pistol, sound.GType);
        Messenger<int>.Broadcast("switchWeapon", 9);
        Assert.Equal(Data.GunType.SnipeRifle1, sound.GType);
        Assert.Null(Find("_Player").GetComponent<Player>().Grenade);
        s.Do("wait 0.1");
        Messenger<int>.Broadcast("switchWeapon", 11);
        // Switching to 11 keeps the sound type from weapon 9 but gives the player a grenade.
        Assert.Equal(Data.GunType.SnipeRifle1, sound.GType);
        Assert.NotNull(Find("_Player").GetComponent<Player>().Grenade);
        Data.QiangZiDan[3] = 0;
        Data.DanHeShangXian[3] = 2;
        s.Do("wait 0.1");
        Messenger<int>.Broadcast("switchWeapon", 3);
        // With weapon 3's magazine empty and 2 spares, switching to it refills the magazine to 30
        // and leaves 1 spare.
        Assert.Equal(30, Data.QiangZiDan[3]);
        Assert.Equal(1, Data.DanHeShangXian[3]);
        s.Do("wait 0.1");
        // Index 13 is past the 0–12 range: no switch_gun sound is printed and weapon 3 stays
        // selected.
        Assert.DoesNotContain("switch_gun", s.Do("send GameController SwitchWeapon 13", "wait 0.1"));
        Assert.Equal(3, Data.ShiYongQiang);
    }

    [Fact]
    public void WavesSplitRolesAndSpawnNoMoreThanTheKillsNeeded()
    {
        using Session s = new Session();
        s.Do("click PlayBtn", "click ChallangeModeBtn", "wait 0.6");
        foreach (float intelligence in new[] { 1f, 15f, 100f })
        {
            Data.DiRenZhiLi = intelligence;
            EnemyManager.instance.CreateEnemy();
            int wave = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[0];
            // For intelligence 1 the bound is 1.1, so exactly one fighter; for 15 it is 2.5, so
            // one or two; for 100 it is 11, capped by the wave size.
            Assert.InRange(Enemy.fightingGCount, 1, Math.Max(1, Math.Min(wave, intelligence * 0.1f + 1f)));
            Assert.InRange(Enemy.randomWalkGCount, 0, wave - 1);
            Assert.InRange(Enemy.hideGCount, 0, wave - 1);
        }
        // Two kills short of the target, the next spawn must bring exactly two enemies, not a full
        // wave.
        Data.JiShaShu = Data.RenWuJiShaShu - 2;
        s.Do("wait 4.1");
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Gangsters").Length);
    }

    [Fact]
    public void ChallengeEnemyCountStaysWithinTwoToAHundred()
    {
        using Session s = new Session();
        Data.BaoCunDiRenShu(100);
        // TAdd at 100 and TReduce at 2 leave the count unchanged, so the saved value holds its
        // limits.
        s.Do("click PlayBtn", "click LevelModeBtn", "click TAdd");
        Assert.Equal(100, Data.ZiDingYiMoShi_DiRenShu);
        Data.BaoCunDiRenShu(2);
        s.Do("click TReduce");
        Assert.Equal(2, PlayerPrefs.GetInt("ZiDingYiMoShi_DiRenShu"));
    }

    [Fact]
    public void SensitivitySliderRoundTrips()
    {
        using Session s = new Session();
        s.Do("click SettingBtn");
        foreach (float slide in new[] { 0f, 0.25f, 0.5f, 0.97f })
        {
            // InvariantCulture keeps the decimal point a dot whatever the machine's locale.
            s.Do("slide SensitivitySlider " + slide.ToString(System.Globalization.CultureInfo.InvariantCulture));
            float sensitivity = Data.LingMinDu;
            // Leaving and reopening settings reloads the slider from the saved value, which must
            // match to two decimals and leave LingMinDu unchanged.
            s.Do("click BackBtn", "click BackBtn", "click SettingBtn", "click SettingsBtn");
            Assert.Equal(slide, Find("SensitivitySlider").GetComponent<UISlider>().sliderValue, 2);
            Assert.Equal(sensitivity, Data.LingMinDu);
        }
    }

    /// <summary>Hits to kill and coins for a kill, by body or head, at the given intelligence.</summary>
    static (int hits, int coins) Kill(Session s, bool head)
    {
        GameObject enemy = GameObject.FindGameObjectsWithTag("Gangsters")[0];
        int coins = Data.JinBiShu, hits = 0;
        // Damage is applied directly with no aiming; the 50-hit cap keeps an enemy that never dies
        // from hanging the test, and the caller then sees 50.
        while (enemy.tag == "Gangsters" && hits < 50)
        {
            enemy.GetComponent<Enemy>().ApplyDamage(head);
            hits++;
        }
        return (hits, Data.JinBiShu - coins);
    }

    [Fact]
    public void EnemiesTakeDamageAndPayByDifficulty()
    {
        using Session s = new Session();
        s.StartLevel(1);
        s.Do("wait 4.1");
        // At level 1, a body kill takes 7 hits and pays 13 coins; a head kill takes 4 hits and
        // pays 16.
        Assert.Equal((7, 13), Kill(s, false));
        Assert.Equal((4, 16), Kill(s, true));
        // Disposing here checks the first session's errors and restores the real console before
        // the second session captures Console.Out as its own.
        s.Dispose();

        using Session hard = new Session();
        Data.DiRenZhiLi = 51;
        hard.Do("click PlayBtn", "click ChallangeModeBtn", "wait 5");
        // At intelligence 51, a kill takes more hits and pays more: 10 body hits for 20 coins, 5
        // head hits for 26.
        Assert.Equal((10, 20), Kill(hard, false));
        Assert.Equal((5, 26), Kill(hard, true));
    }

    [Fact]
    public void PlayerDiesOnceRevivesThenFails()
    {
        using Session s = new Session();
        s.StartLevel(1);
        s.Do("send _Player ApplyDamage 30");
        Assert.Equal(70f, Player.CurLifeValue);
        Assert.Equal("70/100", Label("LifeValue"));
        int offers = 0;
        Messenger.AddListener("ShowRevive", () => offers++);
        // 200 more damage on 70 life clamps at 0 rather than going negative, and the extra hit
        // must not offer a second revive.
        s.Do("send _Player ApplyDamage 200", "send _Player ApplyDamage 10");
        Assert.Equal(0f, Player.CurLifeValue);
        Assert.True(Player.isGameOver);
        Assert.Equal(1, offers);
        // After one revive by video, another lethal hit offers nothing more and ends the game with
        // the Fail screen.
        s.Do("click VideoBtn", "send _Player ApplyDamage 100", "wait 0.6");
        Assert.Equal(1, offers);
        Assert.Equal(1, ShowRevive.ReviveTimes);
        Assert.Equal(Data.GState.GAME_OVER, Data.YouxiZhuangTai);
        Assert.True(Shows("Fail"));
    }
}
