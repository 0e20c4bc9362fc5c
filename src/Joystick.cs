using UnityEngine;

/// <summary>
/// 移动摇杆, on the knob's GUITexture. JoystickAdjust takes the knob's centre and the touch that is
/// beginning; each Update moves the knob after that finger, no farther than the radius, and gives
/// position (each axis -1 … 1) for Player to walk by. The radius is half the background's width.
/// </summary>
public class Joystick : MonoBehaviour
{
    public GUITexture JoystickBg;//摇杆底图
    public Vector2 position;//摇杆的输出

    private Vector2 center;//摇杆中心
    private int fingerId = -1;//跟随的手指，-1为没有

    GUITexture Knob
    {
        get { return GetComponent<GUITexture>(); }
    }

    public void JoystickAdjust()
    {
        center = Knob.pixelInset.center;
        // JoystickEvent has just centred the knob on the beginning touch, so the nearest one is it.
        fingerId = -1;
        float nearest = float.MaxValue;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            float distance = (touch.position - center).magnitude;
            if (touch.phase == TouchPhase.Began && distance < nearest)
            {
                nearest = distance;
                fingerId = touch.fingerId;
            }
        }
    }

    void Update()
    {
        if (fingerId < 0)
            return;
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.fingerId != fingerId)
                continue;
            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                break;
            float radius = Mathf.Max(1f, JoystickBg ? JoystickBg.pixelInset.width * 0.5f : Knob.pixelInset.width);
            Vector2 offset = touch.position - center;
            if (offset.magnitude > radius)
                offset = offset * (radius / offset.magnitude);
            MoveKnob(center + offset);
            position = offset / radius;
            return;
        }
        // The finger is gone, also when it was lifted outside JoystickEvent's zone.
        ResetJoystick();
    }

    public void ResetJoystick()
    {
        MoveKnob(center);
        position = Vector2.zero;
        fingerId = -1;
    }

    void MoveKnob(Vector2 pos)
    {
        Rect inset = Knob.pixelInset;
        inset.x = pos.x - inset.width / 2.0f;
        inset.y = pos.y - inset.height / 2.0f;
        Knob.pixelInset = inset;
    }
}
