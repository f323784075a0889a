/*
 * Moves pooled falling items each frame by itemType while Global.gameState is Playing, and
 * recycles them to the ObjectPool in the End or NoInit state. Init scales speed above level 40 and
 * sets per-type state; a missile also gets a random target. Coins and saws fall straight and saws
 * spin. A SpecialSaw stops on touching Ground2, waits stayTimeOnGround seconds, and is then
 * recycled with a particle effect. A Missile steers toward its target while speeding up. Any Saw,
 * SpecialSaw or Missile that hits a Player calls GameControl.instance.GameOver.
 */
using UnityEngine;
using System;

/// <summary>
/// 掉落物品（金币、锯齿、特殊锯齿、导弹）的移动、旋转及碰撞处理
/// </summary>
public class DropItem : MonoBehaviour
{
    //是否落在底部
    private bool isOnGround;
    /// <summary>
    /// 掉落的类型
    /// </summary>
    public ItemType itemType;
    /// <summary>
    /// 掉落物品旋转及下坠的速度
    /// </summary>
    public float moveRotateSpeed=1f;
    // The prefab's speed, which Init raises from on the later levels.
    private float baseMoveRotateSpeed;
    /// <summary>
    /// 特殊物品（如下坠式的锯齿）接触到地面后，在地面驻留的时间
    /// </summary>
    public float stayTimeOnGround=1f;
    //地面驻留的计时器
    private float stayTime=1.0f;
    /// <summary>
    /// 飞行速度
    /// </summary>
    private float flySpeed;
    /// <summary>
    /// 飞行的目标点
    /// </summary>
    private Vector3 flyTarget;
    //碰到障碍物后爆炸的特效
    GameObject particleObject;
    void Awake()
    {
        // The prefab's speed is kept so that Init always scales from it, and the scaling never
        // builds up across reuses.
        baseMoveRotateSpeed = moveRotateSpeed;
    }

    void Update()
    {
        // Items move only while the game is Playing; in any other state except End or NoInit they
        // stay where they are.
        if (Global.gameState==GameState.Playing)
        {
            switch (itemType)
            {
                //金币与锯齿都会仅仅下坠
                case ItemType.Coin:
                case ItemType.Saw:
                    DropLine();
                    break;
                case ItemType.SpecialSaw:
                    DropLine();
                    if (isOnGround)
                    {
                        // The countdown runs only after a Ground2 contact has set isOnGround.
                        stayTime -= Time.deltaTime;
                        if(stayTime<=0)
                        {
                            ObjectPool.GetInstance().RecycleObj(gameObject);
                            Quaternion initSelfRotation = new Quaternion(0, 0, 0, 0);
                            particleObject = ObjectPool.GetInstance().GetObj("Saw_Collide", this.transform.position, initSelfRotation);
                            Invoke("RecycleParticleObject", 0.6f);
                        }
                    }
                    break;
                //导弹会飞向随机目标点
                case ItemType.Missile:
                    DropFly();
                    break;
                default:
                    break;
            }
        }
        else if(Global.gameState==GameState.End||Global.gameState==GameState.NoInit)
        {
            // Any item still on screen when the game ends or resets goes back to the pool.
            ObjectPool.GetInstance().RecycleObj(gameObject);
        }
    }

