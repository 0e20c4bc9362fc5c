/*
 * Drives one enemy as a per-frame state machine. Update first runs DoPlay, which picks a random
 * sub-type for the current state and sends its name as an animation, and then runs DoAi. DoAi
 * moves the NavMeshAgent, checks sight of the player with line casts, and shoots. Static counters
 * shared by every enemy compare slots held (has...GCount) against the public fightingGCount,
 * randomWalkGCount and hideGCount, and each move into or out of fighting, hiding or random walking
 * adjusts them. Start sets the gun, agent and difficulty stats that the later methods read. Hits
 * arrive through ApplyDamage, which calls Killed to take blood and, on death, pay coins, update
 * Data counters and the ranking, and start the next wave or end the level.
 */
using UnityEngine;
using System.Collections;

/// <summary>
///     Enemy类
/// </summary>
public class Enemy : MonoBehaviour
{
    /// <summary>
    /// 敌人状态枚举
    /// </summary>
    public enum EnemyState
    {
        /// <summary>
        /// DoAi's switch handles Idle through FindingPlayer; Reload and Die get only animation from
        /// DoPlay and no movement or shooting.
        /// </summary>
        Idle = 0,
        Hide,
        RandomWalk,
        ReadyFight,
        Fighting,
        FindingPlayer,
        Reload,
        Die
    }


    /// <summary>
    /// 待机类型枚举
    /// </summary>
    public enum IdleType
    {
        /// <summary>
        /// DoPlay draws Random.Range(1, 3), which excludes the upper bound, so only idle or
        /// crouch_idle is picked; the enum name itself is the animation name sent.
        /// </summary>
        None = 0,//无
        idle,//站立
        crouch_idle,//蹲伏
    }
    public enum MoveType
    {
        /// <summary>
        /// Random.Range(1, 3) yields walk or run; the AI methods give run speed 3.5 and everything
        /// else 1.7.
        /// </summary>
        None = 0,//无
        walk,//散步
        run,//跑
    }

    /// <summary>
    /// 战斗类型枚举
    /// </summary>
    public enum FightType
    {
        /// <summary>
        /// DoPlay draws Random.Range(1, 5), so walk_shoot, run_shoot, shoot or crouch_shoot;
        /// DoFightingAi's draw of Random.Range(3, 5) gives shoot or crouch_shoot; neither draw in
        /// this class yields walk or run.
        /// </summary>
        None = 0,//无
        walk_shoot,//边走边打
        run_shoot,//边跑边打
        shoot,//站着射击
        crouch_shoot,//蹲伏射击
        walk,//走向目标
        run,//跑向目标移动
    }

    public enum DieType
    {
        /// <summary>
        /// Random.Range(1, 6) can yield any of the five die_ values.
        /// </summary>
        None = 0,//无
        die_crouch,//蹲伏死亡
        die_FrontDown,//往前趴倒死亡
        die_BackDown,//往后摔倒死亡
        die_LeftDown,//往左摔倒死亡
        die_RightDown,//往右摔倒死亡
    }

    public enum ReloadType
    {
        /// <summary>
        /// DoPlay derives this from the gFighting value the enemy was in when its clip ran out.
        /// </summary>
        None = 0,//无
        run_reload,//向前跑动换弹
        stand_reload,//站立换弹
        crouch_reload,//蹲伏换弹
    }

    /// <summary>
    /// 武器类型枚举
    /// </summary>
    public enum EnemyWeaponType
    {
        /// <summary>
        /// Start casts Random.Range(0, 2), giving each gun an even chance.
        /// </summary>
        AK47 = 0,
        M4A1
    }

    /// <summary>
    /// Killed subtracts from this and broadcasts 0.01 * gBlood, so a full 100 is shown as 1.0.
    /// </summary>
    private float gBlood = 100; //敌人的血量
    /// <summary>
    /// Multiplies every hit taken in Killed and divides into rewardCoins, so a lower value means
    /// less damage taken and more coins paid.
    /// </summary>
    private float defense = 1f; //防御值
    /// <summary>
    /// Sent as the ApplyDamage argument to the player object on each hit.
    /// </summary>
    private float attackforce = 3; //攻击强度
    /// <summary>
    /// Threshold for each shot: a uniform draw at or below it damages the player.
    /// </summary>
    private float hitPlayRandom = 0.5f; //击中玩家几率
    /// <summary>
    /// Shared duration in seconds for both the stand-and-shoot phase and each search leg in
    /// FindingPlayer, measured from starTime.
    /// </summary>
    private float TIMELONG = 10.5f; //应该是站着射击的时长
    /// <summary>
    /// Static, so each enemy's Start overwrites the value all enemies share.
    /// </summary>
    private static float moveFight = 0.3f;
    private static float moveToMoveFight = 0.15f;

    /// <summary>
    /// Minimum seconds between shots in ShootGun.
    /// </summary>
    private float shootTimeInterval = 10.0f; //射击时间间隔
    /// <summary>
    /// Shots left in the clip; ShootGun moves the enemy to Reload once it reaches zero.
    /// </summary>
    private float bulletsPerClip = 20.0f;

    /// <summary>
    /// The muzzle particle object is moved to shootPos and played on every shot.
    /// </summary>
    public GameObject fireEffect;
    public Transform ak47ShootPos;
    public Transform m4a1ShootPos;
    private ParticleSystem fireEffectParticleSystem;

    /// <summary>
    /// In FindingPlayer, true sends the enemy to moveTarget for its first three search legs; false
    /// sends it straight to the player.
    /// </summary>
    bool bUseMoveTarget = true;

    /// <summary>
    /// Muzzle transform of whichever gun Start kept active.
    /// </summary>
    private Transform shootPos;
    public EnemyState gState = EnemyState.Idle;
    public IdleType gIdle = IdleType.None;
    public FightType gFighting = FightType.None;
    private DieType gDie = DieType.None;
    public ReloadType gReload = ReloadType.None;

