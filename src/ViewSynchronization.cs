/// <summary>
/// View synchronization modes numbered 0 to 3, with Off as 0.
/// </summary>
public enum ViewSynchronization
{
    Off,
    ReliableDeltaCompressed,
    Unreliable,
    UnreliableOnChange,
}
