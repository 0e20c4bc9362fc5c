/*
 * Stretches this GUITexture to the full screen, centred on its position: at 1920x1080 the inset
 * becomes x -960, y -540.
 */
using UnityEngine;

public class ScaleGUI : MonoBehaviour
{
	public ScaleGUI()
	{
	}

	private void Start()
	{
		GUITexture component = base.GetComponent<GUITexture>();
		if (component != null)
		{
			Rect pixelInset = component.pixelInset;
			pixelInset.width = Screen.width;
			pixelInset.height = Screen.height;
			pixelInset.x = -Screen.width / 2;
			pixelInset.y = -Screen.height / 2;
			component.pixelInset = pixelInset;
		}
	}

	private void Update()
	{
	}
}
