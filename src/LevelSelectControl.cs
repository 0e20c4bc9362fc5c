/*
 * Holds inspector references to level objects, locks, number labels and a selection cursor; its
 * methods do nothing.
 */
using UnityEngine;

public class LevelSelectControl : MonoBehaviour
{
	public GameObject[] Levels;

	public GameObject[] Locks;

	public UILabel[] Nums;

	public GameObject SelectCursor;

	public LevelSelectControl()
	{
	}

	private void Awake()
	{
	}

	public void ShowLevel()
	{
	}

	private void Update()
	{
	}
}
