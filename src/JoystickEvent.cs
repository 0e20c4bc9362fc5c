/*
 * Drives the on-screen movement joystick and drag-to-look on touch screens. Update watches touches
 * in the bottom-left zone, moves both joystick images to where a finger lands, and hides and
 * resets them when that finger ends. Drags that reach FingerGestures_OnFingerMove outside the
 * joystick column and not beyond xMaxV pitch GameController.playerController and yaw
 * GameController.PlayerTran. Thresholds are written for an 800 by 480 screen and scaled to the
 * real one in Start.
 */
using UnityEngine;

public class JoystickEvent : MonoBehaviour {

    public GUITexture JoystickBgImg;
    public GUITexture JoyStickImg;
	public Joystick JoystickS;
    /// <summary>
    /// Static angles; SwitchWeapon zeroes both on each weapon swap.
    /// </summary>
    public static float XAngle;
    public static float YAngle;
	private Vector2 startPosition;
	private bool isFingerMove = true;
	/// <summary>
	/// Holds the fingerId of the touch that opened the joystick; -1 means no finger owns it.
	/// </summary>
	private int joystickFingerId = -1;
	private Vector3 rotateAngle;
	
	private float xScale;
	private float wFixedScale;
	
	private float xMaxV = 750f;
	private float yMaxV = 425f;
	private float JoyStickXMax = 300f;
	
	void Start(){
		// Look base factor of 800 / width, so a drag across the same fraction of the screen turns
		// the same amount at any width.
		xScale = wFixedScale = 800f / Screen.width;

        // E.g. on a 1600 by 960 screen the joystick column ends at x 600, drags count up to x 1500
        // and the joystick zone reaches y 850.
        xMaxV *= Screen.width / 800f;
        yMaxV *= Screen.height / 480f;
        JoyStickXMax *= Screen.width / 800f;
	}
	
	void Update(){

        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);

            // A touch in the bottom-left zone re-centres both joystick images on the finger; that
            // finger's end hides them wherever it is lifted or canceled.
            bool joystickEnds = touch.fingerId == joystickFingerId && (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled);
            if (touch.position.x <= JoyStickXMax || joystickEnds)
            {
                if (touch.position.y <= yMaxV || joystickEnds)
                {

                    if (touch.phase == TouchPhase.Began)
                    {
                        Rect back = JoystickBgImg.pixelInset;
                        Vector2 touchPoint = Input.GetTouch(i).position;

                        back.x = touchPoint.x - (back.width / 2.0f);
                        back.y = touchPoint.y - (back.height / 2.0f);
                        JoystickBgImg.pixelInset = back;

                        Rect center = JoyStickImg.pixelInset;
                        center.x = touchPoint.x - (center.width / 2.0f);
                        center.y = touchPoint.y - (center.height / 2.0f);
                        JoyStickImg.pixelInset = center;
                        JoystickS.JoystickAdjust();
                        JoystickBgImg.gameObject.SetActive(true);
                        JoyStickImg.gameObject.SetActive(true);
                        joystickFingerId = touch.fingerId;
                    }
                    else if (joystickEnds)
                    {
                        JoystickBgImg.gameObject.SetActive(false);
                        JoyStickImg.gameObject.SetActive(false);
                        JoystickS.ResetJoystick();
                        joystickFingerId = -1;
                    }
                    
                }
            }
            
        }


	}

	
	public void FingerMoveEnable(){
		isFingerMove = true;
	}
	
	public void FingerMoveDisable(){
		isFingerMove = false;
	}
	
	private void PlayerControllerRotate(Vector2 fingerPos){
		
		// Sensitivity scales with field of view and Data.LingMinDu, e.g. fov 60 gives a factor
		// near 1.0 and fov 30 near 0.5, so a narrower view turns slower.
		xScale = wFixedScale * Camera.mainCamera.fov * 0.0167f * Data.LingMinDu;
		float v = -1 * fingerPos.y * xScale;
		float h = fingerPos.x * xScale;
		
		// A vertical drag pitches the controller; the sign is flipped so that dragging up tilts
		// the view up.
		GameController.playerController.Rotate(v, 0,0);
        Transform playControllerTran = GameController.playerController.transform;
        rotateAngle = playControllerTran.eulerAngles;
        // Keeps roll at zero after the pitch.
        rotateAngle.z = 0;
        playControllerTran.eulerAngles = rotateAngle;
        if (GameController.PlayerTran)
        {
            // A horizontal drag yaws the player body, skipped while PlayerTran is missing during a
            // weapon swap.
            GameController.PlayerTran.Rotate(0, h, 0);
        }

        startPosition = fingerPos;
	}
	
	void FingerGestures_OnFingerMove(DragGesture gesture)
	{
		if(!GameController.playerController||Data.YouxiZhuangTai!=Data.GState.GAME_PLAY||!isFingerMove){
			return;
		}
		
 
		// Drags right of xMaxV or inside the joystick column are ignored, e.g. at 800 width only x
		// in (300, 750] turns the view.
		if(gesture.Position.x > xMaxV || gesture.Position.x <= JoyStickXMax){
			return;
		}
		
	  	PlayerControllerRotate(gesture.DeltaMove);
	}
	
}
