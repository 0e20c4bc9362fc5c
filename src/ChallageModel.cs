using UnityEngine;

/// <summary>
/// Holds per-wave configuration only; no behaviour runs here.
/// </summary>
public class ChallageModel : MonoBehaviour {
	
	//用数组表示每个波段的敌人产生个数，每个波段的敌人产生个数和Waves的个数一样。
	public int[] EveryWaveEnemyNums;
	
	//用来表示设置默认的敌人的智能化程度。
	public int DefaultEnemyIntelligence = 15;
	// Use this for initialization
	void Start () {
	
	}
	
	// Awake is called when the script instance is being loaded.
	void Awake ()
	{
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
