/*
 * Scrolls the material's texture downward in v by seaMoveSpeed per second. Because it uses
 * sharedMaterial, every renderer using that material scrolls too.
 */
using UnityEngine;

public class SeaMoveOnHome : MonoBehaviour
{
	private float offsetx;

	private float offsety;

	public float seaMoveSpeed;

	private Color baseColor = new Color(0.0625f, 0.382f, 0.585f, 0.886f);

	private Color reflectColor = new Color(0.71f, 0.941f, 0.953f, 0.82f);

	public SeaMoveOnHome()
	{
	}

	private void Start()
	{
		this.offsetx = 0f;
		this.offsety = 0f;
	}

	private void Update()
	{
		this.offsety -= this.seaMoveSpeed * Time.deltaTime;
		base.renderer.sharedMaterial.mainTextureOffset = new Vector2(this.offsetx, this.offsety);
	}
}
