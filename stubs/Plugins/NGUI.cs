// Stand-in for NGUI, the UI plug-in: widgets, slider, tweens, event listener and button message,
// only as the game's scripts use them. NGUI delivers a touch as OnClick, OnPress(bool) and
// OnDrag(Vector2) sent to the touched object; the host does that here.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>sliderValue and value are one value; ForceUpdate tells eventReceiver's functionName.</summary>
public class UISlider : MonoBehaviour
{
    public float sliderValue;
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";

    public float value { get { return sliderValue; } set { sliderValue = value; } }

    public void ForceUpdate()
    {
        if (eventReceiver != null) eventReceiver.SendMessage(functionName, sliderValue, SendMessageOptions.DontRequireReceiver);
    }
}

/// <summary>Moves its value from `from` to `to` over duration (real time) while enabled, then stops.</summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    float factor;

    public void ResetToBeginning()
    {
        factor = 0;
        Sample(0);
    }

    public void PlayForward() { enabled = true; }

    void Update()
    {
        factor = duration > 0 ? Mathf.Clamp01(factor + Time.unscaledDeltaTime / duration) : 1;
        Sample(factor);
        if (factor >= 1) enabled = false;
    }

    protected abstract void Sample(float f);
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;

    protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;

    protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void Sample(float f) { GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, f); }
}

/// <summary>Hands the OnDrag and OnPress its object receives to the delegates.</summary>
public class UIEventListener : MonoBehaviour
{
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public BoolDelegate onPress;
    public VectorDelegate onDrag;

    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        return listener != null ? listener : go.AddComponent<UIEventListener>();
    }
}

/// <summary>On a click, sends functionName to target.</summary>
public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (target != null) target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
