using UnityEngine;

/// <summary>
/// 敌人动画: receives Enemy's "playAnimByName" and plays that clip on the enemy's Animation. When a
/// reload clip has run its length it sends ReloadComplete, as the clip's animation event does; a new
/// clip before that cancels it.
/// </summary>
public class EnemyAnimation : MonoBehaviour
{
    private float reloadEndTime = -1;//换弹动画结束的时间，-1为没有

    public void playAnimByName(string animName)
    {
        Animation anim = GetComponent<Animation>();
        anim.Play(animName);
        reloadEndTime = -1;
        if (animName == "run_reload" || animName == "stand_reload" || animName == "crouch_reload")
        {
            // A missing clip completes at once rather than leaving the enemy in Reload.
            AnimationState state = anim[animName];
            reloadEndTime = Time.time + (state != null ? state.length : 0f);
        }
    }

    void Update()
    {
        if (reloadEndTime >= 0 && Time.time >= reloadEndTime)
        {
            reloadEndTime = -1;
            SendMessage("ReloadComplete");
        }
    }
}
