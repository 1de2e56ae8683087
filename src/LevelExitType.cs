/// <summary>
/// Ways a level can end, with None as the default zero value.
/// </summary>
public enum LevelExitType
{
    None,
    Door,
    Dead,
    Exit,
    NoBread,
    Restart
}
