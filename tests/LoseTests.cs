/*
 * End-to-end tests of the hazards and of what follows a loss or a pass. They cover saws, missiles,
 * lasers and special saws in runs started at levels 6, 14, 21 and 28. They also cover the fail,
 * continue and reward screens, Restart, Next, Home and the No-Ads purchase. Each test steps the
 * scene frame by frame and checks Global, the panels, and the text log with its "[audio]",
 * "[ads]", "[umeng]" and "[store]" lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LoseTests : GameTest
{
    /// <summary>
    /// Moves every active object with the tag to x = 4, keeping its height, which is well away from
    /// the characters at x = -0.5 and 0.5.
    /// </summary>
    static void MoveAside(string tag)
    {
        foreach (GameObject item in GameObject.FindGameObjectsWithTag(tag))
            item.transform.position = new Vector3(4, item.transform.position.y, 0);
    }

    [Fact]
    public void SawsDropNearACharacterSpinAndBreakOnTheGround()
    {
        StartRun(6);
        GameObject saw = GameObject.FindGameObjectsWithTag("Saw").Single();
        float x = saw.transform.position.x;
        // The saw must fall within 1 of a character's x. |x + 0.5| <= 1 gives [-1.5, 0.5] and |x -
        // 0.5| <= 1 gives [-0.5, 1.5], so any x in [-1.5, 1.5] passes.
        Assert.True(Math.Abs(x + 0.5f) <= 1 || Math.Abs(x - 0.5f) <= 1);
        Assert.Equal("Watch the falling weapons ! ! !", Text("GamePanel/Tip_Text"));

        MoveAside("Saw");
        // eulerAngles holds only z in this engine, so a change over 0.1 s means the saw spins in
        // the screen plane.
        float angle = saw.transform.eulerAngles.z;
        Scene.Run(0.1f);
        Assert.NotEqual(angle, saw.transform.eulerAngles.z);
        // A broken saw turns inactive. Its last height, between -9.5 and -8.5, marks where it met
        // the ground.
        RunUntil(() => !saw.activeSelf, 10);
        Assert.InRange(saw.transform.position.y, -9.5f, -8.5f);
        Assert.Contains("[audio] Saw_Collide", output.ToString());
        Assert.NotNull(GameObject.Find("Saw_Collide"));
        // A saw breaking on the ground must not end the run.
        Assert.Equal(GameState.Playing, Global.gameState);
    }

    [Fact]
    public void ASawOnACharacterEndsTheRunAndOffersAContinue()
    {
        StartRun();
        // Single also asserts that a fresh run has exactly one coin.
        GameObject coin = GameObject.FindGameObjectsWithTag("Coin").Single();
        Lose(Scene.player01);
        Assert.False(Scene.player01.activeSelf);
        Assert.True(Scene.player02.activeSelf);
        // The death marker is placed at player01's x, -0.5.
        Assert.Equal(-0.5f, GameObject.Find("Character_Die").transform.position.x);
        Assert.Contains("[vibrate]", output.ToString());
        Assert.True(Panel("FailPanel").activeSelf);

        Vector3 coinPosition = coin.transform.position;
        bool shook = false;
        // Frames are stepped one at a time because a shake can pass through a zero offset on some
        // frames. Any nonzero rect x or y in the 15 frames counts as a shake.
        for (int i = 0; i < 15; i++)
        {
            Engine.Frame(Scene.FrameTime);
            shook |= Camera.main.rect.x != 0 || Camera.main.rect.y != 0;
        }
        Assert.True(shook);
        // After another 0.3 s the camera must be back at full screen. The coin must not have moved
        // since the loss.
        Scene.Run(0.3f);
        Assert.Equal(new Rect(0, 0, 1, 1), Camera.main.rect);
        Assert.Equal(coinPosition, coin.transform.position);

        RunUntil(() => Panel("ContinuePanel").activeSelf, 1.5f);
        Assert.False(Panel("FailPanel").activeSelf);
        // The percent is (10 - remaining coins) * 10, so 3 coins left gives "70% Passed!".
        Assert.Equal((10 - Global.remainCoinNum) * 10 + "% Passed!", Text("ContinuePanel/Pop_Image/Percent_Text"));
        // After 1.2 s the countdown must read 9. xUnit's precision 2 rounds both fill values to
        // two decimals before comparing them with 0.12.
        Scene.Run(1.2f);
        Assert.Equal("9", Text("ContinuePanel/Pop_Image/CountDown_Text"));
        Assert.Equal(0.12f, Panel("ContinuePanel/Pop_Image/CountDown_Bar01").GetComponent<Image>().fillAmount, 2);
    }

    [Fact]
    public void MissilesFromLevelFourteenTurnTowardTheirTargetAndExplodeOnTheGround()
    {
        StartRun(14);
        Global.sawSpawnInterval = 0;
        MoveAside("Saw");
        // No missile may exist at 5.8 s, and exactly one must appear within the next 0.3 s.
        Scene.Run(5.8f);
        Assert.Empty(GameObject.FindGameObjectsWithTag("Missile"));
        RunUntil(() => GameObject.FindGameObjectsWithTag("Missile").Length == 1, 0.3f);

        GameObject missile = GameObject.FindGameObjectsWithTag("Missile")[0];
        // The missile is put at x = 0, and its private flyTarget is overwritten by reflection with
        // (3, -4, 0). Then the angle between its heading, taken as -up, and the target must shrink
        // within 0.5 s.
        missile.transform.position = new Vector3(0, missile.transform.position.y, 0);
        var target = new Vector3(3, -4, 0);
        typeof(DropItem).GetField("flyTarget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(missile.GetComponent<DropItem>(), target);
        float angle = Vector3.Angle(-missile.transform.up, target - missile.transform.position);
        Scene.Run(0.5f);
        Assert.True(Vector3.Angle(-missile.transform.up, target - missile.transform.position) < angle);

        RunUntil(() => !missile.activeSelf, 10);
        Assert.Contains("[audio] Missile_Boom", output.ToString());
        Assert.NotNull(GameObject.Find("Missile_Boom"));
        Assert.Equal(GameState.Playing, Global.gameState);
    }

    [Fact]
    public void LasersFromLevelTwentyOneRunTheirPhasesAndTheBeamEndsTheRun()
    {
        StartRun(21);
        Global.sawSpawnInterval = Global.missileSpawnInterval = 0;
        MoveAside("Saw");
        // A laser must appear within 15.1 s after the saw and missile intervals are zeroed.
        RunUntil(() => GameObject.FindGameObjectsWithTag("Laser").Length == 1, 15.1f);
        GameObject laser = GameObject.FindGameObjectsWithTag("Laser")[0];
        MoveAside("Laser");
        Laser script = laser.GetComponent<Laser>();
        // The first entry is the phase the laser already has when found. Each later change is
        // recorded when seen between frames.
        var phases = new List<LaserPhase> { script.laserPhase };
        RunUntil(() =>
        {
            if (phases.Last() != script.laserPhase)
                phases.Add(script.laserPhase);
            return !laser.activeSelf;
        }, 5);
        // The expected list is every LaserPhase value except the lowest, in value order, followed
        // by None. So no phase may be skipped or repeated, and the last one must be None when the
        // laser turns inactive.
        Assert.Equal(Enum.GetValues<LaserPhase>().Skip(1).Append(LaserPhase.None), phases);
        Assert.Contains("[audio] Laser_Emission", output.ToString());

        // This laser is placed at player01's x, -0.5, and at the earlier laser's height, with Init
        // called by hand. The run must pause within 3 s.
        Spawn("Laser", -0.5f, laser.transform.position.y).GetComponent<Laser>().Init();
        RunUntil(() => Global.gameState == GameState.Pause, 3);
        Assert.False(Scene.player01.activeSelf);
        // script and laser still refer to the laser found earlier. The checks expect it in
        // Laser04Restore with its LaserLine child turned off.
        Assert.Equal(LaserPhase.Laser04Restore, script.laserPhase);
        Assert.False(laser.transform.Find("LaserLine").gameObject.activeSelf);
    }

    [Fact]
    public void SpecialSawsFromLevelTwentyEightStayOnGround2ForAWhile()
    {
        StartRun(28);
        Global.sawSpawnInterval = Global.missileSpawnInterval = Global.laserSpawnInterval = 0;
        MoveAside("Saw");
        // A special saw is told apart from ordinary saws only by its name.
        RunUntil(() => GameObject.FindGameObjectsWithTag("Saw").Any(s => s.name == "SpecialSaw"), 20.1f);
        MoveAside("Saw");
        DropItem saw = GameObject.Find("SpecialSaw").GetComponent<DropItem>();
        // Clearing the log makes the Saw_Collide check below apply only to this saw's landing.
        output.GetStringBuilder().Clear();

        // Once the private isOnGround flag is set, the saw must stay still for 0.9 s. It must then
        // turn inactive within the next 0.2 s.
        RunUntil(() => Field<bool>(saw, "isOnGround"), 10);
        Assert.Contains("[audio] Saw_Collide", output.ToString());
        Vector3 position = saw.transform.position;
        Scene.Run(0.9f);
        Assert.Equal(position, saw.transform.position);
        RunUntil(() => !saw.gameObject.activeSelf, 0.2f);
        Assert.NotNull(GameObject.Find("Saw_Collide"));
    }

    [Fact]
    public void ContinuingByVideoRevivesOnlyOnceAVideoIsReady()
    {
        StartRun();
        Rigidbody2D coin = GameObject.FindGameObjectsWithTag("Coin").Single().GetComponent<Rigidbody2D>();
        Scene.Run(0.3f);
        Lose(Scene.player01);
        // The coin's stored velocity is read after 0.3 s of falling, when its y is below -2. It
        // must come back unchanged on revival.
        Vector2 velocity = Field<Vector2>(coin.GetComponent<Coin>(), "coinVelocity");
        Assert.True(velocity.y < -2);
        RunUntil(() => Panel("ContinuePanel").activeSelf, 2.1f);

        // With no video ready the tap still lands but changes nothing: the panel stays open and
        // the state stays Pause.
        IronSource.Agent.rewardedVideoReady = false;
        Assert.True(Scene.Tap("Button_Continue"));
        Assert.True(Panel("ContinuePanel").activeSelf);
        Assert.Equal(GameState.Pause, Global.gameState);

        // With a video ready the same tap logs a rewarded video, closes the panel and resumes play
        // with player01 back.
        IronSource.Agent.rewardedVideoReady = true;
        Assert.True(Scene.Tap("Button_Continue"));
        Assert.Contains("[ads] rewarded video", output.ToString());
        Assert.False(Panel("ContinuePanel").activeSelf);
        Assert.True(Scene.player01.activeSelf);
        Assert.Equal(GameState.Playing, Global.gameState);
        Assert.Equal(velocity, coin.velocity);
    }

    [Theory]
    [InlineData("Button_Restart")]
    [InlineData("Button_Close")]
    [InlineData("")]
    public void WithoutAContinueTheRunEndsOnTheRewardScreen(string button)
    {
        StartRun();
        Lose(Scene.player01);
        RunUntil(() => Panel("ContinuePanel").activeSelf, 2.1f);
        if (button == "")
            RunUntil(() => Panel("ReceivePanel").activeSelf, 10.1f);
        else
            Assert.True(Scene.Tap(button));

        // All three ways end on the reward screen with Restart shown and Next hidden, in state
        // End, and log a fail for level 1.
        Assert.True(Panel("ReceivePanel").activeSelf);
        Assert.False(Panel("ContinuePanel").activeSelf);
        Assert.True(Panel("ReceivePanel/Button_Restart").activeSelf);
        Assert.False(Panel("ReceivePanel/Button_Next").activeSelf);
        Assert.Equal(GameState.End, Global.gameState);
        Assert.Contains("[umeng] fail Level-1", output.ToString());
    }

    [Fact]
    public void ASecondLossEndsTheRunAndRestartReplaysTheLevel()
    {
        StartRun(3);
        // The coin is moved to player02's x, so the score is above 0 before the first loss.
        GameObject.FindGameObjectsWithTag("Coin")[0].transform.position = new Vector3(0.5f, -7.5f, 0);
        Scene.Run(0.5f);
        Assert.True(Global.score > 0);
        Lose(Scene.player01);
        RunUntil(() => Panel("ContinuePanel").activeSelf, 2.1f);
        Assert.True(Scene.Tap("Button_Continue"));

        // After one continue, a second loss skips the continue panel and must reach the reward
        // screen within 2.1 s.
        Lose(Scene.player02);
        Scene.Run(2.1f);
        Assert.False(Panel("ContinuePanel").activeSelf);
        Assert.True(Panel("ReceivePanel").activeSelf);
        Assert.Contains("[umeng] fail Level-3", output.ToString());

        // Restart shows an interstitial and replays level 3 from score 0 with both characters
        // active.
        Assert.True(Scene.Tap("Button_Restart"));
        Assert.Contains("[ads] interstitial", output.ToString());
        Assert.Equal(3, Global.level);
        Assert.Equal(0, Global.score);
        Assert.Equal(GameState.Playing, Global.gameState);
        Assert.False(Panel("ReceivePanel").activeSelf);
        Assert.True(Scene.player01.activeSelf && Scene.player02.activeSelf);
    }

    [Fact]
    public void DoubleCoinsPaysTwiceTheLevelScoreOnce()
    {
        StartRun();
        PassLevel();
        Scene.Run(3);
        // Both totals are read 3 s after the pass. For example, totalScore 100 and levelScore 30
        // must give 160 after the first Receive.
        int levelScore = Global.levelScore;
        int totalScore = Global.totalScore;

        Assert.True(Scene.Tap("Button_Receive"));
        Assert.Equal(totalScore + 2 * levelScore, Global.totalScore);
        Assert.Equal(Global.totalScore.ToString(), Text("ReceivePanel/CoinBg_Image/Coin_Text"));
        Assert.Contains("[audio] Coin_Rewards", output.ToString());
        Assert.NotNull(GameObject.Find("Coin_Rewards"));
        // The Coin_Rewards effect must be gone within 0.6 s.
        Scene.Run(0.6f);
        Assert.Null(GameObject.Find("Coin_Rewards"));

        // A second Receive and then Next must leave both the saved TotalScore and
        // Global.totalScore at that same sum, so the reward is paid only once.
        Assert.True(Scene.Tap("Button_Receive"));
        Assert.Equal(totalScore + 2 * levelScore, PlayerPrefs.GetInt("TotalScore"));
        Assert.True(Scene.Tap("Button_Next"));
        Assert.Equal(totalScore + 2 * levelScore, Global.totalScore);
    }

    [Fact]
    public void WithoutAnInterstitialNextActsAtOnce()
    {
        StartRun();
        PassLevel();
        Scene.Run(3);
        // With no interstitial ready, Next logs no ad line and moves to level 2 at once.
        IronSource.Agent.interstitialReady = false;
        Assert.True(Scene.Tap("Button_Next"));
        Assert.DoesNotContain("[ads]", output.ToString());
        Assert.Equal(2, Global.level);
        Assert.Equal(GameState.Playing, Global.gameState);
    }

    [Fact]
    public void HomeGoesBackToTheMenuAndStartBeginsANewRun()
    {
        StartRun();
        Scene.Run(1, true);
        Lose(Scene.player01);
        RunUntil(() => Panel("ContinuePanel").activeSelf, 2.1f);
        Assert.True(Scene.Tap("Button_Close"));

        // Home must put the game back to its menu layout. That means state None, the main panel at
        // scale 1, the camera at (0, -2.7, -1) with size 7.2, and the characters at x = -0.5 and
        // 0.5.
        Assert.True(Scene.Tap("Button_Home"));
        Assert.Equal(GameState.None, Global.gameState);
        Assert.False(Panel("ReceivePanel").activeSelf);
        Assert.False(Panel("GamePanel").activeSelf);
        Assert.True(Panel("MainPanel").activeSelf);
        Assert.Equal(new Vector3(1, 1, 1), Panel("MainPanel").transform.localScale);
        Assert.Equal(new Vector3(0, -2.7f, -1), Camera.main.transform.position);
        Assert.Equal(7.2f, Camera.main.orthographicSize);
        Assert.Equal(-0.5f, Scene.player01.transform.position.x);
        Assert.Equal(0.5f, Scene.player02.transform.position.x);
        Assert.True(Scene.player01.activeSelf);

        StartRun();
        Assert.True(Panel("GamePanel").activeSelf);
        // A new run from the menu must start with isContinued false.
        Assert.False(Global.isContinued);
    }

    [Fact]
    public void NoAdsIsBoughtOnlyWhenTheStoreAnswersPaid()
    {
        Button mainNoAds = Panel("MainPanel/Button_MainMenu_NoADS").GetComponent<Button>();
        Assert.True(Scene.Tap("Button_MainMenu_NoADS"));
        StartRun();
        Lose(Scene.player01);
        RunUntil(() => Panel("ContinuePanel").activeSelf, 2.1f);
        Assert.True(Scene.Tap("Button_Close"));
        Assert.True(Scene.Tap("Button_NoADS"));
        // The menu tap and the fail screen tap each log one unpaid answer. Split gives one more
        // piece than there are matches, so 3 pieces minus 1 means exactly two.
        Assert.Equal(2, output.ToString().Split("[store] no_ads: unpaid").Length - 1);
        Assert.False(Global.isNoAds);
        Assert.True(mainNoAds.interactable);

        // Once the store answers paid, isNoAds is set and the menu button is off, as
        // MainPanel.InitData sets interactable to !isNoAds. A further Button_NoADS tap then
        // returns false, and Restart logs no ad.
        AppStore.testAnswersPaid = true;
        Assert.True(Scene.Tap("Button_NoADS"));
        Assert.True(Global.isNoAds);
        Assert.False(mainNoAds.interactable);
        Assert.False(Scene.Tap("Button_NoADS"));
        Assert.True(Scene.Tap("Button_Restart"));
        Assert.DoesNotContain("[ads]", output.ToString());
        Assert.Equal(GameState.Playing, Global.gameState);
    }
}
