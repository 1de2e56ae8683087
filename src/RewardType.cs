/// <summary>
/// Item is 0 while the other reward kinds are negative, with None at -10.
/// </summary>
public enum RewardType
{
    None = -10,
    Item = 0,
    Money = -1,
    Diamond = -2
}
