/*
 * Creates a render texture from width, height, depth and format in Awake when on is set, and
 * releases and destroys it on teardown.
 */
using System;
using UnityEngine;

public class RenderTextureRef : MonoBehaviour
{
	public bool on = true;

	public int width = 512;

	public int height = 512;

	public int widthLow = 256;

	public int heightLow = 256;

	public int depth = 16;

	public RenderTextureFormat format;

	public RenderTextureFormat formatLow = RenderTextureFormat.RGB565;

	public int depthLow;

	public RenderTexture renderTexture;

	public RenderTextureRef()
	{
	}

	public virtual void Awake()
	{
		if (this.on)
		{
			this.renderTexture = new RenderTexture(this.width, this.height, this.depth, this.format);
		}
	}

	public virtual void OnDestroy()
	{
		// Release frees the GPU surface, Destroy removes the object, and clearing the field marks
		// it as gone.
		if (this.renderTexture != null)
		{
			this.renderTexture.Release();
			UnityEngine.Object.Destroy(this.renderTexture);
			this.renderTexture = null;
		}
	}
}
