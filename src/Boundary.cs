/*
 * Serializable pair of 2D vectors, both zero by default, set in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class Boundary
{
	public Vector2 ZuiXiao = Vector2.zero;

	public Vector2 ZuiDa = Vector2.zero;
}