    /// <summary>
    /// Each of these sub-type fields set to None makes DoPlay draw a fresh value the next time the
    /// enemy is in that state.
    /// </summary>
    public IdleType gReadyFight = IdleType.None;
    public MoveType gHide = MoveType.None;
    public MoveType gRandomWalk = MoveType.None;


    public MoveType gFindingPlayer = MoveType.None;
    private EnemyWeaponType gunType;

    public GameObject ak47Obj;
    public GameObject m4a1Obj;
    public GameObject bfObj;

    private NavMeshAgent man;
    /// <summary>
    /// Null in any of these three targets means the next AI call picks a new point.
    /// </summary>
    private Transform moveTarget;
    private Transform hideTarget;
    private Transform randomWalkTarget;
    /// <summary>
    /// Filled by tag on the first Start that finds them null and shared afterwards. The random
    /// indexing into them needs at least one point, since Random.Range(0, 0) gives index 0 of an
    /// empty array.
    /// </summary>
    public static GameObject[] gangsterPoints;//罪犯基本的走向点
    public static GameObject[] hidePoints;//罪犯隐藏点，可有可无

    /// <summary>
    /// Set in Start from defense and raised by 1.3 on a headshot kill.
    /// </summary>
    int rewardCoins; //杀死敌人获得的金币奖励
    /// <summary>
    /// Cached lookup of the object named "_Player", shared by all enemies.
    /// </summary>
    private static GameObject playerObj;
    /// <summary>
    /// Zero means no timer is running; the timed phases set it on their first frame.
    /// </summary>
    private float starTime = 0;

    /// <summary>
    /// Zero means the shot timer has not started; set on the first ShootGun call and after each
    /// shot.
    /// </summary>
    private float beginShootTime = 0;//开始射击时间
    /// <summary>
    /// These public counts are the slot limits DoAi compares against; the private has... counts
    /// below record how many enemies currently hold each role.
    /// </summary>
    public static int fightingGCount = 0;
    public static int randomWalkGCount = 0;
    public static int hideGCount = 0;
    private static int hasFightingGCount = 0;
    private static int hasRandomWalkGCount = 0;
    private static int hasHideGCount = 0;

    /// <summary>
    /// TowardPlayer lets one shot through every 0.8 s while the enemy is still turning.
    /// </summary>
    private float intervalShootingTime = 0;//朝向时射时的转身时间
    /// <summary>
    /// Cached "towardto" transform used as the aim point and as the end of the sight line casts.
    /// </summary>
    private static Transform towardPlayer;
    /// <summary>
    /// Last animation name sent; the Play methods compare against it so the same clip is not
    /// restarted every frame.
    /// </summary>
    private string prePlayAnimName = string.Empty;
    /// <summary>
    /// 寻找玩家具体的位置的时间控制
    /// </summary>
    private float DoPlayTime = 0;
    private float DoNavTime = 0;

    /// <summary>
    /// The sight line casts start from this transform.
    /// </summary>
    public Transform headobj;
    /// <summary>
    /// Counts expired search legs in FindingPlayer; from the third leg on, the enemy heads straight
    /// for the player.
    /// </summary>
    private int findingPlayerCount = 0;
    /// <summary>
    /// Only colliders on these layers can block the sight test in FindPlayer and FindPlayer2.
    /// </summary>
    public LayerMask layerMask;       // 摄像机看到的任何可能性所处在的层。
    public GameObject Head;
    /// <summary>
    /// Lowest entry of the last ranking, used as the lower bound for the next random ranking
    /// scores.
    /// </summary>
    public static int MinEnemy = 0;
    /// <summary>
    /// Ranking kill scores, kept highest first by MakeRankData.
    /// </summary>
    public static int[] Datas = new int[10];

    /// <summary>
    /// 根据移动类型设置射击间隔等属性
    /// </summary>
    void setGunProperty()
    {
        // Called from Start and on every Fighting frame, so the interval is redrawn between 0.2
        // and 0.25 seconds on each of those frames.
        if (gunType == EnemyWeaponType.AK47)
        {
            shootTimeInterval = Random.Range(0.2f, 0.25f);
        }
        else
        {
            shootTimeInterval = Random.Range(0.2f, 0.25f);
        }
    }
    // Use this for initialization
    void Start()
    {
        // fireEffect must carry a ParticleSystem, because ShootGun plays it on each shot.
        fireEffectParticleSystem = fireEffect.GetComponent<ParticleSystem>();
        gunType = (EnemyWeaponType)Random.Range(0, 2);
        if (gunType == EnemyWeaponType.AK47)
        {
            // Hides the model of the gun not chosen; the first clip holds 30 shots with either
            // gun, while ReloadComplete refills to 20.
            m4a1Obj.SetActiveRecursively(false);
            bulletsPerClip = 30;
            shootPos = ak47ShootPos;
        }
        else
        {
            ak47Obj.SetActiveRecursively(false);
            bulletsPerClip = 30;
            shootPos = m4a1ShootPos;
        }
        // Only the first enemy pays for the tag search; later enemies reuse the static arrays.
        if (gangsterPoints == null)
        {
            gangsterPoints = GameObject.FindGameObjectsWithTag("GangstersPoint");
        }
        if (hidePoints == null)
        {
            hidePoints = GameObject.FindGameObjectsWithTag("GangstersHidePoint");
        }
        man = GetComponent<NavMeshAgent>();
        BfTexture();


        int difficult;
        // The difficulty comes from Data.DiRenZhiLi only in Custom mode, and is 1 otherwise.
        if (Data.MoShi == Data.Mode.Custom)
        {
            difficult = (int)Data.DiRenZhiLi;
        }
        else
        {
            difficult = 1;
        }

        // With difficult 1, defense is 0.29 and rewardCoins is (int)(4 / 0.29) = 13; the 0.2 floor
        // applies from difficulty 10 upward.
        defense = 0.3f - difficult * 0.01f;
        if (defense < 0.2f)
        {
            defense = 0.2f;
        }

        // With difficult 1 the cap is 0.12 and the value is then drawn from 0.1 to 0.12; the 0.5
        // cap is reached at difficulty 20.
        moveFight = difficult * 0.02f + 0.1f;
        if (moveFight > 0.5f)
        {
            moveFight = 0.5f;
        }
        moveFight = Random.Range(0.1f, moveFight);

        // With difficult 1 the cap is 0.15 before the draw; the 0.8 cap is reached at difficulty
        // 14.
        moveToMoveFight = difficult * 0.05f + 0.1f;
        if (moveToMoveFight >= 0.8f)
        {
            moveToMoveFight = 0.8f;
        }
        moveToMoveFight = Random.Range(0.1f, moveToMoveFight);

        // With difficult 1 this gives 1.35 damage per hit; the 45 cap needs difficulty 292.
        attackforce = difficult * 0.15f + 1.2f;
        if (attackforce > 45f) //大于45最高线
        {
            attackforce = 45;
        }

        // With difficult 1 the cap is 0.305, so the hit chance is drawn between 0.15 and 0.305;
        // the 0.8 cap is reached at difficulty 100.
        hitPlayRandom = 0.3f + difficult * 0.005f;
        if (hitPlayRandom > 0.8f)
        {
            hitPlayRandom = 0.8f;
        }
        hitPlayRandom = Random.Range(0.15f, hitPlayRandom);
        rewardCoins = (int)(4.0f / defense);//获得的金币数

        setGunProperty();
    }

