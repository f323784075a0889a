public enum GameState { None, Ready, Playing, Pause, End, NoInit }

public enum RewardType { Revive, DoubleCoins }

public enum ActionType { Next, StartLevel, Restart }

/// <summary>
/// Starts at 1: LevelControl draws Random.Range(1, 6) and casts it to a coin kind.
/// </summary>
public enum CoinType { Coin01 = 1, Coin02, Coin03, Coin04, Coin05 }

public enum ItemType { Coin, Saw, SpecialSaw, Missile, Laser }

public enum LaserPhase { None, Start, Laser03Drop, Laser04Drop, PlayParticle, LaserEmission, Laser04Restore, Laser03Restore, End }

public enum PlayerType { PLAYER01, PLAYER02 }
