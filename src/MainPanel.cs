/*
 * Runs the main menu. When the panel sets itself up it caches the No-Ads button and greys it out
 * if No-Ads is already owned. Each click plays the click sound and is routed by the clicked
 * object's name: start the run, open the settings or shop panel, or buy No-Ads.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : BasePanel {

    private Button noAdsButton;

    protected override void InitGameObject() {
        // The button is looked up by its exact child name, so renaming it in the hierarchy breaks
        // setup.
        noAdsButton = transform.Find("Button_MainMenu_NoADS").GetComponent<Button>();
        InitData();
    }

    /// <summary>
    /// The No-Ads button can be pressed only while No-Ads has not been bought.
    /// </summary>
    public void InitData() {
        noAdsButton.interactable = !Global.isNoAds;
    }

    protected override void OnButtonClick(GameObject sender) {
        AudioControl.instance.PlayAudio("Button_Click");
        switch (sender.name) {
            case "Button_MainMenu_Start":				//开始游戏，相机拉远后开始
                Global.gameState = GameState.Ready;
                break;
            case "Button_MainMenu_Setting":
                GameControl.instance.ShowPanel("SettingPanel");
                break;
            case "Button_MainMenu_Shop":
                GameControl.instance.ShowPanel("ShopPanel");
                break;
            case "Button_MainMenu_NoADS":
                BuyNoAds();
                break;
        }
    }
}
