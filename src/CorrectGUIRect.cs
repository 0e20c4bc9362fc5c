/*
 * Once, at Start, rescales the pixelInset of each GUITexture on objects tagged "GUI" from an
 * 800x480 design size to the current screen.
 */
using UnityEngine;

public class CorrectGUIRect : MonoBehaviour {
    public static float xBili;
    public static float yBili;
	// Use this for initialization
    void Start()
    {
        xBili = Screen.width / 800f;
        yBili = Screen.height / 480f;
        GameObject[] objs = GameObject.FindGameObjectsWithTag("GUI");
        foreach (GameObject obj in objs)
        {
            GUITexture tex = obj.GetComponent<GUITexture>();
            if (tex)
            {
                CorrectTexture(tex);
            }
        }
    }
	
	// Update is called once per frame
    void Update()
    {
	
    }
    //根据GUI设计值修正GUITexture的pixelInset
    void CorrectTexture(GUITexture guiTexture)
    {
        Rect pr = guiTexture.pixelInset;
        // Square insets scale their height by xBili so they stay square: on a 1280x480 screen a
        // 50x50 inset becomes 80x80, while a 100x50 one becomes 160x50.
        if (pr.width == pr.height)
        {
            pr.height *= xBili;
        }
        else
        {
            pr.height *= yBili;
        }
        pr.x *= xBili;
        pr.y *= yBili;
        pr.width *= xBili;
        guiTexture.pixelInset = pr;
    }
}
