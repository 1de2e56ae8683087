/// <summary>
/// Sources of diamonds, with None as the default zero value.
/// </summary>
public enum DiamondsGetPlaceType
{
    None,
    OnLevelChest,
    ChestReward,
    DiamondBag,
    BuyInApp,
    Facebook
}
