/*
 * Tracks which maps are unlocked with one int flag per lock object, loaded from PlayerPrefs keys
 * "UnlockedMap" plus the index. Map 0 defaults to unlocked, and a map's lock object stays shown
 * while it is locked. IsMapUnlocked needs Start to have run first.
 */
using UnityEngine;

public class MapSelect : MonoBehaviour
{
	public GameObject[] MapLocks;

	private int[] MapIsUnlocked;

	public MapSelect()
	{
	}

	public bool IsMapUnlocked(int mapid)
	{
		if (mapid >= this.MapIsUnlocked.Length)
		{
			return false;
		}
		return this.MapIsUnlocked[mapid] == 1;
	}

	private void Start()
	{
		this.MapIsUnlocked = new int[this.MapLocks.Length];
		for (int i = 0; i < this.MapIsUnlocked.Length; i++)
		{
			this.MapIsUnlocked[i] = PlayerPrefs.GetInt("UnlockedMap" + i, (i == 0 ? 1 : 0));
			this.MapLocks[i].SetActive(!this.IsMapUnlocked(i));
		}
	}

	public void UnlockMap(int mapid)
	{
		this.MapIsUnlocked[mapid] = 1;
		PlayerPrefs.SetInt("UnlockedMap" + mapid, 1);
		this.MapLocks[mapid].SetActive(false);
	}

	private void Update()
	{
	}
}
