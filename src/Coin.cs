/*
 * A falling coin that is taken from and returned to the ObjectPool. Init sets its sprite from
 * coinType, places it near the top of the screen at a random x, and picks how many Border or
 * Ground hits it survives. OnCollisionEnter2D adds 1 to 5 points and recycles the coin when it
 * touches a Player. It counts down on Border or Ground hits and recycles the coin at zero, and on
 * its first Ground hit it spawns an effect and pushes the coin sideways. Both recycle paths then
 * call GameControl.instance.LevelPassDetermine. PauseRestoreMove saves the velocity when pausing
 * and puts it back when resuming, so a restore call needs a pause call before it.
 */
using UnityEngine;
using System;

/// <summary>
/// 金币脚本：
/// 它会从屏幕上方的随机位置往下落
/// 碰到地板之后，他会反弹，反弹次数有设定的限制，范围在5到8次之间
/// 碰到玩家之后，他会消失，且加分，根据不同的金币，加的分不同
/// 碰到边界或者地板后，金币如果达到设定的碰撞次数，他会消失，但是不加分
/// </summary>
public class Coin : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake and used for the sideways impulse and for pausing.
    /// </summary>
    private Rigidbody2D rigidBody2D;
    /// <summary>
    /// 反弹的最大X轴力量
    /// </summary>
    public float maxXForce = 40.0f;
    /// <summary>
    /// 反弹的最小X轴力量
    /// </summary>
    public float minXForce = 25.0f;
    /// <summary>
    /// 反弹的最大Y轴力量
    /// </summary>
    public float maxYForce = 6.0f;
    /// <summary>
    /// 反弹的最小Y轴力量
    /// </summary>
    public float minYForce = 4.0f;
    private float xForce;
    private float yForce;

    public float maxPositionY = 4.0f;
    public float minPositionY;
    /// <summary>
    /// Set in Init to half the screen height minus 0.8, so a screen height of 10 gives a start y of
    /// 4.2.
    /// </summary>
    private float positionY;
    /// <summary>
    /// 最大碰撞次数
    /// </summary>
    public int maxCollisionTimes=8;
    /// <summary>
    /// 最小碰撞次数
    /// </summary>
    public int minCollisionTimes=5;
    /// <summary>
    /// 实际碰撞次数
    /// </summary>
    private int collisionTimes;
    /// <summary>
    /// 金币的类型
    /// </summary>
    public CoinType coinType=CoinType.Coin01;
    /// <summary>
    /// 是否已经碰撞到过地面
    /// </summary>
    private bool isCollidedGround;
    /// <summary>
    /// 是否已经碰撞过玩家
    /// </summary>
    private bool isCollidedPlayer;
    /// <summary>
    /// 金币碰撞地板时，放的粒子特效
    /// </summary>
    private GameObject coinCollide;
    /// <summary>
    /// 吃到金币时，放的粒子特效
    /// </summary>
    private GameObject coinEat;

    void Awake()
    {
        // Looked up once here, so collisions and pausing don't search for the component each time.
        rigidBody2D = gameObject.GetComponent<Rigidbody2D>();
    }
    /// <summary>
    /// 初始化坐标
    /// </summary>
    public void Init()
    {
        //设置金币样式
        switch (coinType)
        {
            case CoinType.Coin01:
                // The path is under a Resources folder; a coinType without a case keeps whatever
                // sprite the renderer already had.
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("02-Sprites/Coin_01");
                break;
            case CoinType.Coin02:
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("02-Sprites/Coin_02");
                break;
            case CoinType.Coin03:
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("02-Sprites/Coin_03");
                break;
            case CoinType.Coin04:
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("02-Sprites/Coin_04");
                break;
            case CoinType.Coin05:
                GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("02-Sprites/Coin_05");
                break;
            default:
                break;
        }
        // Reseeding with a fresh Guid hash resets Unity's global Random, which every other caller
        // of UnityEngine.Random shares.
        positionY = Global.screenHeight/2-0.8f;
        //随机碰撞次数
        UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
        // The int overload of Range excludes its upper bound, so the +1 makes maxCollisionTimes
        // reachable: 5 and 8 give 5, 6, 7 or 8.
        collisionTimes=UnityEngine.Random.Range(minCollisionTimes, maxCollisionTimes+1);
        //随机生成坐标
        float positionX=UnityEngine.Random.Range(-Global.screenWidth/2+0.8f, Global.screenWidth /2-0.8f);
        // The 0.8 margin keeps the coin inside the screen: a screen width of 6 gives x between
        // -2.2 and 2.2.
        transform.position = new Vector3(positionX, positionY, 0);
        // These flags carry over from a coin's last fall, so Init clears them each time.
        isCollidedGround = false;
        isCollidedPlayer = false;
        // Both recycle paths switch the trail off, so it is switched back on here.
        transform.Find("Trail").gameObject.SetActive(true);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        // The flag stops a second Player contact from scoring again before the recycle takes
        // effect.
        if(coll.gameObject.tag=="Player"&&!isCollidedPlayer)
        {
            isCollidedPlayer = true;
            transform.Find("Trail").gameObject.SetActive(false);
            //撞击玩家则分数加1
            int scoreValue = 1;

            //根据撞击到的金币类型确定吃到得的分数
            switch (coinType)
            {
                // Points equal the coin's number, Coin01 gives 1 and Coin05 gives 5, each with its
                // own sound.
                case CoinType.Coin01:
                    scoreValue = 1;
                    AudioControl.instance.PlayAudio("Coin_01");
                    break;
                case CoinType.Coin02:
                    scoreValue = 2;
                    AudioControl.instance.PlayAudio("Coin_02");
                    break;
                case CoinType.Coin03:
                    scoreValue = 3;
                    AudioControl.instance.PlayAudio("Coin_03");
                    break;
                case CoinType.Coin04:
                    scoreValue = 4;
                    AudioControl.instance.PlayAudio("Coin_04");
                    break;
                case CoinType.Coin05:
                    scoreValue = 5;
                    AudioControl.instance.PlayAudio("Coin_05");
                    break;
                default:
                    break;
            }
            // The points go to both the level total and the overall score.
            Global.levelScore += scoreValue;
            Global.score += scoreValue;
            // The method keeps running after this, but a Player tag matches neither later tag
            // test, so nothing else happens for this contact.
            ObjectPool.GetInstance().RecycleObj(gameObject);
            GameControl.instance.LevelPassDetermine();
        }
        //撞击边界则根据次数的多少减次数
        if (coll.gameObject.tag == "Border"|| coll.gameObject.tag == "Ground")
        {
            // Every Border or Ground contact counts, including the first Ground hit, so a count of
            // 5 means the fifth contact recycles the coin.
            collisionTimes--;
            if(collisionTimes<=0)
            {
                transform.Find("Trail").gameObject.SetActive(false);
                ObjectPool.GetInstance().RecycleObj(gameObject);
                GameControl.instance.LevelPassDetermine();
            }
        }
        //第一次碰撞到地面后产生水平方向的力，使其横向移动
        if (!isCollidedGround&&coll.gameObject.tag=="Ground")
        {
            // Only the first Ground contact adds the sideways push; later contacts just bounce.
            isCollidedGround = true;
            //碰撞地板时的粒子效果
            Quaternion initSelfRotation = Quaternion.identity;
            // The effect appears at the first contact point and is recycled 0.6 s later by
            // RecycleCoinCollide.
            coinCollide=ObjectPool.GetInstance().GetObj("Coin_Collide", coll.contacts[0].point, initSelfRotation);
            Invoke("RecycleCoinCollide",0.6f);

            //首次碰撞地板时，产生水平方向的反弹
            UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
            // Range(0, 2) below yields 0 or 1, so each direction is equally likely.
            float xForce = UnityEngine.Random.Range(minXForce, maxXForce);
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                // An Impulse changes velocity at once by force divided by mass.
                rigidBody2D.AddForce(new Vector2(xForce, 0), ForceMode2D.Impulse);
            }
            else
            {
                rigidBody2D.AddForce(new Vector2(-xForce, 0), ForceMode2D.Impulse);
            }
        }
    }

    /// <summary>
    /// 移除碰撞产生的效果
    /// </summary>
    void RecycleCoinCollide()
    {
        ObjectPool.GetInstance().RecycleObj(coinCollide);
    }

    /// <summary>
    /// 控制暂停和恢复该预设的运行
    /// </summary>
    /// <param name="isPause">是否暂停</param>
    public void PauseRestoreMove(bool isPause)
    {
        if(isPause)
        {
            // The velocity is read before Sleep so that it can be restored after WakeUp.
            coinVelocity = rigidBody2D.velocity;
            rigidBody2D.Sleep();
        }
        else
        {
            rigidBody2D.WakeUp();
            rigidBody2D.velocity = coinVelocity;
        }
    }
    /// <summary>
    /// 存储该预设此时此刻的速度
    /// </summary>
    private Vector2 coinVelocity;
}
