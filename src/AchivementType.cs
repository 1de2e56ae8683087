/// <summary>
/// Lists the achievement kinds, with None as the default zero value.
/// </summary>
public enum AchivementType
{
    None,
    CollectAllStars,
    Open100Chests,
    EquipFullSet,
    FindFirstSecret,
    CollectAllNotes,
    UnlockHero,
    TryMultiplayer,
    KillFirstBoss,
    StartJourney,
    UpgradeItemToLvl3,
    UnlockAllMagicSpells,
    KillFinalDiablo
}
