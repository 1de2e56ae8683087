/// <summary>
/// Comparison kinds such as Equal and Greater_Equal, with None as zero.
/// </summary>
public enum CompareType
{
    None,
    Equal,
    Greater,
    Less,
    Greater_Equal,
    Less_Equal,
    Not_Equal
}
