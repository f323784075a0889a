/*
 * Keeps game-wide state in static fields shared by all scripts: game state, level and scores,
 * toggles, audio levels, screen size, countdown, coin counts and spawn intervals.
 */
using UnityEngine;

public class Global
{
	public static GameState gameState = GameState.None;
	public static int level = 1;
	public static float levelSpeed = 1f;

	public static int totalScore = 0;
	public static int levelScore = 0;
	public static int bestScore = 0;
	public static int score = 0;

	public static bool isContinued = false;

	public static bool soundOn = true;
	public static bool musicOn = true;
	public static bool shakeOn = true;
	public static bool screenShakeOn = false;

	public static bool bgMusicMute = false;
	/// <summary>
	/// Volumes are in the AudioSource range 0 to 1; AudioControl reads bgMusicVolume at Awake and
	/// audioVolume each time an effect plays.
	/// </summary>
	public static float bgMusicVolume = 0.7f;
	public static bool audioMute = false;
	public static float audioVolume = 0.6f;

	/// <summary>
	/// screenWidth has no default here and stays 0 until assigned; CloudControl uses half of it to
	/// place its wrap edge.
	/// </summary>
	public static float screenWidth;
	public static float screenHeight;

	public static float maxCountTime = 10f;
	public static float countTime = 10f;

	public static string[] items = { "Coin", "Saw", "SpecialSaw", "Missile", "Laser" };

	public static RewardType rewardType = RewardType.Revive;
	public static bool isNoAds = false;

	public static ActionType actionType = ActionType.Next;

	public static int levelCoinNum;
	public static bool coinSpawnCompleted = false;
	public static int coin01Num = 10;
	public static int coin02Num = 0;
	public static int coin03Num = 0;
	public static int coin04Num = 0;
	public static int coin05Num = 0;
	public static int remainCoinNum = 10;

	public static float sawSpawnInterval = 0f;
	public static float missileSpawnInterval = 0f;
	public static float laserSpawnInterval = 0f;
	public static float specialSawSpawnInterval = 0f;

	public static bool spawnIntervalFlag = true;
}
