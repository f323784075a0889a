/*
 * Screen tests cover the menu's settings and shop panels. The settings test toggles music, shake
 * and sound, checks the button labels and PlayerPrefs, then relaunches to show that all three
 * choices persist. It also shows the choices are obeyed: no music at start-up and no sound or
 * vibration when a character loses.
 */
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void SettingsSwitchShowAndKeepSoundMusicAndShake()
    {
        Assert.True(Scene.Tap("Button_MainMenu_Setting"));
        Assert.True(Panel("SettingPanel").activeSelf);
        Assert.Equal("On", Text("SettingPanel/Button_Music/Music_Text"));
        Assert.True(Scene.Tap("Button_Music"));
        Assert.Equal("Off", Text("SettingPanel/Button_Music/Music_Text"));
        Assert.False(GameObject.Find("AudioControl").GetComponent<AudioSource>().isPlaying);
        Assert.True(Scene.Tap("Button_Shake"));
        Assert.True(Scene.Tap("Button_Sound"));
        Assert.Equal("Off", Text("SettingPanel/Button_Sound/Sound_Text"));
        Assert.Equal("Off", Text("SettingPanel/Button_Shake/Shake_Text"));
        // The default of 1 passed here means a result of 0 proves the choice was actually written.
        Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
        Assert.True(Scene.Tap("Button_Close"));
        Assert.False(Panel("SettingPanel").activeSelf);

        Launch();
        Assert.False(Global.soundOn || Global.musicOn || Global.shakeOn);
        // With music saved as off, launching produces no music log; turning it on again starts
        // Bg_Music at once.
        Assert.DoesNotContain("[music]", output.ToString());
        Assert.True(Scene.Tap("Button_MainMenu_Setting"));
        Assert.Equal("Off", Text("SettingPanel/Button_Music/Music_Text"));
        Assert.True(Scene.Tap("Button_Music"));
        Assert.Contains("[music] Bg_Music", output.ToString());
        Assert.True(Scene.Tap("Button_Close"));

        StartRun();
        Lose(Scene.player01);
        // Losing normally plays sound and shakes, so no audio or vibration log entries show both
        // switches are still off.
        Assert.DoesNotContain("[audio]", output.ToString());
        Assert.DoesNotContain("[vibrate]", output.ToString());
    }

    [Fact]
    public void TheShopOpensAndCloses()
    {
        Assert.True(Scene.Tap("Button_MainMenu_Shop"));
        Assert.True(Panel("ShopPanel").activeSelf);
        Assert.True(Scene.Tap("Button_Close"));
        Assert.False(Panel("ShopPanel").activeSelf);
    }
}