    /// <summary>
    /// 在Update中判断敌人的状态
    /// </summary>
    void Update()
    {
        // Outside GAME_PLAY or after game over the agent stops and no AI or animation runs; the
        // man check skips the Stop call once Killed has destroyed the agent.
        if (Data.YouxiZhuangTai != Data.GState.GAME_PLAY || Player.isGameOver)
        {
            if (man)
            {
                man.Stop();
            }
            return;
        }

        // DoPlay reads the state DoAi left on the previous frame, so a new state's animation
        // starts one frame after the change.
        DoPlay();
        DoAi();
    }

    //给敌人匹配动画，方便部分动作之间的转换
    private void DoAi()
    {
        // moveTarget is chosen half the time from gangster points and half from hide points;
        // Fighting moves and FindingPlayer both use it.
        if (!moveTarget)
        {
            GameObject targetGo = null;
            if (Random.value > 0.5f) //true为罪犯的基本走向点
            {
                targetGo = gangsterPoints[Random.Range(0, gangsterPoints.Length)];
            }
            else
            {
                targetGo = hidePoints[Random.Range(0, hidePoints.Length)];//藏身点
            }
            if (targetGo)
                moveTarget = targetGo.transform;
        }

        // The fighting limit is checked first. When it still has room, only Idle or ReadyFight
        // enemies are promoted and the walk and hide branches are skipped; those branches are
        // reached only once fighting is full.
        if ((hasFightingGCount < fightingGCount)) 
        {
             if ((gState == EnemyState.Idle || gState == EnemyState.ReadyFight))
             {
                // ReadyFight still holds the hide slot it waited in.
                if (gState == EnemyState.ReadyFight)
                {
                    hasHideGCount--;
                }
                gState = EnemyState.Fighting;
                hasFightingGCount++;
             }
        }
        else if (hasRandomWalkGCount < randomWalkGCount && gState == EnemyState.Idle)
        {
            // Idle enemies take a random-walk slot before a hide slot, and one per frame.
            gState = EnemyState.RandomWalk;
            hasRandomWalkGCount++; 
        }
        else if (hasHideGCount < hideGCount && gState == EnemyState.Idle)
        {
            gState = EnemyState.Hide;
            hasHideGCount++;
        }
        // Reload and Die have no case, so those states do no movement here.
        switch (gState)
        {
            case EnemyState.Idle://待机
                DoIdleAi();
                break;
            case EnemyState.Hide://隐藏
                DoHideAi();
                break;
            case EnemyState.RandomWalk://随机行走
                DoRandowWalkAi();
                break;
            case EnemyState.ReadyFight://准备战斗
                DoReadyFightAi();
                break;
            case EnemyState.Fighting://战斗
                DoFightingAi();
                break;
            case EnemyState.FindingPlayer://寻找玩家
                DoFindingPlayerAi();
                break;
        }
    }


    //寻找玩家死亡的地方
    void DoFindingPlayerAi()
    {
        if (!playerObj)
        {
            playerObj = GameObject.Find("_Player");
        }
        // Each search leg lasts 3 to 5 s. When one expires, moveTarget is cleared so DoAi picks a
        // new point next frame, and findingPlayerCount grows by one.
        if (starTime == 0)
        {
            starTime = Time.time;
            TIMELONG = Random.Range(3f, 5f);//走到玩家死亡处的时间
        }
        if (Time.time - starTime >= TIMELONG)
        {
            moveTarget = null;
            starTime = 0;
            findingPlayerCount++;
        }
        switch (gFindingPlayer)
        {
            case MoveType.walk:
                // After three expired legs, or when FindPlayer2 cleared bUseMoveTarget, the enemy
                // heads for the player's position instead.
                if (bUseMoveTarget && findingPlayerCount < 3)
                {
                    if (moveTarget)
                    {
                        man.SetDestination(moveTarget.position);
                    }
                }
                else
                {
                    if (playerObj)
                    {
                        man.SetDestination(playerObj.transform.position);
                    }
                }
                man.speed = 1.7f;
                // Seeing the player returns the enemy to Fighting with gFighting None so DoPlay
                // draws a new fight type; the fighting slot was never released, so no counter
                // changes.
                if (FindPlayer())
                {
                    gState = EnemyState.Fighting;
                    gFighting = FightType.None;
                    findingPlayerCount = 0;
                }
                break;
            case MoveType.run:
                if (bUseMoveTarget && findingPlayerCount < 3)
                {
                    if (moveTarget)
                    {
                        man.SetDestination(moveTarget.position);
                    }
                }
                else
                {
                    if (playerObj)
                    {
                        man.SetDestination(playerObj.transform.position);
                    }
                }
                man.speed = 3.5f;
                if (FindPlayer())
                {
                    gState = EnemyState.Fighting;
                    gFighting = FightType.None;
                    findingPlayerCount = 0;
                }
                break;
        }
    }


