/// <summary>
/// Connection lifecycle states; Disconnected is explicitly 0 and the rest count up from it.
/// </summary>
public enum ConnectionState
{
    Disconnected = 0,
    Connecting,
    Connected,
    Disconnecting,
    InitializingApplication,
}
