using UnityEngine;

/// <summary>
/// The player: his cell on the board, the cell he last stepped on (whose frost he stands on) and the stats
/// the hero room shows.
/// </summary>
public class PlayerLogic : MonoBehaviourSingleton<PlayerLogic>
{
	public Cell playerCell;
	/// <summary>
	/// The cell the player collected by stepping onto its square; it keeps that square's effects (frost).
	/// </summary>
	public Cell lastStepOnCell;

	public int level;
	public int money;
	public int diamonds;

	/// <summary>
	/// Takes the hero's level, money and diamonds from the saved player stats, before the hero room shows them.
	/// </summary>
	public void SetStatsOnHeroContainerOpen()
	{
		PlyStats stats = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats;
		level = stats.Level;
		money = stats.StatsMoney;
		diamonds = stats.StatsDiamonds;
	}
}
