using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The board's enemies (GameLogic.EnemyMan). GameLogic registers each enemy cell it adds and drops the ones
/// it destroys.
/// </summary>
[System.Serializable]
public class EnemyManager
{
	public List<EnemyBeh> enemies = new List<EnemyBeh>();
	/// <summary>
	/// How many cells away from its block an enemy sees the player.
	/// </summary>
	public int spotRange = 4;

	/// <summary>
	/// Lets every living enemy look for the player where he now stands (after a teleport, for example):
	/// spotPlayer is set when he is within spotRange cells of the enemy's block on both axes, cleared otherwise.
	/// </summary>
	public void SpotPlayerActions()
	{
		Cell player = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell;
		foreach (EnemyBeh e in enemies) {
			if (e.IsDeath())
				continue;

			int dx = Mathf.Max(0, Mathf.Max(e.cell.X - player.X, player.X - (e.cell.X + e.size - 1)));
			int dy = Mathf.Max(0, Mathf.Max(e.cell.Y - player.Y, player.Y - (e.cell.Y + e.size - 1)));
			e.spotPlayer = dx <= spotRange && dy <= spotRange;
		}
	}
}
