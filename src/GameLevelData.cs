using System;

/// <summary>
/// 关卡数据: one entry of UIMenuBase.gameLevelDates, set in the inspector. Level N is entry N-1.
/// </summary>
[Serializable]
public class GameLevelData
{
    public int[] guns = { 1, 1, 1 };//可用的枪，1为可用：[0] 12号枪，[1] 当前机枪，[2] 当前狙击枪
    public int MapId;//地图，UIMenuBase.MapPrefabs的下标
    public int EnemyNums;//要击杀的敌人数
    public int HitHeadNums;//要爆头的次数
    public float Times;//限时（秒），0为不限时
}
