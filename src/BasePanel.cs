using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板的基类
/// </summary>
public class BasePanel : MonoBehaviour {

    /// <summary>
    /// Init runs before InitGameObject, so button listeners exist even if a subclass override of
    /// InitGameObject fails or disables children.
    /// </summary>
    private void Awake () {
        Init ();
        InitGameObject ();
    }

    /// <summary>
    /// 初始化函数
    /// </summary>
    protected void Init () {
        // 寻找所有按钮，并关联按钮事件
        Button[] buttons = GetComponentsInChildren<Button> (true);
        for (int i = 0; i < buttons.Length; i++) {
            Button button = buttons[i];
            // Each iteration captures its own local button, so every listener passes the clicked
            // button's GameObject rather than the last one.
            button.onClick.AddListener (() => OnButtonClick (button.gameObject));
        }
    }

    /// <summary>
    /// 初始化界面元素
    /// </summary>
    protected virtual void InitGameObject () { }

    //按钮事件
    protected virtual void OnButtonClick (GameObject sender) {

    }

    /// <summary>
    /// Buys No-Ads from the app store; once paid, no interstitial shows and both No-Ads buttons
    /// are disabled.
    /// </summary>
    protected void BuyNoAds () {
        AppStore.Purchase ("no_ads", () => {
            Global.isNoAds = true;
            GameControl.instance.SetNoAdsDisabled ();
        });
    }
}
