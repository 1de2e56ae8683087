/*
 * None is 0 and Xp 1; each later icon kind takes the next integer, so AllX2 is 2.
 */
using UnityEngine;

public enum PortraitIconType
{
    None = 0,
    Xp= 1,
    AllX2,
    AttackX2,
    GoldX2,
    ManaX2,
    HealthX2,
    DiscountSpecial,
    Armor_Super,
    Shield_Fire,
    Shield_Ice,
    Shield_Poison,
    Shield_Lighting,
    Portal,
    Phoenix_feather,
    Smoke,
    Radar,
    Berserker,
    ConnectDamage,
    MoreForLess
}
