/*
 * Shows the text of each "showMsg" message on a label for three seconds, then clears and hides the
 * label; a new message replaces the text and restarts the timer.
 */
using UnityEngine;

public class ShowMessageInfo : MonoBehaviour {

    public UILabel MessageText;
    private string textString;
	// Use this for initialization
	void Awake () {
        Messenger<string>.AddListener("showMsg", ShowInfo);
	}
	
	// Update is called once per frame
	void Update () {
        ShowInfoLogic();
	}

    private bool isShowInfo = false;
    private float startTime = 0;
    private float showDuration =3;
    public void ShowInfo(string msg)
    {
        textString = msg;
        isShowInfo = true;
        startTime = Time.time;
        MessageText.gameObject.SetActive(true);
    }
    public void ShowInfoLogic()
    {
        if (isShowInfo)
        {
            // The text is rewritten every frame while showing, so MessageText.text follows
            // textString until the timer runs out.
            if (Time.time - startTime> showDuration)
            {
                isShowInfo = false;
                MessageText.text = string.Empty;
                MessageText.gameObject.SetActive(false);
            }
            else
            {
                MessageText.text = textString;
            }
        }
    }
}
