/// <summary>
/// Buff and effect kinds with explicit values 0 to 20, None being 0; because the numbers are
/// explicit, reordering members leaves them unchanged.
/// </summary>
public enum BuffType
{
    None = 0,
    Xp = 1,
    AllX2 = 2,
    GoldX2 = 3,
    ManaX2 = 4,
    HealthX2 = 5,
    AttackX2 = 6,
    DiscountSpecial = 7,
    Armor_Magic = 8,
    Shield_Fire = 9,
    Shield_Ice = 10,
    Shield_Poison = 11,
    Shield_Lighting = 12,
    Phoenix_feather = 13,
    Smoke = 14,
    Berserker = 15,
    ConnectDamage = 16,
    Silence = 17,
    Slime = 18,
    ChainLength = 19,
    LifeDrain = 20
}
