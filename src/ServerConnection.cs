public enum ServerConnection
{
	/// <summary>
	/// MasterServer is zero, so an unset field defaults to it.
	/// </summary>
	MasterServer,
	/// <summary>This server provides in-room communication or interaction for a game room.</summary>
	GameServer,
	NameServer
}
