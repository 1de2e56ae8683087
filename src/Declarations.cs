/// <summary>
/// Game-wide constants: board cell size, camera offsets, player speed, prices and diamond pack sizes.
/// </summary>
public static class Declarations
{
	/// <summary>
	/// The three diamond packs of the shop.
	/// </summary>
	public enum DiamondsType
	{
		Diamonds_1,
		Diamonds_2,
		Diamonds_3
	}

	// Width (and height) of one board cell in world units.
	public const float WIDTH_CELL = 1f;

	// Extra camera offset used when following the player; set by CamareLogic from the two aspect values.
	public static float CAM_OFFSET_X = 0f;
	public const float CAM_OFFSET_X_16x9 = 1.2f;
	public const float CAM_OFFSET_X_4x3 = 0.6f;

	// Player (and ghost opponent) move speed in world units per second.
	public const float PLAYER_SPD = 8f;

	// Diamonds granted once for visiting the social page.
	public const int FB_PRICE = 20;

	// Player level needed for the multiplayer duel.
	public const int MULTI_MIN_LVL = 5;

	// Diamonds in the medium, big and XXL packs.
	public const int DIAMONDS_1 = 100;
	public const int DIAMONDS_2 = 550;
	public const int DIAMONDS_3 = 1200;
}
