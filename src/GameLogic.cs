using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The Board scene's game: the board of cells indexed [x, y] (x to the right, y downward from FIELD_ANCHOR),
/// the map preview, the game state, and the managers the turn logic reaches through it. Start builds the
/// board from BoardArry's level and initialises path finding, teleports and torches.
/// </summary>
public class GameLogic : MonoBehaviourSingleton<GameLogic>
{
	public enum STATE
	{
		ST_DONOTHING,
		ST_BLOWING,
		ST_GENERATORS_BLOW,
		ST_GAMEOVER,
	}

	/// <summary>
	/// A square of the map preview; Visited once the player has had it in view.
	/// </summary>
	[Serializable]
	public class PreviewCell
	{
		public bool Visited;
	}

	/// <summary>
	/// Tells GetCellsInRange and GetCellsAroundEnemy which squares to return; it is also given empty (null)
	/// squares.
	/// </summary>
	public delegate bool CellFilter(Cell cell);

	/// <summary>
	/// World position of cell (0, 0).
	/// </summary>
	public static Vector3 FIELD_ANCHOR = Vector3.zero;
	public static int width;
	public static int height;

	public Cell[,] BoardArr;
	public PreviewCell[,] BoardPreviewArr;
	public STATE State = STATE.ST_DONOTHING;

	/// <summary>
	/// The level to play, and with it mainEnvironment; without one BoardArry loads the test level.
	/// </summary>
	public LevelInfo levelInfo;
	public DungeonSO dungeon;
	public Cell.ENVIROTYPE mainEnvironment;

	public TeleportManager teleportManager;
	public TorchManager torchManager;
	public GeneratorManager generatorManager;
	public RainManager rain;
	public EnemyManager EnemyMan = new EnemyManager();
	public CenterCamera CenterCam;
	public SprGemsSet sprGemSet;
	public EnemyPresetsManager enemyPresetsManager;

	/// <summary>
	/// Set only in a network duel.
	/// </summary>
	public NetworkGameLogic networkGame;
	public MenuPvP menuPvP;

	/// <summary>
	/// The teleport the player stands on, null once he has been sent through.
	/// </summary>
	public Cell CellTeleport;

	/// <summary>
	/// Squares whose ground is frozen: a freeze marks its square, a lit torch clears it.
	/// </summary>
	public List<Vector2> frozenPlaces = new List<Vector2>();

	/// <summary>
	/// Special gems on the board at the last UpdateQuestsCheckAllSpecials.
	/// </summary>
	public int questSpecialsCount;

	void Awake()
	{
		if (sprGemSet == null)
			sprGemSet = Resources.Load<SprGemsSet>("SpriteSets/Gems/SprGemsSet");
		if (enemyPresetsManager == null)
			enemyPresetsManager = Resources.Load<EnemyPresetsManager>("EnemyPresetsManager");
		if (levelInfo != null)
			mainEnvironment = levelInfo.environment;
	}

	void Start()
	{
		dungeon = ASingleton<GameManager>.Instance.currentDungeon;

		BoardArry boardArry = MonoBehaviourSingleton<BoardArry>.Instance;
		boardArry.LoadLevel();
		BData[,] board = boardArry.BOARD;

		width = board.GetLength(0);
		height = board.GetLength(1);
		BoardArr = new Cell[width, height];
		BoardPreviewArr = new PreviewCell[width, height];

		for (int x = 0; x < width; x++) {
			for (int y = 0; y < height; y++) {
				BoardPreviewArr[x, y] = new PreviewCell();

				// A negative type leaves the square empty.
				BData data = board[x, y];
				if (data.Type < 0)
					continue;

				Cell.TYPE type = (Cell.TYPE)data.Type;
				Cell cell = AddCell(x, y, type, data.Id);
				cell.transform.Rotate(0, 0, data.Rotation);

				if (type == Cell.TYPE.T_CHEST || type == Cell.TYPE.T_DIAMOND || data.Secret != CellGameItem.SECRETTYPE.NONE) {
					CellGameItem item = cell.gameObject.AddComponent<CellGameItem>();
					item.itemId = data.Id;
					item.secret = data.Secret;
				}

				foreach (CellEffectType effect in data.effects) {
					MonoBehaviourSingleton<CellEffectManager>.Instance.AddEffect(effect, cell, true, -1);
				}
			}
		}

		MonoBehaviourSingleton<AStar>.Instance.Init(this);
		MonoBehaviourSingleton<AStar>.Instance.ClearData();
		teleportManager.gameLogic = this;
		teleportManager.Init();
		torchManager.Init();

		centerCamera(true);
		UpdatePlayerFollowPos();
		State = STATE.ST_DONOTHING;
	}

	public int GetWidth()
	{
		return BoardArr.GetLength(0);
	}

	public int GetHeight()
	{
		return BoardArr.GetLength(1);
	}

	/// <summary>
	/// The cell at (x, y), null for an empty or off-board square.
	/// </summary>
	public Cell getCell(int x, int y)
	{
		if (x < 0 || y < 0 || x >= GetWidth() || y >= GetHeight())
			return null;
		return BoardArr[x, y];
	}

	/// <summary>
	/// The cell on the board square nearest to a world position.
	/// </summary>
	public Cell GetCellByPosition(Vector3 pos)
	{
		int x = Mathf.RoundToInt((pos.x - FIELD_ANCHOR.x) / Declarations.WIDTH_CELL);
		int y = Mathf.RoundToInt((FIELD_ANCHOR.y - pos.y) / Declarations.WIDTH_CELL);
		return getCell(x, y);
	}

