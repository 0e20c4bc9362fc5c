/*
 * When on, creates the base texture, points renderCamera's output at it and shows it in uiTexture.
 */
using UnityEngine;

public class RenderTextureUITexture : RenderTextureRef
{
	public Camera renderCamera;

	public UITexture uiTexture;

	public RenderTextureUITexture()
	{
	}

	public override void Awake()
	{
		if (base.on)
		{
			base.Awake();
			this.renderCamera.targetTexture = this.renderTexture;
			this.uiTexture.mainTexture = this.renderTexture;
		}
	}
}
