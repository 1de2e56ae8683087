/// <summary>
/// Operation modes for how clients are supposed to join a room.
/// </summary>
internal enum JoinType
{
    /// <summary>
    /// Explicit values 0 to 3, independent of declaration order.
    /// </summary>
    CreateRoom = 0,
    JoinRoom = 1,
    JoinRandomRoom = 2,
    JoinOrCreateRoom = 3
}