	/// <summary>
	/// Creates a cell of type on square (x, y), replacing what was there, and returns it. An enemy cell gets
	/// its EnemyBeh (health from the enemy preset of that id) and joins EnemyMan; a player cell becomes the player's cell.
	/// </summary>
	public Cell AddCell(int x, int y, Cell.TYPE type, int id)
	{
		if (BoardArr[x, y] != null)
			DestroySilentlyCell(BoardArr[x, y]);

		GameObject go = new GameObject("Cell_" + x + "_" + y);
		go.transform.parent = transform;
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<BoxCollider>();
		Cell cell = go.AddComponent<Cell>();

		cell.Type = type;
		cell.RealType = type;
		cell.customId = id;
		cell.SpriteRen.sprite = sprGemSet.GetSprite(type, id);

		if (type == Cell.TYPE.T_ENEMY) {
			EnemyBeh enemy = go.AddComponent<EnemyBeh>();
			enemy.Init(cell, id, enemyPresetsManager.GetPreset(id).health);
			EnemyMan.enemies.Add(enemy);
		}
		else if (type == Cell.TYPE.T_PLAYER) {
			MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell = cell;
		}

		cell.ReplacePosition(x, y);
		cell.UpdatePosition();
		BoardArr[x, y] = cell;
		return cell;
	}

	/// <summary>
	/// Takes a cell off the board and destroys it with no reward, sound or effect.
	/// </summary>
	public void DestroySilentlyCell(Cell cell)
	{
		if (BoardArr[cell.X, cell.Y] == cell)
			BoardArr[cell.X, cell.Y] = null;
		if (cell.enemyBeh)
			EnemyMan.enemies.Remove(cell.enemyBeh);
		Destroy(cell.gameObject);
	}

	/// <summary>
	/// The squares within range of (x, y) on both axes, clipped to the board, column by column. Without a
	/// filter every cell is returned (empty squares are not); with one, the squares it accepts.
	/// </summary>
	public List<Cell> GetCellsInRange(int x, int y, int range, CellFilter filter)
	{
		return collectCells(x - range, y - range, x + range, y + range, filter);
	}

	/// <summary>
	/// As GetCellsInRange, around the size by size block whose top-left cell is (x, y).
	/// </summary>
	public List<Cell> GetCellsAroundEnemy(int x, int y, int range, int size, CellFilter filter)
	{
		return collectCells(x - range, y - range, x + size - 1 + range, y + size - 1 + range, filter);
	}

	List<Cell> collectCells(int x0, int y0, int x1, int y1, CellFilter filter)
	{
		List<Cell> cells = new List<Cell>();
		for (int x = Mathf.Max(0, x0); x <= Mathf.Min(GetWidth() - 1, x1); x++) {
			for (int y = Mathf.Max(0, y0); y <= Mathf.Min(GetHeight() - 1, y1); y++) {
				Cell c = BoardArr[x, y];
				if (filter == null ? c != null : filter(c))
					cells.Add(c);
			}
		}
		return cells;
	}

	public void RemoveFrozenPlace(int x, int y)
	{
		frozenPlaces.RemoveAll(p => (int)p.x == x && (int)p.y == y);
	}

	/// <summary>
	/// Puts the camera on the player at once; every caller asks for immediate.
	/// </summary>
	public void centerCamera(bool immediate)
	{
		CenterCam.transform.localPosition = playerFollowPoint();
	}

	/// <summary>
	/// The camera follows the player where he now stands; the squares of its view around him count as
	/// visited for the map preview.
	/// </summary>
	public void UpdatePlayerFollowPos()
	{
		CenterCam.SetFallowPoint(playerFollowPoint());

		Cell player = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell;
		CamareLogic cam = Camera.main.GetComponent<CamareLogic>();
		int rangeX = cam.CamCellsWidthCnt / 2;
		int rangeY = cam.CamCellsHeightCnt / 2;

		for (int x = Mathf.Max(0, player.X - rangeX); x <= Mathf.Min(GetWidth() - 1, player.X + rangeX); x++) {
			for (int y = Mathf.Max(0, player.Y - rangeY); y <= Mathf.Min(GetHeight() - 1, player.Y + rangeY); y++) {
				BoardPreviewArr[x, y].Visited = true;
			}
		}
	}

	/// <summary>
	/// The player's cell shifted by the camera's offset, at the camera's depth.
	/// </summary>
	Vector3 playerFollowPoint()
	{
		Vector3 point = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.transform.position;
		point.x -= CamareLogic.OffsetCamX;
		point.z = CenterCam.transform.localPosition.z;
		return point;
	}

	public void InvokeAfterTime(float time, Action action)
	{
		StartCoroutine(doInvokeAfterTime(time, action));
	}

	IEnumerator doInvokeAfterTime(float time, Action action)
	{
		yield return new WaitForSeconds(time);
		action();
	}

	/// <summary>
	/// Recounts the special gems on the board (quest Q_CheckAllSpecials). The one caller, the tornado's
	/// shuffle, passes false: the gems it moved are not newly created specials.
	/// </summary>
	public void UpdateQuestsCheckAllSpecials(bool created)
	{
		questSpecialsCount = 0;
		foreach (Cell c in BoardArr) {
			if (c != null && c.powerEffect != null)
				questSpecialsCount++;
		}
	}

	public bool IsOnlineGame()
	{
		return networkGame != null;
	}

	/// <summary>
	/// Gives up the duel: the round ends as my loss, the opponent is told, input stops and the summary opens.
	/// </summary>
	public void Surrender()
	{
		State = STATE.ST_GAMEOVER;
		networkGame.State = NetworkGameLogic.STATE_GAME.S_GAMEOVER;
		networkGame.SendSurrender();
		MonoBehaviourSingleton<InputController>.Instance.enabled = false;
		networkGame.pvpSummary.OpenWindow(false);
	}
}
