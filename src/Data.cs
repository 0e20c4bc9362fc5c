using UnityEngine;

/// <summary>
/// 游戏数据: the game's state, the guns' tables and the progress kept in PlayerPrefs. Saved values
/// are read when the class is first used, with the start values below as defaults; every
/// BaoCun/ZengJia/save method sets its value and saves it at once.
/// Weapon ids 0–13 index every per-gun array: 0–8 rifles and machine guns, 9–10 sniper rifles,
/// 11 grenades, 12 the pistol every level allows, 13 the fail view.
/// </summary>
public static class Data
{
    public enum GState
    {
        GAME_NONE,
        GAME_MENU,
        GAME_SELECTMAP,
        GAME_MAP,
        GAME_SELECTWEAPON,
        GAME_SETTING,
        GAME_SHOP,
        GAME_STORE,
        GAME_PLAY,
        GAME_PAUSE,
        GAME_OVER,
        GAME_EXIT
    }

    public enum Mode
    {
        Level,//关卡模式
        Custom//挑战模式
    }

    /// <summary>
    /// Weapon id n has GunType n for 0–10; weapon 12 is the Pistol.
    /// </summary>
    public enum GunType
    {
        AK47,
        M4A1,
        M3,
        MP5,
        M249,
        MAC10,
        P90,
        SG552,
        Aug,
        SnipeRifle1,
        SnipeRifle2,
        Pistol
    }

    //本局状态，不保存
    public static GState YouxiZhuangTai = GState.GAME_MENU;//游戏状态，从主菜单开始
    public static Mode MoShi = Mode.Level;//游戏模式
    public static int CurMapIndex = 1;//当前地图，从1开始
    public static int ShiYongQiang = 12;//手上的武器
    public static bool ShenyinKai = true;//音效开关
    public static bool YinyueKai = true;//音乐开关
    public static int JiShaShu;//本局击杀数
    public static int RenWuJiShaShu;//任务要求的击杀数
    public static int KillCount;//结算的击杀数
    public static int HeadShotCount;//爆头数
    public static int SheJiShu;//射击次数
    public static int SheZhongShu;//射中次数
    public static int RewardCoins;//本局获得的金币
    public static int RewardScores;//本局获得的积分
    public static int CustomWaveShu;//挑战模式本波敌人数
    public static int CustomWaveJiShaShu;//挑战模式本波击杀数
    public static int RenWuXianShi = 600;//挑战模式限时（秒）
    public static float ZuiXiaoShiJiao = 8f;//瞄准镜最小视角
    public static float ZuiDaShiJiao = 45f;//瞄准镜最大视角，比最小大37度
    public static float ShiJiao = 20f;//瞄准镜当前视角
    public static int YaoXiangJiage = 50;//每个药箱的价格
    public static Vector2 AnXiaDian;//按下点，抬起后为0
    public static Vector2 TaiQiDian;//抬起点

    //枪的数据，下标是武器编号：0–8 机枪，9–10 狙击枪，11 手雷，12 手枪，13 失败画面
    //                                       0   1   2   3    4   5   6   7   8   9  10  11  12 13
    public static int[] YiheZidanShu =    { 30, 30,  8, 30, 100, 30, 50, 30, 30, 10,  5,  1, 12, 0 };//一个弹夹的子弹数
    public static int[] QiangShaShangLi = { 60, 55,120, 45,  60, 40, 45, 55, 55,200,350,500, 50, 0 };//每次击中的伤害
    public static int[] ZidanJiage =      { 10, 10, 10,  8,  30,  8, 12, 10, 10, 20, 25, 30,  5, 0 };//一个弹夹的价格
    public static int[] QiangJiage = { 0, 1500, 1200, 1000, 3000, 800, 1800, 2000, 2200, 2500, 4000, 500, 0, 0 };//枪的价格，0号看广告解锁
    public static int[] ShangHaiPinJi =   {  3,  3,  4,  2,   3,  2,  2,  3,  3,  4,  5,  5,  2, 0 };//伤害星级 0–5
    public static int[] SheSuPinJi =      {  4,  5,  1,  4,   4,  4,  4,  4,  4,  4,  4,  1,  3, 0 };//射速星级 0–5

    //保存的数据，初值是新开始的值
    public static int JinBiShu = 1000;//金币数
    public static int YaoXiangShu = 3;//药箱数
    public static int[] QiangZiDan = (int[])YiheZidanShu.Clone();//弹夹里的子弹数
    public static int[] DanHeShangXian = { 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 5, 3, 10, 0 };//备用弹夹数
    public static bool[] YiYouQiang = new bool[14];//已有的枪，开始只有12号
    public static int DangQianJiQiang = 1;//当前的机枪 0–8
    public static int DangQianJuJiQiang = 9;//当前的狙击枪 9–10
    public static float LingMinDu = 0.5f;//瞄准灵敏度
    public static float DiRenZhiLi = 15f;//敌人智力
    public static int ZiDingYiMoShi_DiRenShu = 10;//挑战模式敌人数 2–100
    public static int ZongShaRenShu;//总杀人数
    public static int PinjiaShu;//评价次数
    public static int descCount;//教程提示显示过的次数

