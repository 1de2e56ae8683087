/// <summary>
/// Score kinds; None is 0 and the rest run 1 through 6.
/// </summary>
public enum SCORE_TYPE 
{
    None = 0,
    Attack,
    Mana,
    Gold,
    Bread,
    Exp,
    Health
}
