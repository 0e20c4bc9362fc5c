using UnityEngine;

/// <summary>
/// 数字滚动: once startAnimation is set, counts its UILabel's text up from 0 to endNum over about a
/// second and stops there. Reset() puts it back to 0.
/// </summary>
public class WordCountAnimation : MonoBehaviour
{
    public int endNum;//最终的数字
    public bool startAnimation;//开始滚动

    private const float Duration = 1f;//滚动时长（秒）
    private float startTime = -1;//开始滚动的时间，-1为还没开始

    public void Reset()
    {
        startAnimation = false;
        startTime = -1;
        GetComponent<UILabel>().text = "0";
    }

    void Update()
    {
        if (!startAnimation)
            return;
        if (startTime < 0)
            startTime = Time.time;
        float t = (Time.time - startTime) / Duration;
        if (t >= 1)
        {
            t = 1;
            startAnimation = false;
            startTime = -1;
        }
        GetComponent<UILabel>().text = string.Empty + (int)(endNum * t);
    }
}
