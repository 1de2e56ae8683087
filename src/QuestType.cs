/// <summary>
/// Quest kinds numbered by declaration order from Q_None at 0; the inline comments give each value,
/// for example Q_KillEnemy_Resitance is 7 and Q_KillEnemy_OrbsAll 25, so inserting a member shifts
/// every later number.
/// </summary>
public enum QuestType
{
    Q_None, //0

    // Kill
    Q_KillEnemy_ID, Q_KillEnemy_1x1, Q_KillEnemy_2x2, Q_KillEnemy_3x3, Q_KillEnemy_Any,  Q_KillEnemy_Group,          // 1~6
    Q_KillEnemy_Resitance, //7

    Q_DealDamage,   // 8
    Q_CollectGem,   // 9
    Q_CompleteDungeon,      // 10
    Q_CompleteLevel,        //11
   
    Q_CreateSpecial,        // 12
    Q_DestroySpecial,       // 13
    Q_CheckAllSpecials,     // 14

    Q_MovedPlayerCheck,     // 15

    Q_RemoveEffect,         // 16
    Q_KillEnemy_All, // 17
    Q_DiscoverSecret, //18
    Q_FireTorch, //19
    Q_SuckSpecials, //20
    Q_Skip_FrostBeamBoss, //21
    Q_Skip_DragonBurn, //22
    Q_CollectBrokenOrb, //23
    Q_KillEnemy_DamageType, //24
    Q_KillEnemy_OrbsAll //25
}
