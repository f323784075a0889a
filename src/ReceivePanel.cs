using UnityEngine;
using UnityEngine.UI;

public class ReceivePanel : BasePanel {

    private GameObject nextButton;
    private GameObject restartButton;

    protected override void InitGameObject() {
        nextButton = transform.Find("Button_Next").gameObject;
        restartButton = transform.Find("Button_Restart").gameObject;
    }

    /// <summary>
    /// A passed level offers the next one and a lost run (End) a restart. The scores are saved
    /// here, for LoadData to read at the next launch.
    /// </summary>
    public void SetDisplay() {
        bool isLost = Global.gameState == GameState.End;
        nextButton.SetActive(!isLost);
        restartButton.SetActive(isLost);

        LoadSaveControl.SaveData("BestScore", Global.bestScore);
        LoadSaveControl.SaveData("TotalScore", Global.totalScore);
    }

    protected override void OnButtonClick(GameObject sender) {
        AudioControl.instance.PlayAudio("Button_Click");
        switch (sender.name) {
            case "Button_Receive":						//看视频双倍领取
                if (!IronSource.Agent.isRewardedVideoAvailable()) {
                    return;
                }
                Global.rewardType = RewardType.DoubleCoins;
                IronSource.Agent.showRewardedVideo();
                break;
            case "Button_Next":
            case "Button_Restart":
                Global.actionType = sender.name == "Button_Next" ? ActionType.StartLevel : ActionType.Restart;
                // ActionByInterstitial runs when the interstitial closes, or at once without one.
                if (!Global.isNoAds && IronSource.Agent.isInterstitialReady()) {
                    IronSource.Agent.showInterstitial();
                }
                else {
                    GameControl.instance.ActionByInterstitial();
                }
                break;
            case "Button_Home":
                GameControl.instance.HidePanel("ReceivePanel");
                GameControl.instance.GameReady();
                break;
            case "Button_NoADS":
                BuyNoAds();
                break;
        }
    }
}
