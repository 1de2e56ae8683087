/// <summary>
/// Places where diamonds are spent, from chest purchases to a shop offer reset, with None as zero.
/// </summary>
public enum DiamondsSpentPlaceType
{
    None,
    BuyChestMedium,
    BuyChestLarge,
    BuyChestXXL,
    SpeedUpChest,
    GoldExchangeItemRankUp,
    GoldExchangeItemBuyOne,
    GoldExchangeItemBuyAll,
    BuyHeroName,
    BuyBread,
    SpellSpeedUp,
    ResetLevelPoints,
    ResetShopOffer,
}
