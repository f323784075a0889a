/*
 * Runs a two-character coin-catching game: it loads saved settings and scores, eases the camera to
 * a width-fitted size, then starts a level whose coin counts and hazard timings come from the
 * level number. Update reads the shared Global.gameState each frame. In Ready it drives the
 * camera, and in Playing it refreshes the HUD and checks whether every coin is gone.
 * LevelPassDetermine counts down the remaining coins and, on reaching zero, shows fireworks and
 * then the ReceivePanel. GameOver leads to one continue offer and then the ReceivePanel, and the
 * ad callbacks registered in Awake revive the player, pay coin rewards, advance the level or
 * restart it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
    public float CameraMoveSpeed = 2f;
    /// <summary>
    /// Assigned in Awake, so code that reads it before this component's Awake has run gets null; if
    /// a second GameControl wakes, it replaces the first.
    /// </summary>
    public static GameControl instance;
    GameObject player01;
    GameObject player01_Shadow;       
    GameObject player02;
    GameObject player02_Shadow;
    /// <summary>
    /// Death effect taken from the pool in GameOver and handed back in ShowContinueOrReceive two
    /// seconds later.
    /// </summary>
    GameObject playerDie;

    // Panel

    GameObject mainPanel;
    /// <summary>
    /// SetNoAdsDisabled turns off both this button and rpNoAdsButton.
    /// </summary>
    Button mainNoAdsButton;

    GameObject gamePanel;
    Text coinText;
    Text dayText;
    Text levelText;
    Text nextLevelText;
    Text bestScoreText;
    Text scoreText;
    Image loveBar02Image;
    Text tipText;
    GameObject fingerObject;

    GameObject settingPanel;

    GameObject continuePanel;
    Text percentText;

    GameObject shopPanel;

    GameObject receivePanel;
    Text rp_coinText;
    Text rp_levelText;
    Text rp_bigLevelText;
    Text rp_nextLevelText;
    Text rp_bestScoreText;
    Text rp_scoreText;
    Image rp_loveBar02Image;
    Button rpNoAdsButton;

    GameObject failPanel;

    /// <summary>
    /// Holds the coin burst spawned by RewardByVideoAds until RecycleCoinRewards returns it to the
    /// pool.
    /// </summary>
    public GameObject coinRewards;



    /// <summary>
    /// Awake runs before Start, so the ad handlers are attached before any panel lookups happen.
    /// </summary>
    void Awake()
    {
        instance = this;
        // The ad SDK raises these when a rewarded video has been watched and when an
        // interstitial closes.
        IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardByVideoAds;
        IronSourceEvents.onInterstitialAdClosedEvent += ActionByInterstitial;
    }

    // Use this for initialization
    void Start()
    {
        // Every panel and widget is found by its child path under this object; Transform.Find
        // returns null for a path that doesn't match, so the .gameObject or GetComponent call
        // after it then throws.
        failPanel = gameObject.transform.Find("FailPanel").gameObject;

        mainPanel = gameObject.transform.Find("MainPanel").gameObject;
        mainNoAdsButton = gameObject.transform.Find("MainPanel/Button_MainMenu_NoADS").GetComponent<Button>();

        gamePanel = gameObject.transform.Find("GamePanel").gameObject;
        coinText = gameObject.transform.Find("GamePanel/CoinBg_Image/Coin_Text").GetComponent<Text>();
        dayText = gameObject.transform.Find("GamePanel/LevelBg_Image/Day_Text").GetComponent<Text>();
        levelText = gameObject.transform.Find("GamePanel/Love_Bar01/Level_Text").GetComponent<Text>();
        nextLevelText = gameObject.transform.Find("GamePanel/Love_Bar01/NextLevel_Text").GetComponent<Text>();
        bestScoreText = gameObject.transform.Find("GamePanel/Love_Bar01/BestScore_Text").GetComponent<Text>();
        scoreText = gameObject.transform.Find("GamePanel/Love_Bar01/Score_Text").GetComponent<Text>();
        loveBar02Image = gameObject.transform.Find("GamePanel/Love_Bar01/Love_Bar02").GetComponent<Image>();
        tipText = gameObject.transform.Find("GamePanel/Tip_Text").GetComponent<Text>();
        fingerObject = gameObject.transform.Find("GamePanel/Finger").gameObject;

        settingPanel = gameObject.transform.Find("SettingPanel").gameObject;

        continuePanel = gameObject.transform.Find("ContinuePanel").gameObject;
        percentText = gameObject.transform.Find("ContinuePanel/Pop_Image/Percent_Text").GetComponent<Text>();

        shopPanel = gameObject.transform.Find("ShopPanel").gameObject;

        receivePanel = gameObject.transform.Find("ReceivePanel").gameObject;
        rp_coinText = gameObject.transform.Find("ReceivePanel/CoinBg_Image/Coin_Text").GetComponent<Text>();
        rp_levelText = gameObject.transform.Find("ReceivePanel/Love_Bar01/Level_Text").GetComponent<Text>();
        rp_bigLevelText = gameObject.transform.Find("ReceivePanel/BigLevel_Text").GetComponent<Text>();
        rp_nextLevelText = gameObject.transform.Find("ReceivePanel/Love_Bar01/NextLevel_Text").GetComponent<Text>();
        rp_bestScoreText = gameObject.transform.Find("ReceivePanel/Love_Bar01/BestScore_Text").GetComponent<Text>();
        rp_scoreText = gameObject.transform.Find("ReceivePanel/Love_Bar01/Score_Text").GetComponent<Text>();
        rp_loveBar02Image = gameObject.transform.Find("ReceivePanel/Love_Bar01/Love_Bar02").GetComponent<Image>();
        rpNoAdsButton = gameObject.transform.Find("ReceivePanel/Button_NoADS").GetComponent<Button>();

        // The ReceivePanel is switched off at startup and only comes back through ShowPanel.
        HidePanel("ReceivePanel");

        // With state None, Update does nothing until some other code sets Ready.
        Global.gameState = GameState.None;

        // LoadData has to come before the two text setters so the loaded totals show, and those
        // setters need the widget references found above.
        LoadData();
        SetCoinScoreText();
        SetLevelText();

        // Player
        player01 = GameObject.Find("Player01/Character");
        // GameObject.Find only finds active objects, so both characters and their shadows must be
        // active in the scene when Start runs.
        player01_Shadow = GameObject.Find("Player01/Character_Shadow");
        player02 = GameObject.Find("Player02/Character");
        player02_Shadow = GameObject.Find("Player02/Character_Shadow");
        

    }

    /// <summary>
    /// Each of the three toggles defaults to true and each score defaults to 0 when nothing has
    /// been saved yet.
    /// </summary>
    public void LoadData()
    {
        Global.soundOn = LoadSaveControl.LoadBool("Sound", true);
        Global.musicOn = LoadSaveControl.LoadBool("Music", true);
        Global.shakeOn = LoadSaveControl.LoadBool("Shake", true);

        AudioControl.instance.PlayBGMusic("Bg_Music");

        Global.bestScore = LoadSaveControl.LoadInt("BestScore", 0);
        Global.totalScore = LoadSaveControl.LoadInt("TotalScore", 0);
    }

    void Update()
    {
        // Only Ready and Playing do any per-frame work; None, Pause and End leave the frame idle.
        switch (Global.gameState)
        {
            case GameState.Ready:
                SetCameraSize();
                break;

            // SetLevelText calls SetCoinScoreText itself, so the coin and score texts are written
            // twice each Playing frame.
            case GameState.Playing:
                SetCoinScoreText();
                SetLevelText();
                AllCoinsRecycled();
                break;

        }
    }


    /// <summary>
    /// World-space width the view should fit across the screen, whatever its aspect ratio.
    /// </summary>
    float devWidth = 12.42f;  
    float GetCameraSize()
    {

        // orthographicSize is half the view height, and half the width is size × aspect, so size =
        // devWidth / (2 × aspect). For 1080×1920 the aspect is 0.5625, giving 12.42 / 1.125 =
        // 11.04.
        float aspect = Screen.width * 1.0f / Screen.height;
        return devWidth / (2 * aspect);
    }


    void SetCameraSize()
    {
        float fittedSize = GetCameraSize();

        // A zero scale hides the main panel while it stays active.
        mainPanel.transform.localScale = new Vector3(0, 0, 0);

        Camera.main.transform.position = new Vector3(0f, 0f, -1f);
        // Lerp with t = speed × deltaTime closes a fixed share of the gap each frame; at 60 fps
        // that is about 3.3%. The size therefore approaches the target without ever reaching it
        // exactly, which is why the threshold test follows.
        Camera.main.orthographicSize = Mathf.Lerp(Camera.main.orthographicSize, fittedSize, CameraMoveSpeed * Time.deltaTime);

        // The test only checks from below. GameReady leaves the size at 7.2 and it rises from
        // there, but a size already above fittedSize - 0.1 snaps on the first frame.
        if (Camera.main.orthographicSize >= (fittedSize - 0.1f))
        {
            Camera.main.orthographicSize = fittedSize;
            GetScreenSize();
            // StartGame sets Playing, so this branch runs once per Ready phase.
            StartGame();
        }
    }

    void GetScreenSize()
    {
        float startX;
        float endX;
        float endY;
        float startY;
        float screenWidth;
        float screenHeight;

        Vector3 ScreenPos;

        // Viewport (1,1) is the top-right corner in world space. The start values mirror that
        // corner across the camera centre, so width and height come out as twice the corner's
        // offset from the camera; for size 11.04 at aspect 0.5625 that is 12.42 by 22.08.
        ScreenPos = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Mathf.Abs(Camera.main.transform.position.z)));
        startX = Camera.main.transform.position.x - (ScreenPos.x - Camera.main.transform.position.x);
        endX = ScreenPos.x;
        endY = ScreenPos.y;
        startY = Camera.main.transform.position.y - (ScreenPos.y - Camera.main.transform.position.y);
        screenWidth = endX - startX;
        screenHeight = endY - startY;

        // LevelPassDetermine reads Global.screenWidth to place the fireworks.
        Global.screenWidth = screenWidth;
        Global.screenHeight = screenHeight;
    }

    /** Panel **/

    public void ShowPanel(string panelName)
    {
        // Each case sets the scale back to 1, undoing the zero scale used to hide panels.
        // FailPanel keeps its scale, and an unknown name does nothing.
        switch (panelName)
        {
            case "MainPanel":
                {
                    mainPanel.transform.localScale = new Vector3(1, 1, 1);
                    mainPanel.SetActive(true);
                    break;
                }

            case "GamePanel":
                {
                    gamePanel.transform.localScale = new Vector3(1, 1, 1);
                    gamePanel.SetActive(true);
                    break;
                }

            case "SettingPanel":
                {
                    settingPanel.transform.localScale = new Vector3(1, 1, 1);
                    settingPanel.SetActive(true);
                    break;
                }

            case "ContinuePanel":
                {
                    continuePanel.transform.localScale = new Vector3(1, 1, 1);

                    // Resets Global.countTime to its maximum each time the continue offer opens.
                    Global.countTime = Global.maxCountTime;

                    SetLevelText();
                    // Shows the share of the level's coins already gone, truncated to an integer:
                    // 12 coins with 3 remaining gives 900 / 12 = 75, so "75% Passed!".
                    percentText.text = ((int)((Global.levelCoinNum - Global.remainCoinNum) * 100f / (Global.levelCoinNum))).ToString() + "% Passed!";
                    continuePanel.SetActive(true);
                    break;
                }

            case "ShopPanel":
                {
                    shopPanel.transform.localScale = new Vector3(1, 1, 1);
                    shopPanel.SetActive(true);
                    break;
                }

            case "ReceivePanel":
                {
                    receivePanel.transform.localScale = new Vector3(1, 1, 1);
                    // ReceivePanel is filled before it becomes active.
                    receivePanel.GetComponent<ReceivePanel>().SetDisplay();
                    receivePanel.SetActive(true);
                    break;
                }


            case "FailPanel":
                {
                    failPanel.SetActive(true);
                    // FailPanel is the other way round: it is activated first, so its own Unity
                    // start-up callbacks run before Init.
                    failPanel.GetComponent<FailPanel>().Init();
                    break;
                }

        }
    }

    public void HidePanel(string panelName)
    {
        // There is no FailPanel case, so HidePanel("FailPanel") has no effect.
        switch (panelName)
        {
            case "MainPanel":
                {
                    mainPanel.SetActive(false);
                    break;
                }

            case "GamePanel":
                {
                    gamePanel.SetActive(false);
                    break;
                }

            case "SettingPanel":
                {
                    settingPanel.SetActive(false);
                    break;
                }

            case "ContinuePanel":
                {
                    continuePanel.SetActive(false);
                    break;
                }

            case "ShopPanel":
                {
                    shopPanel.SetActive(false);
                    break;
                }

            case "ReceivePanel":
                {

                    receivePanel.SetActive(false);
                    break;
                }

        }

    }

    public void SetCoinScoreText()
    {
        coinText.text = Global.totalScore.ToString();
        scoreText.text = Global.score.ToString();

        // The best score only rises here in memory; this method does not save it.
        if (Global.score > Global.bestScore)
            Global.bestScore = Global.score;
        
        bestScoreText.text =  Global.bestScore.ToString();
    }

    public void SetLevelText()
    {
        levelText.text = Global.level.ToString();
        nextLevelText.text = (Global.level + 1).ToString();

        // Fill is the collected fraction: 10 coins with 4 remaining gives 0.6.
        loveBar02Image.fillAmount = (float)(Global.levelCoinNum - Global.remainCoinNum) / Global.levelCoinNum;

        // Right after InitLevelData the five per-type counts add up to levelCoinNum, so the
        // spawned count starts at 0 and rises as those counts go down.
        int coinsToSpawn = Global.coin01Num + Global.coin02Num + Global.coin03Num + Global.coin04Num + Global.coin05Num;

        // These two texts are looked up by name on every call, which means every Playing frame.
        gamePanel.transform.Find("SpawnedText").GetComponent<Text>().text = (Global.levelCoinNum - coinsToSpawn).ToString();
        gamePanel.transform.Find("RecycledText").GetComponent<Text>().text = (Global.levelCoinNum - Global.remainCoinNum).ToString();

        SetCoinScoreText();
    }

    public void SetReceiveText()
    {
       
        rp_coinText.text = Global.totalScore.ToString();
        rp_levelText.text = Global.level.ToString();
        rp_bigLevelText.text = "LEVEL " + Global.level.ToString();
        rp_nextLevelText.text = (Global.level + 1).ToString();
        rp_bestScoreText.text = Global.bestScore.ToString();
        rp_scoreText.text = Global.score.ToString();

        // Same collected fraction as the HUD bar, shown on the result panel.
        rp_loveBar02Image.fillAmount = (float)(Global.levelCoinNum - Global.remainCoinNum) / Global.levelCoinNum;

    }

    /// <summary>
    /// Each call counts one coin off the level; the level-pass steps run only on the call that
    /// brings the count to zero or below.
    /// </summary>
    public void LevelPassDetermine()
    {
        Global.remainCoinNum--;

        // "<= 0" also catches a count pushed below zero. AllCoinsRecycled sets it to 1 and then
        // calls here, which decrements it first, so it arrives at 0.
        if (Global.remainCoinNum <= 0)
        {
            // Reports the finished level to the analytics service under the name "Level-" plus the
            // level number.
            Umeng.GA.FinishLevel("Level-" + Global.level.ToString());

            SetLevelText();

            // Pause stops Update's Playing work, so AllCoinsRecycled can't call back in while the
            // fireworks play.
            Global.gameState = GameState.Pause;

            // The fireworks sit 1.5 units in from each side edge and 3.53 below centre; a width of
            // 12.42 puts them at x = ±4.71.
            float X = Global.screenWidth / 2 - 1.5f;
            float Y = 3.53f;
            Vector3 pos1 = new Vector3(-X, -Y, 0);
            Vector3 pos2 = new Vector3(X, -Y, 0);
            Quaternion rot = new Quaternion(0, 0, 0, 0);
            fireLeft = ObjectPool.GetInstance().GetObj("Firework", pos1, rot);
            fireRight = ObjectPool.GetInstance().GetObj("Firework", pos2, rot);

            // LevelPassed is called by name 3 seconds later.
            Invoke("LevelPassed", 3f);
        }
    }

    GameObject fireLeft;
    GameObject fireRight;

    /// <summary>
    /// Returns both fireworks to the pool, then fills the result texts before the panel opens.
    /// </summary>
    void LevelPassed()
    {
        ObjectPool.GetInstance().RecycleObj(fireLeft);
        ObjectPool.GetInstance().RecycleObj(fireRight);

        SetLevelText();
        SetReceiveText();

        Global.gameState = GameState.Pause;
        ShowPanel("ReceivePanel");

    }


    /// <summary>
    /// Entered from SetCameraSize and from the Restart interstitial. It forces the level to at
    /// least 1, clears the run's score and level score, and clears isContinued so this run gets one
    /// continue offer.
    /// </summary>
    void StartGame()
    {
        Global.spawnIntervalFlag = true;
        Global.gameState = GameState.Playing;

        if (Global.level <= 0)
            Global.level = 1;

        Umeng.GA.StartLevel("Level-" + Global.level.ToString());

        Global.score = 0;
        InitLevelData();
        Global.levelScore = 0;
        Global.isContinued = false;

        player01.SetActive(true);
        player02.SetActive(true);

        // Removes saws, missiles and coins left over from the previous round.
        ClearItems();

        HidePanel("MainPanel");
        ShowPanel("GamePanel");

        SetTipDisplay(true);

    }


    /// <summary>
    /// Each coin type after the first starts two levels after the one before and adds one more per
    /// level until it reaches 5. Level 1 gives 10 coins of type 1 only; level 12 gives 20+5+5+3+1 =
    /// 34; from level 16 on the total stays at 40.
    /// </summary>
    public void InitLevelData()
    {
        if (Global.level <= 10)
            Global.coin01Num = Global.level + 9;
        else
            Global.coin01Num = 20;

        if (Global.level <= 5)
            Global.coin02Num = 0;
        else if (Global.level >= 6 && Global.level <= 9)
            Global.coin02Num = Global.level - 5;
        else
            Global.coin02Num = 5;

        if (Global.level <= 7)
            Global.coin03Num = 0;
        else if (Global.level >= 8 && Global.level <= 11)
            Global.coin03Num = Global.level - 7;
        else
            Global.coin03Num = 5;

        if (Global.level <= 9)
            Global.coin04Num = 0;
        else if (Global.level >= 10 && Global.level <= 13)
            Global.coin04Num = Global.level - 9;
        else
            Global.coin04Num = 5;

        if (Global.level <= 11)
            Global.coin05Num = 0;
        else if  (Global.level >= 12 && Global.level <= 15)
            Global.coin05Num = Global.level - 11;
        else
            Global.coin05Num = 5;

        // remainCoinNum starts equal to the level total, and LevelPassDetermine counts it down
        // from there.
        Global.levelCoinNum = Global.coin01Num + Global.coin02Num + Global.coin03Num + Global.coin04Num + Global.coin05Num;
        Global.remainCoinNum = Global.levelCoinNum;
        // While this flag is false, AllCoinsRecycled won't end the level even if no coins are on
        // screen.
        Global.coinSpawnCompleted = false;
        gamePanel.transform.Find("TotalText").GetComponent<Text>().text = Global.levelCoinNum.ToString();

        // Saws first appear at level 6, and the time between them shrinks in steps from 3.2 to 2.2
        // from level 20 on.
        if (Global.level <= 5)
            Global.sawSpawnInterval = 0f;           // 不生成
        else if (Global.level >= 6 && Global.level <= 8)
            Global.sawSpawnInterval = 3.2f;
        else if (Global.level >= 9 && Global.level <= 11)
            Global.sawSpawnInterval = 3f;
        else if (Global.level >= 12 && Global.level <= 14)
            Global.sawSpawnInterval = 2.8f;
        else if (Global.level >= 15 && Global.level <= 19)
            Global.sawSpawnInterval = 2.6f;
        else if (Global.level >= 20)
            Global.sawSpawnInterval = 2.2f;

        // Missiles first appear at level 14, lasers at 21 and special saws at 28, each with its
        // own interval.
        if (Global.level <= 13)
            Global.missileSpawnInterval = 0f;   // 不生成
        else if (Global.level >= 14 && Global.level <= 21)
            Global.missileSpawnInterval = 6f;
        else if (Global.level >= 22 && Global.level <= 28)
            Global.missileSpawnInterval = 5.5f;
        else if (Global.level >= 29)
            Global.missileSpawnInterval = 5f;

        if (Global.level <= 20)
            Global.laserSpawnInterval = 0f;   // 不生成
        else if (Global.level >= 21)
            Global.laserSpawnInterval = 15f;

        if (Global.level <= 27)
            Global.specialSawSpawnInterval = 0f;   // 不生成
        else if (Global.level >= 28)
            Global.specialSawSpawnInterval = 20f;

    }


    /// <summary>
    /// Finds only objects tagged Saw, Missile or Coin and returns each one to the pool; other
    /// hazards are left alone.
    /// </summary>
    public void ClearItems()
    {
        GameObject[] sawObjs = GameObject.FindGameObjectsWithTag("Saw");
        foreach (GameObject obj in sawObjs)
            ObjectPool.GetInstance().RecycleObj(obj);

        GameObject[] missileObjs = GameObject.FindGameObjectsWithTag("Missile");
        foreach (GameObject obj in missileObjs)
            ObjectPool.GetInstance().RecycleObj(obj);

        GameObject[] coinObjs = GameObject.FindGameObjectsWithTag("Coin");
        foreach (GameObject obj in coinObjs)
            ObjectPool.GetInstance().RecycleObj(obj);

    }

    /// <summary>
    /// Revives without resetting the coin counts, so the level carries on from where the character
    /// died; the coins paused by GameOver start moving again.
    /// </summary>
    public void ContinueGame()
    {
        player01.SetActive(true);
        player02.SetActive(true);

        HidePanel("ContinuePanel");
        Global.gameState = GameState.Playing;
        CoinMoveSet(false);
    }

    /// <summary>
    /// Starts the next level without clearing Global.score, so the score carries over from the
    /// previous level, unlike StartGame.
    /// </summary>
    void StartLevelGame()
    {
        Umeng.GA.StartLevel("Level-" + Global.level.ToString());
        Global.spawnIntervalFlag = true;

        player01.SetActive(true);
        player02.SetActive(true);

        ClearItems();
        
        InitLevelData();

        SetTipDisplay(true);

        HidePanel("ReceivePanel");
        Global.gameState = GameState.Playing;

    }

    /// <summary>
    /// Puts both characters back at x = ±0.5, keeping their heights and clearing their rotation. It
    /// pulls the camera in to 7.2 at y = -2.7 and shows the main menu, leaving the state at None.
    /// </summary>
    public void GameReady()
    {
        Global.gameState = GameState.None;

        player01.SetActive(true);
        player02.SetActive(true);

        float Pos01Y = player01.transform.position.y;
        player01.transform.position = new Vector3(-0.5f, Pos01Y, 0);
        player01.transform.localEulerAngles = new Vector3(0, 0, 0);

        float Pos01sY = player01_Shadow.transform.position.y;
        player01_Shadow.transform.position = new Vector3(-0.5f, Pos01sY, 0);

        float Pos02Y = player02.transform.position.y;
        player02.transform.position = new Vector3(0.5f, Pos02Y, 0);
        player02.transform.localEulerAngles = new Vector3(0, 0, 0);

        float Pos02sY = player02_Shadow.transform.position.y;
        player02_Shadow.transform.position = new Vector3(0.5f, Pos02sY, 0);

        HidePanel("GamePanel");

        Camera.main.transform.position = new Vector3(0f, -2.7f, -1f);
        Camera.main.orthographicSize = 7.2f;
        mainPanel.transform.localScale = new Vector3(1, 1, 1);
        mainPanel.SetActive(true);
    }


    /// <summary>
    /// Coins without a Coin component are skipped.
    /// </summary>
    void CoinMoveSet(bool isPause)
    {
        GameObject[] coinObjs = GameObject.FindGameObjectsWithTag("Coin");
        foreach (GameObject obj in coinObjs)
        {
            Coin script = obj.GetComponent<Coin>();

            if (script != null)
            {
                if (isPause)
                    script.PauseRestoreMove(true);
                else
                    script.PauseRestoreMove(false);
            }

        }
    }


    /// <summary>
    /// Coins are frozen and the state set to Pause first, so nothing moves or counts while the
    /// death plays out.
    /// </summary>
    public void GameOver(GameObject player)
    {
        // Pause My Coin ! ! !
        CoinMoveSet(true);   

        Global.screenShakeOn = true;

        Global.gameState = GameState.Pause;

        // The player type decides which character to hide. PLAYER01 is player01 and any other
        // type is player02.
        if (player.GetComponentInChildren<Player>().playerType == PlayerType.PLAYER01)
            player01.SetActive(false);
        else
            player02.SetActive(false);

        AudioControl.instance.PlayAudio("audio_ao");

        Quaternion rot = new Quaternion(0, 0, 0, 0);
        // The death effect appears where the dead character was.
        playerDie = ObjectPool.GetInstance().GetObj("Character_Die", player.transform.position, rot);

        if (Global.shakeOn)
            Handheld.Vibrate();

        ShowPanel("FailPanel");

        // Two seconds later the player is offered either a continue or the result screen.
        Invoke("ShowContinueOrReceive", 2f);
    }

    /// <summary>
    /// The first death of a run opens the continue offer and sets isContinued. Any later death
    /// reports a failed level, sets the state to End and opens the ReceivePanel.
    /// </summary>
    public void ShowContinueOrReceive()
    {
        ObjectPool.GetInstance().RecycleObj(playerDie);

        if (Global.isContinued == false)
        {
            Global.isContinued = true;
            ShowPanel("ContinuePanel");
            mainPanel.GetComponent<MainPanel>().InitData();
        }
        else
        {
            Umeng.GA.FailLevel("Level-" + Global.level.ToString());

            Global.gameState = GameState.End;
            SetLevelText();
            SetReceiveText();

            ShowPanel("ReceivePanel");
            
        }

    }


    /// <summary>
    /// A Revive reward continues the game. Any other reward adds twice the level score to the total
    /// and saves it: a level score of 15 adds 30. levelScore is then zeroed, so a repeat reward
    /// adds nothing more.
    /// </summary>
    public void RewardByVideoAds()
    {
        if (Global.rewardType == RewardType.Revive)
        {
            ContinueGame();
        }
        else
        {
            Quaternion rot = new Quaternion(0, 0, 0, 0);
            coinRewards = ObjectPool.GetInstance().GetObj("Coin_Rewards", new Vector3(0, 0, 0), rot);
            AudioControl.instance.PlayAudio("Coin_Rewards");

            // The coin burst goes back to the pool half a second later.
            Invoke("RecycleCoinRewards", 0.5f);

            Global.totalScore += (Global.levelScore * 2);
            LoadSaveControl.SaveData("TotalScore", Global.totalScore);
            Global.levelScore = 0;

            SetLevelText();
            SetReceiveText();
        }
    }

    /// <summary>
    /// StartLevel moves up one level, banks the level score once (not doubled), saves it and starts
    /// the next level. Restart replays the same level through StartGame, which resets its data. Any
    /// other actionType does nothing.
    /// </summary>
    public void ActionByInterstitial()
    {
        if (Global.actionType == ActionType.StartLevel)
        {
            Global.level = Global.level + 1;

            Global.totalScore += Global.levelScore;
            LoadSaveControl.SaveData("TotalScore", Global.totalScore);

            Global.levelScore = 0;

            StartLevelGame();
        }

        else if (Global.actionType == ActionType.Restart)
        {
            // StartGame sets Playing too, so the state is Playing either way.
            Global.gameState = GameState.Playing;

            StartGame();
            HidePanel("ReceivePanel");

            
        }
        
    }

    void RecycleCoinRewards()
    {
        ObjectPool.GetInstance().RecycleObj(coinRewards);
    }

    /// <summary>
    /// Called every Playing frame. Once spawning is marked complete and no Coin-tagged objects are
    /// found, it ends the level whatever the count says; LevelPassDetermine then sets Pause, so
    /// this fires only once.
    /// </summary>
    void AllCoinsRecycled()
    {
        if (Global.coinSpawnCompleted && GameObject.FindGameObjectsWithTag("Coin").Length == 0)
        {
            // One left, which LevelPassDetermine counts down to 0.
            Global.remainCoinNum = 1;            

            instance.LevelPassDetermine();
            
        }
    }


    /// <summary>
    /// Only level 1 (with the finger hint) and level 6 get a tip; every other level and a false
    /// argument clear the tip and hide the finger.
    /// </summary>
    public void SetTipDisplay(bool isDisplay)
    {
        if (isDisplay)
        {
            
            if (Global.level == 1)
            {
                tipText.text = " Tap the screen and coach \nyour role to catch the coins.";
                fingerObject.SetActive(true);
            }
            else if (Global.level == 6)
            {                
                tipText.text = "Watch the falling weapons ! ! !";
                fingerObject.SetActive(false);
            }

            else
            {
                tipText.text = "";
                fingerObject.SetActive(false);
            }

        }
        else
        {
            tipText.text = "";
            fingerObject.SetActive(false);
        }
    }


    /// <summary>
    /// Turns off both no-ads buttons; nothing is saved here, so other code must do this again in
    /// later sessions.
    /// </summary>
    public void SetNoAdsDisabled()
    {
        mainNoAdsButton.interactable = false;
        rpNoAdsButton.interactable = false;
    }
}
