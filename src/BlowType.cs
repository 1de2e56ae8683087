/// <summary>
/// Kinds of blow, with None as the default zero value.
/// </summary>
public enum BlowType
{
    None,
    Horizontal,
    Vertical,
    Range
}
