/*
 * Play tests drive the game scene through taps and simulated time with Scene.Tap and Scene.Run.
 * They then check the results through Global state, PlayerPrefs, UI text and panel activity read
 * with Text and Panel, and the log lines collected in output. Each test sets up its own
 * preconditions, such as PlayerPrefs values or LevelControl intervals, before calling Launch or
 * StartRun. It then advances time in steps whose lengths are chosen so each assertion lands inside
 * or just past a specific phase: the menu zoom, holding, release delay, coin bounces, the reward
 * delay.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
    [Fact]
    public void LaunchLoadsTheSavedFiguresAndShowsTheMenu()
    {
        // Stored values are written before Launch so the assertions show they are read back at
        // start-up: a Sound of 0 turns soundOn off while music stays on, and TotalScore 30 appears
        // as the coin text.
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("BestScore", 12);
        PlayerPrefs.SetInt("TotalScore", 30);
        Launch();

        Assert.Contains("[music] Bg_Music", output.ToString());
        Assert.False(Global.soundOn);
        Assert.True(Global.musicOn);
        Assert.Equal(12, Global.bestScore);
        Assert.Equal("30", Text("GamePanel/CoinBg_Image/Coin_Text"));
        Assert.True(Panel("MainPanel").activeSelf);
        Assert.False(Panel("ReceivePanel").activeSelf);
        Assert.False(Panel("GamePanel").activeSelf);
    }

    [Fact]
    public void StartZoomsOutAndBeginsLevelOne()
    {
        Assert.True(Scene.Tap("Button_MainMenu_Start"));
        // Half a second is enough for the menu to finish shrinking to zero scale while the state
        // is Ready.
        Scene.Run(0.5f);
        Assert.Equal(GameState.Ready, Global.gameState);
        Assert.Equal(new Vector3(0, 0, 0), Panel("MainPanel").transform.localScale);
        StartRun();

        // The camera size and the world width derived from it are checked to three decimals; their
        // ratio is 12.42 / 11.04 = 1.125.
        Assert.Equal(11.04f, Camera.main.orthographicSize, 3);
        Assert.Equal(12.42f, Global.screenWidth, 3);
        Assert.False(Panel("MainPanel").activeSelf);
        Assert.True(Panel("GamePanel").activeSelf);
        Assert.Equal("1", Text("GamePanel/Love_Bar01/Level_Text"));
        Assert.Equal("10", Text("GamePanel/TotalText"));
        Assert.StartsWith(" Tap the screen", Text("GamePanel/Tip_Text"));
        Assert.True(Panel("GamePanel/Finger").activeSelf);
        Assert.Contains("[umeng] start Level-1", output.ToString());
    }

    [Fact]
    public void HoldingMovesTheCharactersApartAndReleasingBringsThemBack()
    {
        StartRun();
        ParticleSystem heart = GameObject.Find("LovingHeart").GetComponent<ParticleSystem>();
        Assert.True(heart.isPlaying);

        // Passing true holds the screen during the run; one second of holding puts player01 near
        // -1.5 and player02 mirrored at +1.5, and clears the tip.
        Scene.Run(1, true);
        float x = Scene.player01.transform.position.x;
        Assert.InRange(x, -1.6f, -1.4f);
        Assert.Equal(-x, Scene.player02.transform.position.x, 4);
        Assert.Equal("", Text("GamePanel/Tip_Text"));
        Assert.False(heart.isPlaying);

        // After seven seconds held in total, both characters stop at ±5.71, so separation is
        // clamped.
        Scene.Run(6, true);
        Assert.Equal(-5.71f, Scene.player01.transform.position.x, 4);
        Assert.Equal(5.71f, Scene.player02.transform.position.x, 4);

        // After release, player02 stays at 5.71 for at least 0.9 s, so the return starts after a
        // delay; four more seconds bring both to their rest positions of ±0.5.
        Scene.Run(0.9f);
        Assert.Equal(5.71f, Scene.player02.transform.position.x, 4);
        Scene.Run(4);
        Assert.Equal(-0.5f, Scene.player01.transform.position.x);
        Assert.Equal(0.5f, Scene.player02.transform.position.x);
        Assert.True(heart.isPlaying);
    }

    [Fact]
    public void LevelControlSpawnsEachKindOfCoinFromItsStock()
    {
        LevelControl levelControl = GameObject.Find("LevelControl").GetComponent<LevelControl>();
        // Zero spawn intervals let the whole level-12 stock come out within the two-second limit.
        levelControl.minCoinInterval = levelControl.maxCoinInterval = 0;
        StartRun(12);
        StopHazards();
        Assert.Equal("34", Text("GamePanel/TotalText"));

        var spawned = new List<CoinType>();
        var active = new HashSet<GameObject>();
        RunUntil(() =>
        {
            GameObject[] coins = GameObject.FindGameObjectsWithTag("Coin");
            // Only coins absent from the previous poll count as new, so a coin visible across
            // several frames is recorded once; the set is then replaced with the current coins.
            spawned.AddRange(coins.Where(c => !active.Contains(c)).Select(c => c.GetComponent<Coin>().coinType));
            active = new HashSet<GameObject>(coins);
            return Global.coinSpawnCompleted;
        }, 2);
        var kinds = spawned.GroupBy(k => k).ToDictionary(g => g.Key, g => g.Count());
        // The per-kind counts 20 + 5 + 5 + 3 + 1 sum to 34, matching the level's TotalText; every
        // CoinType must appear, or the dictionary lookup throws.
        Assert.Equal(new[] { 20, 5, 5, 3, 1 }, Enum.GetValues<CoinType>().Select(k => kinds[k]));
        // One more frame is run because the spawned-count text is only checked after the
        // completion flag is seen.
        Scene.Run(Scene.FrameTime);
        Assert.Equal("34", Text("GamePanel/SpawnedText"));
    }

    [Fact]
    public void CatchingACoinScoresItsKind()
    {
        StartRun();
        GameObject coin = GameObject.FindGameObjectsWithTag("Coin").Single();
        coin.GetComponent<Coin>().coinType = CoinType.Coin03;
        // The coin is placed at player01's rest x of -0.5, just above it, so it is caught within
        // half a second.
        coin.transform.position = new Vector3(-0.5f, -7.5f, 0);
        Scene.Run(0.5f);

        Assert.False(coin.activeSelf);
        Assert.Equal(3, Global.score);
        Assert.Equal(3, Global.levelScore);
        // Catching one of level 1's ten coins leaves 9, and a Coin03 adds 3 to both the run score
        // and the level score.
        Assert.Equal(9, Global.remainCoinNum);
        Assert.Contains("[audio] Coin_03", output.ToString());
        Assert.True(GameObject.Find("Player01/Character/Coin_Eat").GetComponent<ParticleSystem>().isPlaying);
        Assert.Equal("3", Text("GamePanel/Love_Bar01/Score_Text"));
        Assert.Equal("3", Text("GamePanel/Love_Bar01/BestScore_Text"));
        Assert.Equal("1", Text("GamePanel/RecycledText"));
        Assert.Equal(40, Panel("GamePanel/Love_Bar01/Love_Bar02").GetComponent<RectTransform>().sizeDelta.x);
    }

    [Fact]
    public void ACoinLeavesUnscoredOnceItsBouncesAreUsedUp()
    {
        StartRun();
        Scene.player01.SetActive(false);
        Scene.player02.SetActive(false);
        GameObject coin = GameObject.FindGameObjectsWithTag("Coin").Single();
        coin.transform.position = new Vector3(3, -8, 0);
        Coin script = coin.GetComponent<Coin>();
        // A fresh coin starts with 5 to 8 bounces; with both players disabled, it can only hit the
        // ground.
        Assert.InRange(Field<int>(script, "collisionTimes"), 5, 8);

        RunUntil(() => Field<bool>(script, "isCollidedGround"), 1);
        Assert.InRange(Math.Abs(coin.GetComponent<Rigidbody2D>().velocity.x), 2.5f, 4f);
        Assert.NotNull(GameObject.Find("Coin_Collide"));

        RunUntil(() => !coin.activeSelf, 10);
        // The counter reaches 0 exactly when the coin deactivates, and neither the score nor the
        // remaining count changes.
        Assert.Equal(0, Field<int>(script, "collisionTimes"));
        Assert.Equal(0, Global.score);
        Assert.Equal(9, Global.remainCoinNum);
    }

    [Fact]
    public void PassingALevelShowsTheRewardScreenAndNextBanksTheLevelScore()
    {
        StartRun();
        // A known total is set so the saved value can be compared before and after the level score
        // is banked.
        Global.totalScore = 25;
        PassLevel();
        Assert.Contains("[umeng] finish Level-1", output.ToString());
        Assert.Equal(GameState.Pause, Global.gameState);
        GameControl gameControl = Scene.canvas.GetComponent<GameControl>();
        Assert.Equal(-4.71f, Field<GameObject>(gameControl, "fireLeft").transform.position.x, 3);
        Assert.Equal(4.71f, Field<GameObject>(gameControl, "fireRight").transform.position.x, 3);
        Assert.True(Field<GameObject>(gameControl, "fireLeft").activeSelf && Field<GameObject>(gameControl, "fireRight").activeSelf);
        Assert.False(Panel("ReceivePanel").activeSelf);

        // The reward panel appears only after the firework delay, and the firework objects are
        // gone by then.
        Scene.Run(3);
        Assert.True(Panel("ReceivePanel").activeSelf);
        Assert.Null(GameObject.Find("Firework"));
        Assert.Equal("LEVEL 1", Text("ReceivePanel/BigLevel_Text"));
        Assert.Equal(Global.score.ToString(), Text("ReceivePanel/Love_Bar01/Score_Text"));
        Assert.True(Panel("ReceivePanel/Button_Next").activeSelf);
        Assert.False(Panel("ReceivePanel/Button_Restart").activeSelf);
        Assert.Equal(Global.bestScore, PlayerPrefs.GetInt("BestScore"));
        // TotalScore is still 25 on the reward screen; the level score is added only when Next is
        // tapped.
        Assert.Equal(25, PlayerPrefs.GetInt("TotalScore"));

        int levelScore = Global.levelScore;
        Assert.True(Scene.Tap("Button_Next"));
        Assert.Contains("[ads] interstitial", output.ToString());
        Assert.Equal(2, Global.level);
        Assert.Equal(25 + levelScore, Global.totalScore);
        // A second tap on Next fails, so the level score cannot be banked twice.
        Assert.False(Scene.Tap("Button_Next"));
        Assert.Equal(GameState.Playing, Global.gameState);
        Assert.Equal("11", Text("GamePanel/TotalText"));

        int bestScore = Global.bestScore;
        // Relaunching shows that the best and total scores were saved and not just held in memory.
        Launch();
        Assert.Equal(bestScore, Global.bestScore);
        Assert.Equal(25 + levelScore, Global.totalScore);
    }

    [Fact]
    public void CloudsDriftAndWrapOnlyWhilePlaying()
    {
        Transform cloud = GameObject.Find("Clouds").transform.GetChild(0);
        float x = cloud.position.x;
        Scene.Run(1);
        // Before a run starts, the clouds do not move.
        Assert.Equal(x, cloud.position.x);

        StartRun();
        x = cloud.position.x;
        Scene.Run(1);
        // While playing, a cloud moves 0.6 units per second; once pushed past the right edge at
        // 11.325, it wraps to -11.33 within one frame.
        Assert.Equal(x + 0.6f, cloud.position.x, 3);
        cloud.position = new Vector3(11.325f, 8, 0);
        Scene.Run(Scene.FrameTime);
        Assert.Equal(-11.33f, cloud.position.x, 3);
    }
}
