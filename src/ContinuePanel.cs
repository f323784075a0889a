/*
 * Offers the player a revive through a rewarded video while a countdown runs. BasePanel wires
 * every child button to OnButtonClick, which switches on the button's GameObject name. Restart,
 * Close and running out of time all end the same way: the panel hides, Global.isContinued is set
 * and GameControl.ShowContinueOrReceive is called. Update drives the shared Global.countTime every
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ContinuePanel : BasePanel {

    private Text countDownText;
    private Image countDownImage;

    private Text loveValueText;
    private RectTransform loveLeftRectTrans;
    private RectTransform loveRightRectTrans;

    protected override void OnButtonClick(GameObject sender) {
        AudioControl.instance.PlayAudio("Button_Click");
        switch (sender.name) {
            case "Button_Continue":		//看视频到继续
                Umeng.Analytics.Event("Continue_Continue");
                // With no video ready, the click does nothing, so the panel stays open and the
                // countdown keeps running.
                if (!IronSource.Agent.isRewardedVideoAvailable()) {
                    return;
                }
                Global.rewardType = RewardType.Revive;
                IronSource.Agent.showRewardedVideo();
                break;
            case "Button_Restart":						//不看广告，重新开始
            case "Button_Close":						//不看广告，关闭窗口
                if (sender.name == "Button_Restart") {
                    Umeng.Analytics.Event("Continue_NoThanks");
                }
                else {
                    Umeng.Analytics.Event("Continue_Close");
                }
                GameControl.instance.HidePanel("ContinuePanel");
                Global.isContinued = true;
                GameControl.instance.ShowContinueOrReceive();
                break;
        }
    }


    void Start() {
        countDownText = transform.Find("Pop_Image/CountDown_Text").gameObject.GetComponent<Text>();
        countDownImage = transform.Find("Pop_Image/CountDown_Bar01").gameObject.GetComponent<Image>();
    }

    // Update is called once per frame
    void Update () {
        Global.countTime -= Time.deltaTime;
        // Adding 1 before truncating makes the label round up: 2.3 seconds left shows "3", and 0.4
        // shows "1".
        countDownText.text = ((int)(Global.countTime + 1)).ToString();
        // The bar fills from 0 to 1 as time runs out; with maxCountTime 5 and countTime 2, the
        // fill is 1 - 0.4 = 0.6.
        countDownImage.fillAmount = 1 - Global.countTime / Global.maxCountTime;
        if (Global.countTime <= 0)
        {
            // The timer resets before the panel hides, so the next showing starts from the full
            // time.
            Global.countTime = Global.maxCountTime;
            GameControl.instance.HidePanel("ContinuePanel");
            Global.isContinued = true;
            GameControl.instance.ShowContinueOrReceive();
        }
    }
}
