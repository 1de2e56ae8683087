using UnityEngine;

/// <summary>
/// An enemy on its board cell: id, size, life, the PvP flag of a duel opponent, its ghost cell and its boss
/// healthbar. Its position is the top-left cell of its size by size block.
/// </summary>
public class EnemyBeh : MonoBehaviour
{
	public int id;
	/// <summary>
	/// An ENEMY_TYPE as an int.
	/// </summary>
	public int EnemyType;
	public int live;
	public int liveMax;
	public bool IsPvP;
	/// <summary>
	/// Set by EnemyManager.SpotPlayerActions while the player is within the enemy's sight.
	/// </summary>
	public bool spotPlayer;

	public Cell cell;
	public Cell ghost;
	public HealthbarItem bossHealthbar;

	/// <summary>
	/// Cells on each side of the enemy's block, from EnemyType.
	/// </summary>
	public int size
	{
		get { return (int)Helpers.GetEnemySize((ENEMY_TYPE)EnemyType, 0f).x; }
	}

	/// <summary>
	/// Binds the enemy to its cell at full health and gives the cell its level badge.
	/// </summary>
	public void Init(Cell cell, int id, int health)
	{
		this.cell = cell;
		this.id = id;
		cell.enemyBeh = this;
		live = liveMax = health;

		cell.Level = new GameObject("Level");
		cell.Level.transform.parent = transform;
		cell.Level.transform.localPosition = Vector3.zero;
		cell.Level.AddComponent<SpriteRenderer>();
	}

	public Vector2 GetPos()
	{
		return new Vector2(cell.X, cell.Y);
	}

	public bool IsDeath()
	{
		return live <= 0;
	}
}
