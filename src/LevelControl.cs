/*
 * Spawns the level's coins and falling hazards on timers while the game is playing. Update first
 * applies any new spawn intervals signalled through Global, then calls each spawner once per
 * frame. Each spawner counts its own timer down by the frame time, takes an object from ObjectPool
 * by name, places it just outside the screen edge and calls its Init. Coins come from a limited
 * stock per coin type kept in Global, and hazard intervals are read from Global, so the class
 * shares that state with whatever code sets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelControl : MonoBehaviour
{
    public float maxCoinInterval = 3f;  //金币最大间隔
    public float minCoinInterval = 1f;  //金币最小间隔
    /// <summary>
    /// Half-width of the horizontal window around a player inside which saws are dropped.
    /// </summary>
    public float xDistance = 1f;
    //指南针间隔
    private float sawInterval;
    //导弹间隔
    private float missileInterval;
    //激光间隔
    private float laserInterval;
    //射线指南针间隔
    private float specialSawInterval;
    //金币间隔
    private float coinInterval;
    
    /// <summary>
    /// Found once in Start; GetSawRandPosition reads their x positions, so both must exist by then.
    /// </summary>
    private GameObject player01;
    private GameObject player02;

    void Start()
    {
        player01 = GameObject.Find("Player01/Character");
        player02 = GameObject.Find("Player02/Character");
    }
    
    void Update()
    {
        // Runs before the spawners so a new interval takes effect this frame. Only the missile,
        // laser and special saw countdowns are restarted here; sawInterval keeps counting.
        if (Global.spawnIntervalFlag)
        {
            missileInterval = Global.missileSpawnInterval;
            laserInterval = Global.laserSpawnInterval;
            specialSawInterval = Global.specialSawSpawnInterval;
            Global.spawnIntervalFlag = false;
        }
        if (Global.gameState == GameState.Playing)
        {
            SpawnCoin();
            SpawnSaw();
            SpawnMissile();
            SpawnLaser();
            SpawnSpecialSaw();
        }
    }

    //生成金币
    private void SpawnCoin()
    {
        // Once every coin stock has run out this flag stops all further coin spawning.
        if (!Global.coinSpawnCompleted)
        {
            // coinInterval starts at zero, so the first coin appears on the first playing frame.
            coinInterval -= Time.deltaTime;
            if (coinInterval <= 0)
            {
                // The int overload excludes its upper bound, so this draws 1 through 5.
                int rand = Random.Range(1, 6);
                bool canSpawn = false;
                // Five tries walk the coin types in a circle, moving to the next type when the
                // current one has no stock left. Example: a draw of 3 with coin03Num 0 and
                // coin04Num 2 moves rand to Coin04, the next pass decrements coin04Num and breaks,
                // so rand still names the type that was taken.
                for (int i = 0; i < 5; i++)
                {
                    if (rand == (int)CoinType.Coin01)
                    {
                        if (Global.coin01Num > 0)
                        {
                            Global.coin01Num--;
                            canSpawn = true;
                            break;
                        }
                        else
                        {
                            rand = (int)CoinType.Coin02;
                        }

                    }
                    else if (rand == (int)CoinType.Coin02)
                    {
                        if (Global.coin02Num > 0)
                        {
                            Global.coin02Num--;
                            canSpawn = true;
                            break;
                        }
                        else
                        {
                            rand = (int)CoinType.Coin03;
                        }
                    }
                    else if (rand == (int)CoinType.Coin03)
                    {
                        if (Global.coin03Num > 0)
                        {
                            Global.coin03Num--;
                            canSpawn = true;
                            break;
                        }
                        else
                        {
                            rand = (int)CoinType.Coin04;
                        }
                    }
                    else if (rand == (int)CoinType.Coin04)
                    {
                        if (Global.coin04Num > 0)
                        {
                            Global.coin04Num--;
                            canSpawn = true;
                            break;
                        }
                        else
                        {
                            rand = (int)CoinType.Coin05;
                        }
                    }
                    else if (rand == (int)CoinType.Coin05)
                    {
                        if (Global.coin05Num > 0)
                        {
                            Global.coin05Num--;
                            canSpawn = true;
                            break;
                        }
                        else
                        {
                            rand = (int)CoinType.Coin01;
                        }
                    }
                }
                // If all five tries found no stock, nothing spawns and coin spawning is marked
                // complete.
                if (canSpawn)
                {
                    // Just past the left screen edge at height zero.
                    Vector3 pos = new Vector3(-Global.screenWidth / 2 - 0.5f, 0.0f, 0);
                    Quaternion qua = new Quaternion(0, 0, 0, 0);
                    GameObject goCoin = ObjectPool.GetInstance().GetObj("Coin", pos, qua);
                    Coin coin = goCoin.GetComponent<Coin>();
                    coin.coinType = (CoinType)rand;
                    coin.Init();
                    // The next coin waits a random time, 1 to 3 seconds with the default fields.
                    coinInterval = Random.Range(minCoinInterval, maxCoinInterval);
                }
                else
                {
                    Global.coinSpawnCompleted = true;
                }
            }
        }
    }

    /// <summary>
    /// Chooses one of the two players at random and returns an x within xDistance of it, kept 0.5
    /// inside each screen edge. Example: screenWidth 10, player at 4.8, xDistance 1 gives minX 3.8
    /// and maxX 5.8 clamped to 4.5, so the result lies in 3.8 to 4.5.
    /// </summary>
    private float GetSawRandPosition()
    {
        float randPos = 0;
        int rand = Random.Range(0, 2);
        if (rand == 0)
        {
            randPos = player01.transform.position.x;
        }
        else
        {
            randPos = player02.transform.position.x;
        }
        float minX = randPos - xDistance;
        if (minX < -Global.screenWidth / 2 + 0.5f)
        {
            minX = -Global.screenWidth / 2 + 0.5f;
        }
        float maxX = randPos + xDistance;
        if (maxX > Global.screenWidth / 2 - 0.5f)
        {
            maxX = Global.screenWidth / 2 - 0.5f;
        }
        return Random.Range(minX, maxX);
    }
    //生成指南针
    private void SpawnSaw()
    {
        // An interval of zero or less switches this spawner off.
        if (Global.sawSpawnInterval > 0)
        {
            sawInterval -= Time.deltaTime;
            if (sawInterval <= 0)
            {
                // The countdown restarts at the full interval, dropping any overshoot from this
                // frame.
                sawInterval = Global.sawSpawnInterval;
                float posX = GetSawRandPosition();
                // Half a unit above the top edge, so the item appears from off screen.
                float posY = Global.screenHeight / 2 + 0.5f;
                Vector3 pos = new Vector3(posX, posY, 0.0f);
                Quaternion qua = new Quaternion(0, 0, 0, 0);
                GameObject goDropItem = ObjectPool.GetInstance().GetObj("Saw", pos, qua);
                DropItem drop = goDropItem.GetComponent<DropItem>();
                drop.Init();
            }
        }
    }
    //生成导弹
    private void SpawnMissile()
    {
        if (Global.missileSpawnInterval > 0)
        {
            missileInterval -= Time.deltaTime;
            if (missileInterval <= 0)
            {
                missileInterval = Global.missileSpawnInterval;
                // Missiles ignore the players and use the whole width, inset 0.5 from each side.
                float posX = Random.Range(-Global.screenWidth / 2 + 0.5f, 
                            Global.screenWidth / 2 - 0.5f);
                float posY = Global.screenHeight / 2 + 0.5f;
                Vector3 pos = new Vector3(posX, posY, 0.0f);
                Quaternion qua = new Quaternion(0, 0, 0, 0);
                GameObject goDropItem = ObjectPool.GetInstance().GetObj("Missile", pos, qua);
                DropItem drop = goDropItem.GetComponent<DropItem>();
                drop.Init();
            }
        }
    }
    //生成激光
    private void SpawnLaser()
    {
        if (Global.laserSpawnInterval > 0)
        {
            laserInterval -= Time.deltaTime;
            if (laserInterval <= 0)
            {
                laserInterval = Global.laserSpawnInterval;
                // Lasers are kept a full unit inside each edge, wider than the 0.5 used for the
                // other hazards.
                float posX = Random.Range(-Global.screenWidth / 2 + 1f,
                            Global.screenWidth / 2 - 1f);
                float posY = Global.screenHeight / 2 + 2.16f;

                Vector3 pos = new Vector3(posX, posY, 0.0f);
                Quaternion qua = new Quaternion(0, 0, 0, 0);
                // The pool key comes from Global.items, indexed by the Laser item type, and not
                // from a literal name.
                GameObject goDropItem = ObjectPool.GetInstance().GetObj(Global.items[(int)ItemType.Laser], pos, qua);
                Laser drop = goDropItem.GetComponent<Laser>();
                drop.Init();
            }
        }
    }
    //生成射线指南针
    private void SpawnSpecialSaw()
    {
        if (Global.specialSawSpawnInterval > 0)
        {
            specialSawInterval -= Time.deltaTime;
            if (specialSawInterval <= 0)
            {
                specialSawInterval = Global.specialSawSpawnInterval;
                // Shares the player-centred placement of ordinary saws but keeps its own countdown
                // and interval.
                float posX = GetSawRandPosition();
                float posY = Global.screenHeight / 2 + 0.5f;
                Vector3 pos = new Vector3(posX, posY, 0.0f);
                Quaternion qua = new Quaternion(0, 0, 0, 0);
                GameObject goDropItem = ObjectPool.GetInstance().GetObj("SpecialSaw", pos, qua);
                DropItem drop = goDropItem.GetComponent<DropItem>();
                drop.Init();
            }
        }
    }
}
