/// <summary>
/// Game statistic kinds; the trailing Count equals 10, the number of members before it.
/// </summary>
public enum GameStatsType
{
    None,
    StepsCount,
    KilledEnemies,
    Deaths,
    GoldCollected,
    DamageDealt,
    GameTime,
    ChestsOpened,
    BossesKilled,
    DamageGathered,
    Count
}
