/*
 * Runs the shop panel, whose only handled button, Close, hides it after the click sound.
 */
using UnityEngine;

public class ShopPanel : BasePanel {

    protected override void OnButtonClick(GameObject sender) {
        AudioControl.instance.PlayAudio("Button_Click");
        switch (sender.name) {
            case "Button_Close":
                GameControl.instance.HidePanel("ShopPanel");
                break;
        }
    }
}
