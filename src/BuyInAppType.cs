/// <summary>
/// In-app purchase kinds, with None as the default zero value.
/// </summary>
public enum BuyInAppType
{
    None,
    Subscription,
    MediumPack,
    BigPack,
    XXLPack
}