    //藏身点寻找
    void DoHideAi()
    {
        // One hide point is chosen per trip and kept until arrival.
        if (!hideTarget)
        {
            hideTarget = hidePoints[Random.Range(0, hidePoints.Length)].transform;
        }
        man.SetDestination(hideTarget.position);
        if (gHide == MoveType.run)
        {
            man.speed = 3.5f;
        }
        else
        {
            man.speed = 1.7f;
        }
        // Within 1 unit of the destination the enemy waits in ReadyFight and keeps its hide slot.
        float targetDis = Vector3.Distance(transform.position, man.destination);
        if (targetDis < 1f)
        {
            gState = EnemyState.ReadyFight;
            hideTarget = null;
        }
        // A positive dot product means the player lies less than 90 degrees from the enemy's
        // facing. The enemy then moves its slot from hide to fighting without checking the
        // fighting limit.
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toward = towardPlayer.position - transform.position;
            if (Vector3.Dot(forward, toward) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasHideGCount--;
            }
        }
    }

    //随机走动
    void DoRandowWalkAi()
    {
        // Clearing randomWalkTarget on arrival makes the enemy keep wandering from point to point
        // until it sees the player.
        if (!randomWalkTarget)
        {
            GameObject targetGo = null;
            if (Random.value > 0.5f)
            {
                targetGo = gangsterPoints[Random.Range(0, gangsterPoints.Length)];
            }
            else
            {
                targetGo = hidePoints[Random.Range(0, hidePoints.Length)];
            }
            randomWalkTarget = targetGo.transform;
        }
        man.SetDestination(randomWalkTarget.position);
        if (gRandomWalk == MoveType.run)
        {
            man.speed = 3.5f;
        }
        else
        {
            man.speed = 1.7f;
        }
        float randomTargetDis = Vector3.Distance(transform.position, man.destination);
        if (randomTargetDis < 1f)
        {
            randomWalkTarget = null;
        }
        // The same front-facing test as in DoHideAi, moving the slot from random walk to fighting.
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toward = towardPlayer.position - transform.position;
            if (Vector3.Dot(forward, toward) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasRandomWalkGCount--;
            }
        }
    }

    //准备战斗
    void DoReadyFightAi()
    {
        // Stands still and leaves ReadyFight only when the player is visible and in front.
        man.Stop();
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toward = towardPlayer.position - transform.position;
            if (Vector3.Dot(forward, toward) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
                hasHideGCount--;
            }
        }
    }

    //战斗状态
    void DoFightingAi()
    {
        // When moveTarget is null, DoAi has already refilled it earlier in the same frame.
        switch (gFighting)
        {
            case FightType.walk_shoot:
            case FightType.run_shoot:
            case FightType.walk:
            case FightType.run:
                man.SetDestination(moveTarget.position);
                if (gFighting == FightType.walk_shoot)
                {
                    man.speed = 1.8f;
                }
                else
                {
                    man.speed = 3.5f;
                }
                // Height is ignored, so arrival counts even when the point and the agent differ in
                // height.
                float targetDis = Distance2Pos(transform.position, man.destination);
                if (targetDis < 1f)
                {
                    // Random.Range(3, 5) gives 3 (shoot) or 4 (crouch_shoot), held for 5.1 to 10.1
                    // s.
                    gFighting = (FightType)(Random.Range(3, 5));
                    moveTarget = null;
                    starTime = Time.time;
                    TIMELONG = Random.Range(5.1f, 10.1f);
                }
                setGunProperty();
                break;
            default:
                // Standing fight types hold still. When the timer expires gFighting returns to
                // None, so DoPlay draws a new type next frame, which may again be a moving one.
                man.Stop();
                if (starTime == 0)
                {
                    starTime = Time.time;
                    TIMELONG = Random.Range(5.5f, 10.5f); //站着射击的时间
                }
                if (Time.time - starTime >= TIMELONG)
                {
                    gFighting = FightType.None;
                    starTime = 0;
                }
                setGunProperty();
                break;
        }
        // Fast turn every frame; the slower TowardPlayer below decides whether the shot waits.
        TowardPlayerQuick();
        // walk and run only move; the other types shoot when FindPlayer2 sees the player and
        // TowardPlayer allows it. FindPlayer2 may also switch the enemy to FindingPlayer.
        if (gFighting != FightType.run && gFighting != FightType.walk)
        {
            if (FindPlayer2())
            {
                if (!TowardPlayer()) //站着的情况下
                {
                    ShootGun();
                }
            }
        }
    }

    //快速确定和玩家的位置
    void TowardPlayerQuick()
    {
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        // The Slerp factor of deltaTime * 20 turns about a third of the remaining angle per frame
        // at 60 fps; zeroing x afterwards keeps the body from pitching.
        Quaternion destRot = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
        Vector3 beforeRot = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Slerp(transform.rotation, destRot, Time.deltaTime * 20f);
        Vector3 curRot = transform.eulerAngles;
        curRot.x = beforeRot.z = 0;
        transform.eulerAngles = curRot;
    }

    //待机动作
    void DoIdleAi()
    {
        // Unlike DoAi, these promotions raise the counters without checking the limits.
        if (FindPlayer())
        {
            Vector3 forward = transform.TransformDirection(Vector3.forward);
            Vector3 toward = towardPlayer.position - transform.position;
            if (Vector3.Dot(forward, toward) > 0)
            {
                gState = EnemyState.Fighting;
                hasFightingGCount++;
            }
            else
            {
                // Random.Range(0, 10) gives 0 to 9, so a player behind the enemy leads to fighting
                // or hiding with equal odds.
                int randomNum = Random.Range(0, 10);
                if (randomNum >= 5)
                {
                    gState = EnemyState.Fighting;
                    hasFightingGCount++;
                }
                else
                {
                    gState = EnemyState.Hide;
                    hasHideGCount++;
                }
            }
        }
    }

    /// <summary>
    /// 中，方便角色产生和执行统一的动画
    /// </summary>
    void DoPlay()
    {
        // Each sub-type is drawn only while it is None, so it stays fixed until something resets
        // it.
        switch (gState)
        {
            case EnemyState.Idle:
                if (gIdle == IdleType.None)
                {
                    gIdle = (IdleType)(Random.Range(1, 3));
                }
                PlayIdle();
                break;
            case EnemyState.Hide:
                if (gHide == MoveType.None)
                {
                    gHide = (MoveType)(Random.Range(1, 3));
                }
                PlayHide();
                break;
            case EnemyState.RandomWalk:
                if (gRandomWalk == MoveType.None)
                {
                    gRandomWalk = (MoveType)(Random.Range(1, 3));
                }
                PlayRandomWalk();
                break;
            case EnemyState.ReadyFight:
                if (gReadyFight == IdleType.None)
                {
                    gReadyFight = (IdleType)(Random.Range(1, 3));
                }
                PlayReadyFight();
                break;
            case EnemyState.Fighting:
                if (gFighting == FightType.None)
                {
                    gFighting = (FightType)(Random.Range(1, 5));
                }
                PlayFight();
                break;
            case EnemyState.FindingPlayer:
                if (gFindingPlayer == MoveType.None)
                {
                    gFindingPlayer = (MoveType)(Random.Range(1, 3));
                }
                PlayFindPlayer();
                break;
            case EnemyState.Reload:
                // The reload clip matches the stance of the last fight type: moving types reload
                // on the run, crouch_shoot reloads crouched, and everything else reloads standing.
                switch (gFighting)
                {
                    case FightType.walk:
                    case FightType.walk_shoot:
                    case FightType.run:
                    case FightType.run_shoot:
                        gReload = ReloadType.run_reload;
                        break;
                    case FightType.shoot:
                        gReload = ReloadType.stand_reload;
                        break;
                    case FightType.crouch_shoot:
                        gReload = ReloadType.crouch_reload;
                        break;
                    default:
                        gReload = ReloadType.stand_reload;
                        break;
                }
                PlayReload();
                break;
            case EnemyState.Die:
                // gDie is None only on the first Die frame, so PlayDie is called once.
                if (gDie == DieType.None)
                {
                    gDie = (DieType)(Random.Range(1, 6));
                    PlayDie();
                }
                break;
        }
    }

    //站着不动的随机
    void PlayIdle()
    {
        //防止同样动作的重复播放
        if (prePlayAnimName.Equals(string.Empty + gIdle))
        {
            return;
        }

        // Records the name before sending so later frames in the same sub-type return early.
        prePlayAnimName = string.Empty + gIdle;

        if (gIdle != IdleType.None)
        {
            // SendMessage calls playAnimByName on components of this GameObject;
            // DontRequireReceiver avoids an error when none has it.
            SendMessage("playAnimByName", string.Empty + gIdle, SendMessageOptions.DontRequireReceiver);
        }
    }

    //战斗动作
    void PlayFight()
    {
        // prePlayAnimName is shared by every Play method, and walk and run exist in both MoveType
        // and FightType, so a state change that produces the same string as the last one sends
        // nothing.
        string animName = string.Empty + gFighting;
        if (prePlayAnimName.Equals(animName))
        {
            return;
        }
        prePlayAnimName = animName;
        if (gFighting != FightType.None)
        {
            SendMessage("playAnimByName", animName, SendMessageOptions.DontRequireReceiver);
        }
    }

    //准备战斗动作随机
    void PlayReadyFight()
    {
        // Same skip-if-unchanged rule as PlayIdle, for ReadyFight.
        if (prePlayAnimName.Equals(string.Empty + gReadyFight))
        {
            return;
        }
        prePlayAnimName = string.Empty + gReadyFight;
        if (gReadyFight != IdleType.None)
        {
            SendMessage("playAnimByName", string.Empty + gReadyFight, SendMessageOptions.DontRequireReceiver);
        }
    }

    //藏身动作
    void PlayHide()
    {
        // Same rule for the hide movement clip.
        if (prePlayAnimName.Equals(string.Empty + gHide))
        {
            return;
        }
        prePlayAnimName = string.Empty + gHide;
        if (gHide != MoveType.None)
        {
            SendMessage("playAnimByName", string.Empty + gHide, SendMessageOptions.DontRequireReceiver);
        }
    }
    //换弹动作
    void PlayReload()
    {
        // Same rule for the reload clip chosen in DoPlay.
        if (prePlayAnimName.Equals(string.Empty + gReload))
        {
            return;
        }
        prePlayAnimName = string.Empty + gReload;
        if (gReload != ReloadType.None)
        {
            SendMessage("playAnimByName", string.Empty + gReload, SendMessageOptions.DontRequireReceiver);
        }
    }
    
    /// <summary>
    /// Plays the death clip chosen in DoPlay once; the object is destroyed two seconds later by
    /// DestoryEnmey.
    /// </summary>
    void PlayDie()
    {
        if (prePlayAnimName.Equals(string.Empty + gDie))
        {
            return;
        }
        prePlayAnimName = string.Empty + gDie;
        if (gDie != DieType.None)
        {
            SendMessage("playAnimByName", string.Empty + gDie, SendMessageOptions.DontRequireReceiver);
        }
    }

    //寻找玩家动作
    void PlayFindPlayer()
    {
        // Same rule for the search movement clip.
        if (prePlayAnimName.Equals(string.Empty + gFindingPlayer))
        {
            return;
        }
        prePlayAnimName = string.Empty + gFindingPlayer;
        if (gFindingPlayer != MoveType.None)
        {
            SendMessage("playAnimByName", string.Empty + gFindingPlayer, SendMessageOptions.DontRequireReceiver);
        }
    }

    //随机走动
    void PlayRandomWalk()
    {
        // Same rule for the wandering clip.
        if (prePlayAnimName.Equals(string.Empty + gRandomWalk))
        {
            return;
        }
        prePlayAnimName = string.Empty + gRandomWalk;
        if (gRandomWalk != MoveType.None)
        {
            SendMessage("playAnimByName", string.Empty + gRandomWalk, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void BfTexture()
    {
        // Random.Range(0, 3) yields 0, 1 or 2, each picking one texture from Resources;
        // renderer.material is an instance per renderer, so the choice affects only this enemy.
        switch (Random.Range(0, 3))
        {
            case 0:
                bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role");
                break;
            case 1:
                bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role_02");
                break;
            case 2:
                bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role_03");
                break;
            default:
                bfObj.renderer.material.mainTexture = (Texture)Resources.Load("role_03");
                break;
        }
    }

    /// <summary>
    /// Flattens both points to y = 0; for example (1,5,2) and (4,0,6) give sqrt(3² + 4²) = 5.
    /// </summary>
    private float Distance2Pos(Vector3 pos1, Vector3 pos2)
    {
        pos1.y = pos2.y = 0;
        return Vector3.Distance(pos1, pos2);
    }

    /// <summary>
    /// 射击函数，产生射线
    /// </summary>
    void ShootGun()
    {
        // The timer starts on the first call, so the first shot comes one interval after the enemy
        // starts shooting.
        if (beginShootTime == 0)
            beginShootTime = Time.time;

        if (Time.time - beginShootTime >= shootTimeInterval)
        {
            // The sight check is repeated at fire time; when it fails, the method returns before
            // the clip check.
            if (!FindPlayer())
                return;
            fireEffect.transform.position = shootPos.position;
            fireEffect.transform.rotation = shootPos.rotation;
            fireEffectParticleSystem.Play();
            if (!playerObj)
            {
                playerObj = GameObject.Find("_Player");
            }

            // With hitPlayRandom 0.25, about one shot in four damages the player; a tracer is
            // drawn from the muzzle toward the aim point either way.
            if (Random.Range(0, 1.0f) <= hitPlayRandom)
            {
                if (playerObj)
                {
                    playerObj.SendMessage("ApplyDamage", attackforce, SendMessageOptions.DontRequireReceiver);

                    Instantiate(GameController.instance.LineEffectTran, fireEffect.transform.position, Quaternion.LookRotation(-fireEffect.transform.position + towardPlayer.position));
                }
            }
            else
            {
                // On a miss the tracer aims 1.2 to 2.4 units above or below and left or right of
                // the aim point on world axes, so it always passes beside the player.
                Vector3 pos = towardPlayer.position;
                if (Random.Range(0, 10) >= 5)
                {
                    pos.y += Random.Range(1.2f, 2.4f);
                }
                else
                {
                    pos.y += Random.Range(-2.4F, -1.2f);
                }

                if (Random.Range(0, 10) >= 5)
                {
                    pos.x += Random.Range(1.2f, 2.4f);
                }
                else
                {
                    pos.x += Random.Range(-2.4f, -1.2f);
                }

                Instantiate(GameController.instance.LineEffectTran, fireEffect.transform.position,
                    Quaternion.LookRotation(-fireEffect.transform.position + pos));
            }

            // One shot used; the interval timer restarts from now.
            bulletsPerClip--;
            beginShootTime = Time.time;
            if (gunType == EnemyWeaponType.AK47)
            {
                SendMessage("AK47ShootSound");
            }
            else
            {
                SendMessage("M4a1ShootSound");
            }
        }

        // Checked on every call, even when no shot fired. The enemy stays in Reload, with no AI,
        // until ReloadComplete sets it back to Fighting.
        if (bulletsPerClip <= 0.0f)
        {
            gState = EnemyState.Reload;
            beginShootTime = 0;
            if (gunType == EnemyWeaponType.AK47)
            {
                SendMessage("AK47ReloadSound");
            }
            else
            {
                SendMessage("M4a1ReloadSound");
            }
        }
    }


    /// <summary>
    /// 射击时的方向调整
    /// </summary>
    bool TowardPlayer2()
    {
        // Turns at deltaTime * 5 and returns true while this frame's yaw change is over 0.2
        // degrees.
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Quaternion destRot = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
        Vector3 beforeRot = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Slerp(transform.rotation, destRot, Time.deltaTime * 5f);

        Vector3 beforeRot2 = transform.rotation.eulerAngles;
        beforeRot = beforeRot - beforeRot2;
        Vector3 curRot = transform.eulerAngles;
        curRot.x =  beforeRot.z = 0;
        transform.eulerAngles = curRot;
        return  Mathf.Abs(beforeRot.y) > 0.2f;
    }

    /// <summary>
    /// 射击时的方向调整2
    /// </summary>
    bool TowardPlayer()
    {
        // Turns like TowardPlayer2. It returns false, which allows a shot, once the yaw step is
        // 0.1 degrees or less. While still turning it also returns false once every 0.8 s,
        // resetting intervalShootingTime.
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Quaternion destRot = Quaternion.LookRotation(towardPlayer.position - transform.position, Vector3.up);
        Vector3 beforeRot = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Slerp(transform.rotation, destRot, Time.deltaTime * 5f);

        Vector3 beforeRot2 = transform.rotation.eulerAngles;
        beforeRot = beforeRot - beforeRot2;
        Vector3 curRot = transform.eulerAngles;
        curRot.x = beforeRot.z = 0;
        transform.eulerAngles = curRot;
        if (Mathf.Abs(beforeRot.y) <= .1f)
            return false;
       
        if (Time.time - intervalShootingTime > 0.8f)
        {
            intervalShootingTime = Time.time;
            return false;
        }
        return true;
    }

    /// <summary>
    /// A line cast from headobj to the aim point that hits nothing, or hits an object named
    /// "_Player", counts as seeing the player.
    /// </summary>
    bool FindPlayer2()
    {
        if(!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Vector3 pos = towardPlayer.position;
        RaycastHit target;
        if (!Physics.Linecast(headobj.position, pos, out target, layerMask))
        {
            return true;
        }
        else
        {
            if (target.collider.gameObject.name != "_Player")
            {
                // Any other blocker switches the enemy to FindingPlayer while it keeps its
                // fighting slot.
                gState = EnemyState.FindingPlayer;
                if (Data.CurMapIndex == 3)
                {
                    // Random.Range(1, 100) gives 1 to 99; with DiRenZhiLi 10, values up to 60 send
                    // the enemy straight at the player, which is 60 of the 99 values. On other
                    // maps it always goes straight.
                    if (Random.Range(1, 100) <= (Data.DiRenZhiLi + 50))
                    {
                        bUseMoveTarget = false;
                    }
                    else
                    {
                        bUseMoveTarget = true;
                    }
                }
                else
                {
                    bUseMoveTarget = false;
                }
                return false;
            }
            Debug.Log("findplayer");
            return true;
        }
    }

    /// <summary>
    /// 计算和玩家之间的位置
    /// </summary>
    bool FindPlayer()
    {
        // The same sight test as FindPlayer2 but without changing state, so the patrol and
        // shooting checks can call it freely.
        if (!towardPlayer)
        {
            towardPlayer = GameObject.Find("towardto").transform;
        }
        Vector3 pos = towardPlayer.position;
        RaycastHit target;
        if (!Physics.Linecast(headobj.position, pos, out target, layerMask))
        {
            return true;
        }
        else
        {
            if (target.collider.gameObject.name != "_Player")
            {
                return false;
            }
            Debug.Log("findplayer");
            return true;
        }
     
    }


    /// <summary>
    /// 填弹结束
    /// </summary>
    void ReloadComplete()
    {
        // Ignored after death; refills to 20 shots and resumes Fighting, keeping the fighting slot
        // held through Reload.
        if (gState != EnemyState.Die)
        {
            bulletsPerClip = 20.0f;
            gState = EnemyState.Fighting;
        }
    }

    /// <summary>
    /// 受击后状态转换
    /// </summary>
    public void ApplyDamage(bool bHitHead)
    {
        // Hits on a dead enemy do nothing.
        if (gState != EnemyState.Die)
        {
            if (gState != EnemyState.Fighting)
            {
                // A hit enemy joins the fight as DoAi's roles do: it frees its hide or walk slot
                // and takes a fighting slot, which Reload and FindingPlayer hold already.
                if (gState == EnemyState.Hide || gState == EnemyState.ReadyFight)
                {
                    hasHideGCount--;
                }
                else if (gState == EnemyState.RandomWalk)
                {
                    hasRandomWalkGCount--;
                }
                if (gState != EnemyState.Reload && gState != EnemyState.FindingPlayer)
                {
                    hasFightingGCount++;
                }
                gState = EnemyState.Fighting;
            }
            
            // Every hit on a living enemy reaches Killed, whatever its state was.
            Killed(bHitHead);
        }
    }

    private IEnumerator DestoryEnmey()
    {
        // The delay leaves time for the death clip before the object is removed.
        yield return new WaitForSeconds(2.0f);
        Destroy(GetComponent<Transform>().gameObject);
    }

    /// <summary>
    /// 敌人血量的相关处理
    /// 敌人死亡的相关处理
    /// 计算金币和杀死敌人的数量
    /// </summary>
    public void Killed(bool bHitHead)
    {
        if (bHitHead)
        {
            // Damage is the gun value at Data.ShiYongQiang times defense, doubled for the head.
            // With a gun value of 100 and defense 0.29, a body hit takes 29, so four body hits
            // kill from 100.
            gBlood -= 2 * Data.QiangShaShangLi[Data.ShiYongQiang] * defense;
        }
        else
        {
            gBlood -= Data.QiangShaShangLi[Data.ShiYongQiang] * defense;
        }
        // The bar fraction is broadcast only while the enemy lives; death broadcasts 0 below.
        if (gBlood > 0)
        {
            //显示血量
            Messenger<float>.Broadcast("showEnemyBlood", 0.01f * gBlood);
            AudioManager.instance.PlayHit();
        }
        else
        {
            
            Data.KillCount++;
            gBlood = 0;
            //爆头情况下获得的金币
            if (bHitHead)
            {
                // With 13 coins a headshot pays (int)(16.9) = 16.
                rewardCoins = (int)(1.3f * rewardCoins);
                Messenger<string>.Broadcast("showKillEnemyMsg", "Headshot! +" + rewardCoins + " coins");
                AudioManager.instance.PlayNiceSound();
                Data.HeadShotCount++;
                // Switching off and on restarts the HeadShot object even if it is still shown.
                UIGameIn.instance.HeadShot.SetActive(false);
                UIGameIn.instance.HeadShot.SetActive(true);
            }
            else
            {
                Messenger<string>.Broadcast("showKillEnemyMsg", "+" + rewardCoins + " coins");
            }

            Messenger<float>.Broadcast("showEnemyBlood", 0);
            AudioManager.instance.MoneyTakeSound();
            Data.BaoCunJinbiShu(Data.JinBiShu + rewardCoins);
            Data.RewardCoins += rewardCoins;
            // Score is twice the coins paid for this kill.
            Data.RewardScores += rewardCoins * 2;//获取到的积分

            // Retagging removes this enemy from the "Gangsters" search below.
            gameObject.tag = "GangstersDeath";
            man.Stop();
            Data.JiShaShu++;
            Data.CustomWaveJiShaShu++;
            // After ApplyDamage the state is always Fighting here, so the fighting slot is
            // released; the test covers direct calls to Killed.
            if (gState == EnemyState.Fighting || gState == EnemyState.Reload)
            {
                hasFightingGCount--;
            }
            gState = EnemyState.Die;
            // Removing the agent stops any further pathing; Update's man check then skips Stop.
            Destroy(GetComponent("NavMeshAgent"));
            AudioManager.instance.PlayGDie();
            StartCoroutine("DestoryEnmey");
            // Zero enemies still tagged "Gangsters" means this was the last one alive.
            GameObject[] gangsters = GameObject.FindGameObjectsWithTag("Gangsters");
            //自定义模式画排行
            if (Data.MoShi == Data.Mode.Custom)
            {
                // Custom mode refreshes the ranking on every kill.
                Datas = MakeRankData(Data.JiShaShu);
                RushRank(Datas);
            }
            if (gangsters.Length == 0)
            {
                // In Level mode the game ends as a win only if both the kill and headshot targets
                // of the selected level are met; the level number is 1-based, so its entry is at
                // CurrentSelectLevel - 1.
                if (Data.MoShi == Data.Mode.Level)
                {
                    //杀死的人数和爆头数达到关卡要求，就游戏过关
                    if (Data.JiShaShu >= UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].EnemyNums
                        && Data.HeadShotCount >= UIMenuBase._instance.gameLevelDates[UIMenuBase.CurrentSelectLevel - 1].HitHeadNums)
                    {
                        Messenger<bool>.Broadcast("showGameOver", true);
                    }
                    else
                    {
                        Messenger<bool>.Broadcast("showGameOver", false);
                    }
                }
                else
                {
                    // Reaching Data.RenWuJiShaShu exactly moves to the next level after 2 s; any
                    // other count starts another wave at once.
                    if (Data.JiShaShu == Data.RenWuJiShaShu)
                    {
                        Invoke("MakeNextLevel", 2.0f);
                    } 
                    else
                    {
                        //显示波数
                        UIGameIn.instance.StartShowTime();
                        EnemyManager.instance.CreateOneWaveEnemy();
                    }
                }
            }

        }

    }
    //排行的改变。将自己加入排行榜---------->更改UIColor
    private void RushRank(int[] arr)
    {
        // Inserts the player's kill count into the ten ranked scores. For Datas 9,7,5,3 and 6
        // kills it gives 9,7,6,5,3 with id 3. pos lags i by one after the insertion, and id stays
        // 0 if every score is higher.
        int count = 0;
        int id = 0;
        int[] newArr = new int[11];
        int pos = 0;
        bool flag = true;
        for (int i = 0; i < newArr.Length - 1; i++)
        {
            if (Datas[i] <= Data.JiShaShu && flag)
            {
                newArr[i] = Data.JiShaShu;
                id = i + 1;
                flag = false;
            }
            else
            {
                newArr[i] = Datas[pos++];
            }
        }
        UIGameIn.instance.LeadRank.transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = string.Empty + Data.JiShaShu;
        UIGameIn.instance.LeadRank.transform.FindChild("id").transform.GetComponent<UILabel>().text = string.Empty + id;
        UIGameIn.instance.RushColor(id);
        // The row whose 1-based number equals id is labelled "you"; the other rows take RankName
        // entries in order.
        for (int i = 0; i < UIGameIn.instance.rankings.Length; i++)
        {
            UIGameIn.instance.rankings[i].transform.FindChild("KillCount").transform.GetComponent<UILabel>().text = string.Empty + newArr[i];
            if (i + 1 == id)
            {
                UIGameIn.instance.rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = "you";
                continue;
            }
            UIGameIn.instance.rankings[i].transform.FindChild("name").transform.GetComponent<UILabel>().text = UIGameIn.instance.RankName[count++];
        }
    }

    //生成排行版数据
    /// <summary>
    /// 制作排行榜
    /// </summary>
    private int[] MakeRankData(int BaseKill)
    {
        // Draws nine scores between MinEnemy and JiShaShu + 1 and sorts them highest first. For
        // example, with 4 kills and MinEnemy 0 the draws range from 0 to 5.
        int[] randNum = new int[10];
     
        for (int i = 0; i < Datas.Length - 1; i++)
        {
            randNum[i] = Random.Range(MinEnemy, Data.JiShaShu + 2);
        }
        System.Array.Sort(randNum);
        System.Array.Reverse(randNum);
        // Each slot is only raised, never lowered, so the ranking scores only grow across kills.
        for (int i = 0; i < Datas.Length - 1; i++)
        {
            if (Datas[i] < randNum[i])
            {
                Datas[i] = randNum[i];
            }
        }
        // The last entry becomes the lower bound for the next draw.
        MinEnemy = Datas[Datas.Length - 1];
        return Datas;
    }

    private void MakeNextLevel()
    {
        // Called through Invoke two seconds after the last kill when the kill target is reached.
        EnemyManager.instance.SetNextLvEnemy();
    }

    //重置敌人个数
    public static void ResetGangster()
    {
        // Clears the held-slot counts shared by every enemy; the public limits are left unchanged.
        hasFightingGCount = 0;
        hasHideGCount = 0;
        hasRandomWalkGCount = 0;
    }
}