    static Data()
    {
        YiYouQiang[12] = true;
        JinBiShu = PlayerPrefs.GetInt("JinBiShu", JinBiShu);
        YaoXiangShu = PlayerPrefs.GetInt("YaoXiangShu", YaoXiangShu);
        for (int i = 0; i < 14; i++)
        {
            QiangZiDan[i] = PlayerPrefs.GetInt("QiangZiDan" + i, QiangZiDan[i]);
            DanHeShangXian[i] = PlayerPrefs.GetInt("DanHeShangXian" + i, DanHeShangXian[i]);
            YiYouQiang[i] = PlayerPrefs.GetInt("YiYouQiang" + i, YiYouQiang[i] ? 1 : 0) == 1;
        }
        DangQianJiQiang = PlayerPrefs.GetInt("DangQianJiQiang", DangQianJiQiang);
        DangQianJuJiQiang = PlayerPrefs.GetInt("DangQianJuJiQiang", DangQianJuJiQiang);
        LingMinDu = PlayerPrefs.GetFloat("LingMinDu", LingMinDu);
        DiRenZhiLi = PlayerPrefs.GetFloat("DiRenZhiLi", DiRenZhiLi);
        ZiDingYiMoShi_DiRenShu = PlayerPrefs.GetInt("ZiDingYiMoShi_DiRenShu", ZiDingYiMoShi_DiRenShu);
        ZongShaRenShu = PlayerPrefs.GetInt("ZongShaRenShu", ZongShaRenShu);
        PinjiaShu = PlayerPrefs.GetInt("PinjiaShu", PinjiaShu);
        descCount = PlayerPrefs.GetInt("descCount", descCount);
    }

    public static void BaoCunJinbiShu(int shu)
    {
        JinBiShu = shu;
        PlayerPrefs.SetInt("JinBiShu", shu);
    }

    public static void BaoCunYaoXiang(int shu)
    {
        YaoXiangShu = shu;
        PlayerPrefs.SetInt("YaoXiangShu", shu);
    }

    //保存某把枪的备用弹夹数
    public static void BaoCunZiDanJia(int qiang, int shu)
    {
        DanHeShangXian[qiang] = shu;
        PlayerPrefs.SetInt("DanHeShangXian" + qiang, shu);
    }

    //保存每把枪弹夹里的子弹数
    public static void BaoCunZiDan()
    {
        for (int i = 0; i < QiangZiDan.Length; i++)
        {
            PlayerPrefs.SetInt("QiangZiDan" + i, QiangZiDan[i]);
        }
    }

    public static void BaoCunYiyouQiang(int qiang, bool you)
    {
        YiYouQiang[qiang] = you;
        PlayerPrefs.SetInt("YiYouQiang" + qiang, you ? 1 : 0);
    }

    public static void BaoCunDangQianJiQiang(int qiang)
    {
        DangQianJiQiang = qiang;
        PlayerPrefs.SetInt("DangQianJiQiang", qiang);
    }

    public static void BaoCunDangQianJujiQiang(int qiang)
    {
        DangQianJuJiQiang = qiang;
        PlayerPrefs.SetInt("DangQianJuJiQiang", qiang);
    }

    public static void BaoCunLingMinDu(float zhi)
    {
        LingMinDu = zhi;
        PlayerPrefs.SetFloat("LingMinDu", zhi);
    }

    public static void BaoCunDiRenZhiLi(float zhi)
    {
        DiRenZhiLi = zhi;
        PlayerPrefs.SetFloat("DiRenZhiLi", zhi);
    }

    public static void BaoCunDiRenShu(int shu)
    {
        ZiDingYiMoShi_DiRenShu = shu;
        PlayerPrefs.SetInt("ZiDingYiMoShi_DiRenShu", shu);
    }

    //总杀人数加n
    public static void ZengJiaZongJiShaShu(int n)
    {
        ZongShaRenShu += n;
        PlayerPrefs.SetInt("ZongShaRenShu", ZongShaRenShu);
    }

    //胜利次数加1
    public static void ZengJiaShengLiShu()
    {
        PlayerPrefs.SetInt("ShengLiShu", PlayerPrefs.GetInt("ShengLiShu", 0) + 1);
    }

    //保存某张地图的分数
    public static void BaoCunFenShu(int map, int fen)
    {
        PlayerPrefs.SetInt("FenShu" + map, fen);
    }

    public static void BaoCunPinjiaShu(int shu)
    {
        PinjiaShu = shu;
        PlayerPrefs.SetInt("PinjiaShu", shu);
    }

    public static void saveDescCount(int shu)
    {
        descCount = shu;
        PlayerPrefs.SetInt("descCount", shu);
    }

    /// <summary>
    /// Buys count items at price each: takes the coins and returns the count, or says the coins
    /// are short and returns 0.
    /// </summary>
    public static int GouMai(string count, int price)
    {
        int shu = int.Parse(count);
        if (JinBiShu >= shu * price)
        {
            BaoCunJinbiShu(JinBiShu - shu * price);
            return shu;
        }
        Messenger<string>.Broadcast("showMsg", "There is not enough coins. Price:" + shu * price);
        return 0;
    }
}
