/*
 * Runs the settings panel with three on/off switches. Each click flips a Global flag and saves it
 * at once. Then every label is rewritten from the flags, so the text always mirrors Global rather
 * than only the button that was pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel {

    private Text soundText;
    private Text musicText;
    private Text shakeText;

    protected override void InitGameObject() {
        soundText = transform.Find("Button_Sound").GetComponentInChildren<Text>();
        musicText = transform.Find("Button_Music").GetComponentInChildren<Text>();
        shakeText = transform.Find("Button_Shake").GetComponentInChildren<Text>();
        // Runs once at setup, so the labels show the current flags before any click.
        SetSwitchText();
    }

    protected override void OnButtonClick(GameObject sender) {
        AudioControl.instance.PlayAudio("Button_Click");
        // Each switch is saved under the key that GameControl.LoadData reads.
        switch (sender.name) {
            case "Button_Sound":
                Global.soundOn = !Global.soundOn;
                LoadSaveControl.SaveData("Sound", Global.soundOn);
                break;
            case "Button_Music":
                Global.musicOn = !Global.musicOn;
                LoadSaveControl.SaveData("Music", Global.musicOn);
                AudioControl.instance.PlayBGMusic("Bg_Music");
                break;
            case "Button_Shake":
                Global.shakeOn = !Global.shakeOn;
                LoadSaveControl.SaveData("Shake", Global.shakeOn);
                break;
            case "Button_Close":
                GameControl.instance.HidePanel("SettingPanel");
                break;
        }
        // Runs after every click, including Close and names no case matches. In those cases it
        // only rewrites unchanged labels.
        SetSwitchText();
    }

    /// <summary>
    /// The label is only ever "On" or "Off". Each Text is the first one found under its button in
    /// InitGameObject, so each button must keep an active Text child.
    /// </summary>
    private void SetSwitchText() {
        soundText.text = Global.soundOn ? "On" : "Off";
        musicText.text = Global.musicOn ? "On" : "Off";
        shakeText.text = Global.shakeOn ? "On" : "Off";
    }
}