    /// <summary>
    /// 道具被加载到游戏时的初始化
    /// </summary>
    public void Init()
    {
        //40关之后，每7关锯齿转速加快0.5%
        if (Global.level> 40)
        {
            // Each full 7 levels past 40 add 0.5% of the prefab's speed: levels 47 to 53 run at
            // 1.005 times it, 54 to 60 at 1.01 times. A reused item starts again from that speed.
            moveRotateSpeed = baseMoveRotateSpeed * (1 + (Global.level - 40) / 7 * 0.005f);
        }
        // A missile starts at this speed and DropFly adds 2 to it each second.
        flySpeed = moveRotateSpeed;
        
        if (itemType == ItemType.Missile)
        {
            //导弹的飞行目标点，随机生成
            UnityEngine.Random.InitState(Guid.NewGuid().GetHashCode());
            float targetX = UnityEngine.Random.Range(-Global.screenWidth/2+0.5f, Global.screenWidth/2-0.5f);
            // The target y lies between -screenHeight/4 and 0, so a screen height of 10 gives -2.5
            // to 0; x keeps a 0.5 margin from each edge.
            float targetY = UnityEngine.Random.Range(-Global.screenHeight/4, 0);
            flyTarget = new Vector3(targetX, targetY, 0);
            // Missiles return here and skip the saw setup below.
            return;
        }

        if(itemType == ItemType.SpecialSaw)
        {
            isOnGround = false;
            // Reset for reuse, so a reused SpecialSaw falls again and gets a full stay time.
            stayTime = stayTimeOnGround;
        }

        //如果是锯齿，则保留拖尾特效
        if(itemType==ItemType.Saw)
        {
            // The saw's trail is switched off when it hits Ground.
            transform.Find("Trail").gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// 根据道具的类型进行下坠运动
    /// </summary>
    void DropLine()
    {
        // A SpecialSaw stops falling once it is grounded; every other type always falls. The step
        // is per frame, so a speed of 1 moves 0.01 units each frame.
        if (itemType == ItemType.SpecialSaw && isOnGround == false || itemType != ItemType.SpecialSaw)
        {
            float posY = transform.position.y - moveRotateSpeed * 0.01f;
            transform.position = new Vector3(transform.position.x, posY, transform.position.z);
        }
            
        //锯齿绕Z轴旋转
        if (itemType == ItemType.Saw|| itemType == ItemType.SpecialSaw)
        {
            // Saws spin by moveRotateSpeed degrees per frame; subtracting from z turns them
            // clockwise.
            float z = transform.localEulerAngles.z;
            z -= moveRotateSpeed;
            if (z<-360)
            {
                z += 360;
            }
            transform.localEulerAngles = new Vector3(0, 0, z);
        }
    }
    /// <summary>
    /// 飞行运动
    /// </summary>
    void DropFly()
    {
        //朝向随机生成的目标点的方向
        Vector3 targetDirection = (flyTarget - transform.position).normalized;
        //当前朝向与目标方向的夹角
        float angle = Vector3.Angle(-transform.up, targetDirection)/20;
        //方向尚未基本重合，则逐渐转向目标点
        if (angle>0.5f || angle<-0.5f)
        {
            transform.up = -Vector3.Slerp(-transform.up, targetDirection, Time.deltaTime / angle).normalized;
            flySpeed += 2f*Time.deltaTime;
        }
        else//方向基本重合，则直接朝向flyTarget
        {
            flySpeed += 2f*Time.deltaTime;
            // A Slerp fraction of 1 snaps the nose straight onto the target direction.
            transform.up = -Vector3.Slerp(-transform.up, targetDirection, 1).normalized;
        }
        // Moves along the nose at flySpeed units per second.
        transform.position = transform.position + (-transform.up) * flySpeed * Time.deltaTime;
        //导弹飞出屏幕之后，回收到对象池中
        if(transform.position.x<-Global.screenWidth/2||transform.position.x>Global.screenWidth/2)
        {
            ObjectPool.GetInstance().RecycleObj(gameObject);
        }
    }
    /// <summary>
    /// 接收到了碰撞信息函数，碰撞之后进行相应的逻辑处理
    /// </summary>
    /// <param name="coll">碰撞信息</param>
    void OnCollisionEnter2D(Collision2D coll)
    {
        //触到地板
        if(coll.gameObject.tag=="Ground")
        {
            //导弹触到地板会爆炸
            if (itemType == ItemType.Missile)
            {
                // The missile is recycled first, then the explosion is taken from the pool at the
                // contact point and freed after 0.6 s.
                ObjectPool.GetInstance().RecycleObj(gameObject);
                Quaternion initSelfRotation = new Quaternion(0, 0, 0, 0);
                particleObject = ObjectPool.GetInstance().GetObj("Missile_Boom", coll.contacts[0].point, initSelfRotation);
                AudioControl.instance.PlayAudio("Missile_Boom");
                Invoke("RecycleParticleObject", 0.6f);
            }
            else if(itemType == ItemType.Saw)
            {
                transform.Find("Trail").gameObject.SetActive(false);
                ObjectPool.GetInstance().RecycleObj(gameObject);
                Quaternion initSelfRotation = new Quaternion(0, 0, 0, 0);
                //播放撞击音效
                AudioControl.instance.PlayAudio("Saw_Collide");
                particleObject = ObjectPool.GetInstance().GetObj("Saw_Collide", coll.contacts[0].point, initSelfRotation);
                Invoke("RecycleParticleObject", 0.6f);
            }
        }
        // Ground2 only stops a SpecialSaw; Saws and Missiles react to Ground instead.
        if(coll.gameObject.tag=="Ground2")
        {
            if(itemType == ItemType.SpecialSaw)
            {
                isOnGround = true;
                //播放撞击音效
                AudioControl.instance.PlayAudio("Saw_Collide");
            }
        }
        // Any item touching a Player is recycled, coins included.
        if (coll.gameObject.tag == "Player")
        {
            ObjectPool.GetInstance().RecycleObj(gameObject);
            //播放撞击音效
            if(itemType == ItemType.Missile)
            {
                AudioControl.instance.PlayAudio("Missile_Boom");
            }else if(itemType == ItemType.Saw || itemType == ItemType.SpecialSaw)
            {
                AudioControl.instance.PlayAudio("Saw_Collide");
            }
        }
        //玩家被锯齿或者导弹撞击，会被毁灭
        if (itemType == ItemType.Saw || itemType == ItemType.Missile ||itemType ==ItemType.SpecialSaw)
        {
            if (coll.gameObject.tag == "Player")
            {
                GameControl.instance.GameOver(coll.gameObject);
            }
        }
    }

    //回收碰撞产生的特效
    void RecycleParticleObject()
    {
        // Recycles whichever effect particleObject points to when the delay ends.
        ObjectPool.GetInstance().RecycleObj(particleObject);
    }
}
