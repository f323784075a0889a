/*
 * Drives a laser emitter through phases each frame while Playing. Start lowers the object to just
 * under the top of the screen; then Laser_03 and Laser_04 slide down to fixed offsets. A shrink
 * particle plays for 1.5 s, and LaserLine shows for laserDuration seconds. Laser04Restore,
 * Laser03Restore and End then reverse the moves in that order, and the object returns to the
 * ObjectPool. Awake caches the children and their resting local y; Init records the start y and
 * enters Start. In the End or NoInit game state the laser is reset to None and recycled.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    /// <summary>
    /// Public so LaserLine can jump straight to Laser04Restore; None means idle.
    /// </summary>
    public LaserPhase laserPhase;
    /// <summary>
    /// Units moved per frame, not scaled by frame time.
    /// </summary>
    public float moveSpeed = 1.0f;

    public float laser03MoveSpeed = 2.0f;
    public float laser04MoveSpeed = 1.0f;
    //激光持续时间
    public float laserDuration = 0.3f;
    /// <summary>
    /// Counts down during LaserEmission; it is reset to laserDuration in Init and at phase changes.
    /// </summary>
    private float remainLaserDuration = 0.3f;
    //初始的Y坐标
    private float startY;
    //激光组件
    private GameObject laserLine;
    private GameObject laser03;
    private GameObject laser04;
    private ParticleSystem laserShrinkParticle;

    /// <summary>
    /// The line's resting local position, captured in Awake so Init can put it back.
    /// </summary>
    private Vector3 laserLinePos;
    private float laser03PosY;
    private float laser04PosY;

    void Awake()
    {
        laserLine = transform.Find("LaserLine").gameObject;
        laserLinePos = laserLine.transform.localPosition;
        laser03 = transform.Find("Laser_03").gameObject;
        laser04 = transform.Find("Laser_04").gameObject;
        laserShrinkParticle = transform.Find("Laser_04/Laser_Shrink").gameObject.GetComponentInChildren<ParticleSystem>();
        // The resting heights; drops are measured from them, 0.36 for Laser_03 and 0.914 for
        // Laser_04.
        laser03PosY = laser03.transform.localPosition.y;
        laser04PosY = laser04.transform.localPosition.y;
    }
    // Update is called once per frame
    void Update()
    {
        if (Global.gameState == GameState.Playing)
        {
            switch (laserPhase)
            {
                // None and PlayParticle do nothing per frame; PlayParticle waits for the Invoke
                // that starts emission.
                case LaserPhase.None:
                    break;
                case LaserPhase.Start:
                case LaserPhase.End:
                    Move();
                    break;
                case LaserPhase.Laser03Drop:
                case LaserPhase.Laser03Restore:
                    Laser03Move();
                    break;
                case LaserPhase.Laser04Drop:
                case LaserPhase.Laser04Restore:
                    Laser04Move();
                    break;
                case LaserPhase.PlayParticle:
                    break;

                case LaserPhase.LaserEmission:
                    laserLine.SetActive(true);
                    remainLaserDuration -= Time.deltaTime;
                    if (remainLaserDuration <= 0)
                    {
                        laserLine.SetActive(false);
                        //播放激光结束
                        AudioControl.instance.PlayAudio("Laser_Emission");
                        // After emission, the parts go back in reverse order, with Laser_04 rising
                        // first.
                        laserPhase = LaserPhase.Laser04Restore;
                    }
                    break;
                default:
                    break;
            }
        }
        else if(Global.gameState==GameState.End || Global.gameState == GameState.NoInit)
        {
            // Setting None before recycling stops a reused laser from resuming its old phase.
            laserPhase = LaserPhase.None;
            ObjectPool.GetInstance().RecycleObj(gameObject);
        }
    }

    public void Init()
    {
        // End moves back up to this y, so the object must already be placed when Init runs.
        startY = this.transform.position.y;
        remainLaserDuration = laserDuration;
        laserLine.transform.localPosition = laserLinePos;
        laserLine.transform.localEulerAngles = new Vector3(0, 0, 0);

        laserPhase = LaserPhase.Start;
    }


    /// <summary>
    /// Laser的移动
    /// </summary>
    private void Move()
    {
        if (laserPhase == LaserPhase.Start)
        {
            // With a screen height of 10 the stop line is 4.44; once the next step would cross it,
            // the object stays where it is and the phase changes.
            float nextY = transform.position.y - moveSpeed;
            if (nextY > Global.screenHeight / 2-0.56f)
            {
                transform.position = new Vector3(transform.position.x, nextY, transform.position.z);
            }
            else
            {
                laserPhase = LaserPhase.Laser03Drop;
                remainLaserDuration = laserDuration;
            }
        }
        else if (laserPhase == LaserPhase.End)
        {
            float nextY = transform.position.y + moveSpeed;
            // The object rises back toward startY, and the final partial step is skipped when it
            // is recycled.
            if (nextY < startY)//添加终点
            {
                transform.position = new Vector3(transform.position.x, nextY, transform.position.z);
            }
            else
            {
                laserPhase = LaserPhase.None;
                remainLaserDuration = laserDuration;
                ObjectPool.GetInstance().RecycleObj(gameObject);
            }
        }
    }
    /// <summary>
    /// Laser_03的移动
    /// </summary>
    private void Laser03Move()
    {
        if (laserPhase == LaserPhase.Laser03Drop)
        {
            float nextY = laser03.transform.localPosition.y - laser03MoveSpeed;
            //下移到指定位置
            if (nextY > laser03PosY-0.36f)
            {
                laser03.transform.localPosition = new Vector3(laser03.transform.localPosition.x, nextY, laser03.transform.localPosition.z);
            }
            else
            {
                // Snaps to the exact offset, so a rest y of 1.0 ends at 0.64 and the restore
                // returns to 1.0.
                nextY = laser03PosY - 0.36f;
                laser03.transform.localPosition = new Vector3(laser03.transform.localPosition.x, nextY, laser03.transform.localPosition.z);

                laserPhase = LaserPhase.Laser04Drop;
            }
        }
        else if (laserPhase == LaserPhase.Laser03Restore)
        {
            float nextY = laser03.transform.localPosition.y + laser03MoveSpeed;
            // Rises until the next step would pass the rest height, then snaps to it.
            if (nextY < laser03PosY)
            {
                laser03.transform.localPosition = new Vector3(laser03.transform.localPosition.x, nextY, laser03.transform.localPosition.z);
            }
            else
            {
                nextY = laser03PosY;
                laser03.transform.localPosition = new Vector3(laser03.transform.localPosition.x, nextY, laser03.transform.localPosition.z);
                
                laserPhase =  LaserPhase.End;
            }
        }
    }
    /// <summary>
    /// Laser_04的移动
    /// </summary>
    private void Laser04Move()
    {
        if (laserPhase == LaserPhase.Laser04Drop)
        {
            float nextY = laser04.transform.localPosition.y - laser04MoveSpeed;
            //如果没有下落到指定位置
            if(nextY > laser04PosY - 0.914f)
            {
                laser04.transform.localPosition = new Vector3(laser04.transform.localPosition.x, nextY, laser04.transform.localPosition.z);
            }
            else//已经下落到了指定位置
            {
                // The phase changes before the particle starts, so this branch can't run again on
                // the next frame.
                laserPhase = LaserPhase.PlayParticle;
                nextY = laser04PosY - 0.914f;
                
                laser04.transform.localPosition = new Vector3(laser04.transform.localPosition.x, nextY, laser04.transform.localPosition.z);

                //在Laser_04的底部播放收缩粒子效果，并且计时，粒子播放完毕（大约1秒多）后激光开始
                if (!laserShrinkParticle.isPlaying)
                {
                    laserShrinkParticle.Play();
                    //播放激光开始
                    AudioControl.instance.PlayAudio("Laser_Start");
                    Invoke("LaserShrinkParticleComplete", 1.5f);
                }
            }
        }
        else if (laserPhase == LaserPhase.Laser04Restore)
        {
            float nextY = laser04.transform.localPosition.y + laser04MoveSpeed;
            //如果没有上升到最高点
            if (nextY < laser04PosY)
            {
                laser04.transform.localPosition = new Vector3(laser04.transform.localPosition.x, nextY, laser04.transform.localPosition.z);
            }
            else//已经上升到了最高点
            {
                // Laser_04 is back at rest, so Laser_03 rises next.
                laserPhase =  LaserPhase.Laser03Restore;
                nextY = laser04PosY;
                laser04.transform.localPosition = new Vector3(laser04.transform.localPosition.x, nextY, laser04.transform.localPosition.z);
                
            }
        }
    }

    /// <summary>
    /// 激光收缩动作完成之后，开始发射激光
    /// </summary>
    private void LaserShrinkParticleComplete()
    {
        // Called by name through Invoke, so renaming this method breaks the sequence.
        laserPhase = LaserPhase.LaserEmission;
    }
}
