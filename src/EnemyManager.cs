/*
 * Spawns enemies in waves for one play session. CreateEnemy sets the kill target from either the
 * custom challenge's per-wave counts or the selected level's enemy count, zeroes the shot, kill
 * and reward counters, and starts the first wave. CreateOneWaveEnemy works out the wave size and a
 * random split into fighting, walking and hiding counts on Enemy's static fields. It then
 * schedules CreateOneWaveEnemyDelay four seconds later, which clears old enemies and instantiates
 * the prefab at distinct random spawn points. _round is shared by these calls and indexes the
 * custom per-wave array.
 */
using UnityEngine;
using System.Collections;

public class EnemyManager : MonoBehaviour {

	public GameObject EnemyPrefab;

	/// <summary>
	/// Number of waves started since CreateEnemy; before it is incremented it is the zero-based
	/// index of the wave being set up.
	/// </summary>
	private int _round;
	private int _LevelEnemyNum;
	public static EnemyManager instance;
	
	/// <summary>
	/// Size of the current wave, set by CreateOneWaveEnemy and read again by the delayed spawn.
	/// </summary>
	private int _roundEnemyNum=3;

	// Use this for initialization
	void Start () {
        // Other components reach this manager through instance (GameController.StartGame calls
        // CreateEnemy), so it is unset until Start has run.
        instance = this;
	}
	
	public void CreateEnemy(){
        //自定义关卡--敌人总数
        //简单关卡--敌人总数

        if (Data.MoShi == Data.Mode.Custom)
        {
            int sum = 0;
            // In Custom mode the target is the sum of all wave sizes, e.g. waves {3, 4, 5} give
            // 12.
            for (int i = 0; i < UIMenuBase._instance.challangeModel.EveryWaveEnemyNums.Length; i++)
            {
                sum += UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[i];
            }
            Data.RenWuJiShaShu = sum;
        }
        else
        {
            //简单关卡默认盗贼数
            _LevelEnemyNum = UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].EnemyNums;
            // CurrentSelectLevel is 1-based, hence the -1 above; the level's whole enemy count
            // becomes the target.
            Data.RenWuJiShaShu = _LevelEnemyNum;
        }
        Data.SheJiShu = 0;
        Data.HeadShotCount = 0;
        Data.KillCount = 0;
        Data.SheZhongShu = 0;
        Data.RewardCoins = 0;
        Data.RewardScores = 0;
        Enemy.gangsterPoints = null;
        Enemy.hidePoints = null;
        _round = 0;

        //轮次置零
        Data.JiShaShu = 0;
        // The first wave starts only after _round and JiShaShu are zeroed, because it reads _round
        // as the wave index and the delayed spawn subtracts JiShaShu from the target.
        CreateOneWaveEnemy();
        Messenger<bool>.Broadcast("ShowPlay", true);

       
       
       
        //重置面板数据
        Messenger.Broadcast("updatePlayData");
	}

    public void SetNextLvEnemy()
    {
       
       
        //切换关
        Messenger<bool>.Broadcast("showGameOver", true);

        //重置面板数据
        Messenger.Broadcast("updatePlayData");
    }

	//创建一波敌人
	public void CreateOneWaveEnemy () {
        //简单关卡--每波产生敌人数量
        //自定义关卡--每波产生敌人数量
        if (Data.MoShi != Data.Mode.Level)
        {
            // A custom wave takes its own array entry; in Level mode the whole target is the wave
            // cap, and the delayed spawn further limits it to the enemies not yet killed.
            _roundEnemyNum = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[_round];
        }
        else
        {
            //简单关卡模式
            _roundEnemyNum = Data.RenWuJiShaShu;

        }
        
       
        
		// The per-type cap grows by 0.1 for each point of Data.DiRenZhiLi, e.g. 25 gives 3.5, and
		// it is clamped to the wave size below.
		float gangsterCoint = Data.DiRenZhiLi*0.1f + 1f;
		
		
        if (gangsterCoint > _roundEnemyNum)
        {
            gangsterCoint = _roundEnemyNum;
        }
		
		
		// Float Random.Range includes both ends, so the truncated result runs from 1 to the whole
		// part of the cap, e.g. 1 to 3 for a cap of 3.5.
		Enemy.fightingGCount = (int)Random.Range(1f, gangsterCoint);
		
		int ret = _roundEnemyNum - Enemy.fightingGCount;
		if(ret >= 1){
			float count = gangsterCoint <= ret ? gangsterCoint : ret;
			// The +0.1 lets the truncated value reach the bound when it is whole: with ret 2,
			// Range(1, 2.1) gives 2 for any draw of 2.0 or more.
			Enemy.randomWalkGCount = (int)Random.Range(1f, count+0.1f);
			
		}
		// The remainder after fighters and walkers caps the hiders the same way, e.g. a wave of 5
		// with 2 fighters and 2 walkers leaves 1, so there is one hider.
		ret = _roundEnemyNum - Enemy.fightingGCount - Enemy.randomWalkGCount;
		if(ret >= 1){
			float  count = gangsterCoint <= ret ? gangsterCoint : ret;
			Enemy.hideGCount = (int)Random.Range(1f, count+0.1f);
		}
		
		_round ++;
        //弹出波次信息
        if (Data.MoShi == Data.Mode.Custom)
        {
            Messenger<string>.Broadcast("showWave", "Wave " + _round);
            // _round was just incremented, so _round-1 is the index of the wave being configured.
            Data.CustomWaveShu = UIMenuBase._instance.challangeModel.EveryWaveEnemyNums[_round-1];
            Data.CustomWaveJiShaShu = 0;
        }


		// Invoke calls the method by its name string, so renaming CreateOneWaveEnemyDelay silently
		// stops spawning.
		Invoke("CreateOneWaveEnemyDelay",4f);
	}
	
	private void CreateOneWaveEnemyDelay(){
		// Spawns no more than the enemies still needed: with a target of 10, 8 kills and a wave
		// size of 3, only 2 are created.
		int remain = Data.RenWuJiShaShu - Data.JiShaShu;
		int count;
		if(_roundEnemyNum <= remain){
			count = _roundEnemyNum;
		}else{
			count = remain;
		}
		
		Enemy.ResetGangster();
		DestroyDieEnemy();
		GameObject[] agunner = GameObject.FindGameObjectsWithTag("GangstersPoint");
		// With no spawn points tagged GangstersPoint, the wave creates nothing.
		if(agunner.Length <= 0){
			return;
		}
		
		ArrayList points = new ArrayList();
		points.Clear();
		for(int i = 0; i < agunner.Length; i++){
			points.Add(agunner[i]);
		}
		
		for(int i = 0; i < count; i++){
			int num = Random.Range(0, points.Count);
			GameObject p = (GameObject)points[num];
			Instantiate(EnemyPrefab, p.transform.position, Quaternion.identity);
			// Removing each used point means no two enemies of one wave share a spawn point.
			points.Remove(p);
		}
	}
	
	//消除所有死掉的敌人
	private void DestroyDieEnemy(){
		// Destroys both corpses and any enemies still tagged Gangsters, so each wave starts with
		// no enemies in the scene.
		GameObject[] deathAgunner = GameObject.FindGameObjectsWithTag("GangstersDeath");
		for(int i = 0; i < deathAgunner.Length; i++){
			Destroy(deathAgunner[i]);
		}
		
		deathAgunner = GameObject.FindGameObjectsWithTag("Gangsters"); //清除额外剩余的
		for(int i = 0; i < deathAgunner.Length; i++){
			Destroy(deathAgunner[i]);
		}
	}
}
