using UnityEngine;

/// <summary>
/// One square of the board: a gem, wall, hole, chest, door, teleport, torch, the player or an enemy. X and Y
/// are its board column and row (rows run downward from GameLogic.FIELD_ANCHOR); the effects laid on it keep
/// a reference here so the board logic can find and remove them.
/// </summary>
public class Cell : MonoBehaviour
{
	/// <summary>
	/// Values are explicit because level files store them as numbers. The four colour gems (0-3) are the
	/// regular types.
	/// </summary>
	public enum TYPE
	{
		T_RED = 0,
		T_GREEN = 1,
		T_BLUE = 2,
		T_YELLOW = 3,
		T_PLAYER = 10,
		T_ENEMY = 11,
		T_WALL = 12,
		T_HOLE = 13,
		T_CHEST = 14,
		T_DIAMOND = 15,
		T_DOOR = 16,
		T_TELEPORT = 17,
		T_TORCH = 18,
		T_STONE_BOMB = 19,
		T_GENERATOR = 20,
		T_DEAD_MAN = 21,
		T_LEVER = 22,
	}

	public enum SPECIALTYPE
	{
		NONE,
		BOMB,
	}

	public enum ENVIROTYPE
	{
		E_GRASS,
		E_DESERT,
		E_ICE,
		E_ROCK,
		E_LAVA,
	}

	public int X;
	public int Y;
	/// <summary>
	/// Type is how the board treats the cell now; RealType is what it was created as.
	/// </summary>
	public TYPE Type;
	public TYPE RealType;
	/// <summary>
	/// The level's id for the cell: the pair id of a teleport, the enemy id of an enemy.
	/// </summary>
	public int customId = -1;

	public SpriteRenderer SpriteRen;
	/// <summary>
	/// An enemy's level badge (a sprite with child renderers); null on other cells.
	/// </summary>
	public GameObject Level;
	public EnemyBeh enemyBeh;

	public bool isGhostLock;
	public bool chimeraBurn;

	public CellEffectFreeze freezeEffect;
	public CellEffectBerserk berserkEffect;
	public CellEffectLifeDrain lifeDrainEffect;
	public CellEffect mineEffect;
	/// <summary>
	/// The power effect that makes this gem a special one.
	/// </summary>
	public CellEffectPower powerEffect;

	/// <summary>
	/// World units per second of the glide ChangePos starts.
	/// </summary>
	public float moveSpeed = 10f;
	bool moving;
	Vector3 moveTarget;

	void Awake()
	{
		SpriteRen = GetComponent<SpriteRenderer>();
	}

	void Update()
	{
		if (!moving)
			return;

		transform.position = Vector3.MoveTowards(transform.position, moveTarget, moveSpeed * Time.deltaTime);
		if (transform.position == moveTarget)
			moving = false;
	}

	/// <summary>
	/// Moves the cell to (x, y) on the board: X and Y change at once and the sprite glides there. The caller
	/// writes the board array.
	/// </summary>
	public void ChangePos(int x, int y)
	{
		ReplacePosition(x, y);
		moveTarget = GetWorldPos();
		moving = true;
	}

	/// <summary>
	/// Sets X and Y only; UpdatePosition puts the sprite there.
	/// </summary>
	public void ReplacePosition(int x, int y)
	{
		X = x;
		Y = y;
	}

	/// <summary>
	/// Puts the sprite on the cell's board position at once, ending a glide.
	/// </summary>
	public void UpdatePosition()
	{
		moving = false;
		transform.position = GetWorldPos();
	}

	/// <summary>
	/// An enemy's position: X and Y become its top-left cell and the sprite sits in the middle of its block.
	/// </summary>
	public void SetEnemyPos(int x, int y)
	{
		ReplacePosition(x, y);
		UpdatePosition();
	}

	Vector3 GetWorldPos()
	{
		float half = enemyBeh ? (enemyBeh.size - 1) * 0.5f : 0f;
		return Helpers.BoardToWorldPos(new Vector2(X + half, Y + half));
	}

	public bool IsRegularType()
	{
		return Type == TYPE.T_RED || Type == TYPE.T_GREEN || Type == TYPE.T_BLUE || Type == TYPE.T_YELLOW;
	}

	/// <summary>
	/// Takes the special (power) off the gem. A frozen gem keeps it locked in the ice; RemoveSpecialForce
	/// takes it anyway.
	/// </summary>
	public void RemoveSpecial()
	{
		if (freezeEffect == null)
			RemoveSpecialForce();
	}

	public void RemoveSpecialForce()
	{
		if (powerEffect != null)
			powerEffect.RemoveEffect();
	}

	/// <summary>
	/// True when the cell's own coordinates are the board slot (x, y) that holds it.
	/// </summary>
	public bool CheckCorrectness(int x, int y)
	{
		return X == x && Y == y;
	}
}
