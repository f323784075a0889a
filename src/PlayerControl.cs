/*
 * Moves two characters in mirror image about x = 0 from mouse input. Holding the primary button
 * pushes them apart and rolls them; after a release they hold still for delayCloseTime seconds and
 * then draw back together. SetPlayerPosition moves player1 left and player2 right, or back, and
 * clamps each between 0.5 from the centre and 0.5 inside the screen edge. It also copies each x to
 * that character's shadow. PlayLovingHeart plays the heart effect while player1 sits at the centre
 * during Playing and stops it otherwise.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    private GameObject player1;
    private GameObject player1_Shadow;
    private GameObject player2;
    private GameObject player2_Shadow;
    //分开速度
    public float SeparateSpeed = 1.0f;
    //靠近速度
    public float CloseSpeed = 1.5f;
    //靠近或分开后静止时间差
    public float delayCloseTime = 1.0f;
    //靠近或分开后静止时间计时器
    private float remainDelayTime = 1.0f;

    private GameObject lovingHeart;
    private ParticleSystem lovingHeartPS;

    void Start()
    {
        // These lookups depend on the scene hierarchy keeping these exact paths.
        player1= GameObject.Find("Player01/Character");
        player1_Shadow = GameObject.Find("Player01/Character_Shadow");
        player2 = GameObject.Find("Player02/Character");
        player2_Shadow = GameObject.Find("Player02/Character_Shadow");

        Quaternion initSelfRotation = Quaternion.identity;
        // The heart is taken from the pool once, at x 0 and player1's height.
        lovingHeart = ObjectPool.GetInstance().GetObj("LovingHeart", new Vector3(0, player1.transform.position.y, 0), initSelfRotation);
        lovingHeartPS = lovingHeart.GetComponentInChildren<ParticleSystem>();
    }

    // Update is called once per frame
    void Update()
    {
        if(Global.gameState==GameState.Playing)
        {
            // GetMouseButton is true on every frame the button is held, not only on the first.
            bool isPressDown = Input.GetMouseButton(0);
            SetPlayerPosition(isPressDown);
        }
        // Runs in every game state, so the heart stops once play ends.
        PlayLovingHeart();
    }

    /**控制玩家跳动位置效果
     * 接收值为ture时由中间向两边分开，直到不能分开为止（超过屏幕边缘或超出指定边界）
     * 接收值为false时，如果不能分开，先静止一会，期间若接收到了true，继续分开
     * 若静止时间达到设定时间后，开始靠近
     *
     * */
    private void SetPlayerPosition(bool isPressDown)
    {
        float oldPos;
        float newPos;
        float oldEuler;
        float newEuler;
        oldPos = player1.transform.position.x;
        oldEuler = player1.transform.eulerAngles.z;
        if (isPressDown)//分开
        {
            GameControl.instance.SetTipDisplay(false);
            // Any press refills the wait, so every release waits the full delayCloseTime again.
            remainDelayTime = this.delayCloseTime;
            newPos = player1.transform.position.x - SeparateSpeed * Time.deltaTime;
            // 360/π degrees per unit matches a radius-0.5 circle rolling without slipping: a speed
            // of 1 gives about 114.6 degrees per second.
            newEuler = player1.transform.eulerAngles.z + SeparateSpeed * Time.deltaTime*360/Mathf.PI;
        }
        else//靠近
        {
            // The wait is decremented only here; player2's block below reuses the result, so both
            // characters start closing on the same frame.
            remainDelayTime -= Time.deltaTime;
            if (remainDelayTime <= 0)
            {
                remainDelayTime = 0;
                newPos = player1.transform.position.x + CloseSpeed * Time.deltaTime;
                newEuler = player1.transform.eulerAngles.z - CloseSpeed * Time.deltaTime * 360 / Mathf.PI;
            }
            else
            {
                newPos = oldPos;
                newEuler = oldEuler;
            }
        }
        // At the centre clamp the roll resets to upright.
        if (newPos>=-0.5)//已经靠近到中间
        {
            newPos = -0.5f;
            newEuler = 0;
        }
        else if(newPos<= -Global.screenWidth/2+0.5)//已经分开到最大
        {
            // A screen width of 6 puts the outer limit at -2.5; keeping the current angle stops
            // the roll at the edge.
            newPos = (float)(-Global.screenWidth / 2 + 0.5);
            newEuler = player1.transform.eulerAngles.z;
        }
        player1.transform.position = new Vector3(newPos, player1.transform.position.y, player1.transform.position.z);
        player1_Shadow.transform.position= new Vector3(newPos, player1_Shadow.transform.position.y, player1_Shadow.transform.position.z);
        player1.transform.eulerAngles = new Vector3(0, 0, newEuler);

        oldPos = player2.transform.position.x;
        oldEuler = player2.transform.localEulerAngles.z;
        if (isPressDown)//分开
        {
            newPos = player2.transform.position.x + SeparateSpeed * Time.deltaTime;
            // Mirrors player1: moves toward +x and rolls the other way.
            newEuler = player2.transform.localEulerAngles.z - SeparateSpeed * Time.deltaTime * 360 / Mathf.PI;
        }
        else//靠近
        {
            // No decrement here; this checks the value player1's block left.
            if (remainDelayTime <= 0)
            {
                remainDelayTime = 0;
                newPos = player2.transform.position.x - CloseSpeed * Time.deltaTime;
                newEuler = player2.transform.localEulerAngles.z + CloseSpeed * Time.deltaTime * 360 / Mathf.PI;
            }
            else
            {
                newPos = oldPos;
                newEuler = oldEuler;
            }
        }

        // Mirrors the centre clamp at +0.5.
        if (newPos <= 0.5f)//已经靠近到中间
        {
            newPos = 0.5f;
            newEuler = 0;
        }
        else if (newPos >= Global.screenWidth / 2 - 0.5)//已经分开到最大
        {
            newPos = (float)(Global.screenWidth / 2 - 0.5);
            newEuler = player2.transform.eulerAngles.z;
        }
        player2.transform.position = new Vector3(newPos, player2.transform.position.y, player2.transform.position.z);
        player2_Shadow.transform.position = new Vector3(newPos, player2_Shadow.transform.position.y, player2_Shadow.transform.position.z);
        player2.transform.localEulerAngles = new Vector3(0, 0, newEuler);

    }

    //播放两个玩家之间的爱心特效
    private void PlayLovingHeart()
    {
        // player1 reaches -0.5 only at the centre clamp, which is when the two characters are
        // together.
        if(player1.transform.position.x>=-0.5&&Global.gameState==GameState.Playing)
        {
            if (!lovingHeartPS.isPlaying)
            {
                lovingHeartPS.Play();
            }
        }
        else
        {
            // The heart effect is created in Start, and Stop is guarded against it being missing.
            if (lovingHeartPS!=null)
            {
                lovingHeartPS.Stop();
            }
        }
    }
}
