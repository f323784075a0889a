/*
 * Jitters the camera's viewport rect while Global.screenShakeOn is set. For shakeTime seconds it
 * moves the rect by up to shakeDelta about fps times a second. When the time runs out it restores
 * the full-screen rect, clears the flag, and reloads the defaults for the next shake.
 */
using UnityEngine;

public class ScreenShake : MonoBehaviour
{
    //摇晃时间
    public float defaultShakeTime = 0.3f;
    private float shakeTime = 0.3f;
    //摇晃频率
    public float defaultFPS = 45.0f;
    private float fps = 45.0f;
    public float defaultFrameTime = 0.03f;
    private float frameTime = 0.03f;
    //摇晃幅度
    public float maxShakeDelta = 0.005f;
    private float shakeDelta = 0.005f;

    private Camera selfCamera;
    // Use this for initialization
    private void Awake()
    {
        selfCamera = GetComponent<Camera>();
        // The first shake runs with the defaults set on the component, as later ones do.
        shakeTime = defaultShakeTime;
        fps = defaultFPS;
        frameTime = defaultFrameTime;
        shakeDelta = maxShakeDelta;
    }

    // Update is called once per frame
    void Update()
    {
        // shakeTime is refilled after each shake, so setting the flag alone starts a new one.
        if (Global.screenShakeOn && shakeTime > 0.0f)
        {
            shakeTime -= Time.deltaTime;
            if (shakeTime <= 0.0f)
            {
                selfCamera.rect = new Rect(0f, 0f, 1f, 1f);
                Global.screenShakeOn = false;

                shakeTime = defaultShakeTime;
                fps = defaultFPS;
                frameTime = defaultFrameTime;
                shakeDelta = maxShakeDelta;
            }
            else
            {
                frameTime += Time.deltaTime;

                // At 45 fps a new offset comes about every 0.022 s; frameTime starts at 0.03, so
                // the first frame already jitters.
                if (frameTime > 1.0 / fps)
                {
                    frameTime = 0;
                    // Random.value in 0 to 1 maps to -1 to 1, so each offset lies within
                    // ±shakeDelta in viewport units.
                    selfCamera.rect = new Rect(shakeDelta * (-1 + (2 * Random.value)), shakeDelta * (-1 + (2 * Random.value)), 1f, 1f);
                }
            }
        }
    }
}
