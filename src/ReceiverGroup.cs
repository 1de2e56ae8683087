/// <summary>
/// Receiver targets stored as a byte: Others 0, All 1, MasterClient 2.
/// </summary>
public enum ReceiverGroup : byte
{
    Others = 0,
    All = 1,
    MasterClient = 2,
}
