/*
 * Builds the Board scene, either from the CSV test level or from small grids made with
 * BoardSetup.Level, and checks what the build and the game logic do with it: cells and singletons
 * after the build, AStar walkability and paths, teleports, torches, the board cover and the board
 * checker. Each test starts with BoardScene.Build, which sets GameLogic's static width and height
 * and fills the singletons that the assertions read back. In every grid, row i of the strings is y
 * = i and field j is x = j.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests : GameTest
{
	/// <summary>
	/// Gives a cell's own coordinates as one tuple, so a position check is a single assertion.
	/// </summary>
	static (int, int) At(Cell c) { return (c.X, c.Y); }

	/// <summary>
	/// Makes a Cell that is positioned at (x, y) but never put into the board array, for cells the
	/// torch test must reach only through PlayerLogic or an enemy.
	/// </summary>
	static Cell OffBoardCell(int x, int y)
	{
		GameObject go = new GameObject("Off");
		go.AddComponent<SpriteRenderer>();
		Cell c = go.AddComponent<Cell>();
		c.ReplacePosition(x, y);
		return c;
	}

	[Fact]
	public void StartBuildsTheTestLevelFromTheCsv()
	{
		// With no argument the build reads the test level, so every coordinate below is taken from
		// that CSV.
		GameLogic game = BoardScene.Build();

		Assert.Empty(Host.Exceptions);
		Assert.Equal((16, 16), (GameLogic.width, GameLogic.height));
		Assert.Same(game.getCell(2, 2), PlayerLogic.Instance.playerCell);
		Assert.Equal(Cell.TYPE.T_WALL, game.getCell(4, 1).Type);
		Assert.Equal(Cell.TYPE.T_HOLE, game.getCell(8, 8).Type);
		Assert.Equal(Cell.TYPE.T_DOOR, game.getCell(7, 13).Type);
		Assert.Equal(70001, game.getCell(12, 2).GetComponent<CellGameItem>().itemId);
		Assert.Equal(Cell.TYPE.T_DIAMOND, game.getCell(13, 12).Type);
		// The test level has exactly one enemy, and it is the one attached to the cell at (6,3).
		Assert.Same(game.getCell(6, 3).enemyBeh, Assert.Single(game.EnemyMan.enemies));
		Assert.NotNull(game.getCell(11, 6).freezeEffect);
		Assert.Equal(new Vector2(11, 6), Assert.Single(game.frozenPlaces));
		Assert.Same(game.getCell(10, 5), Assert.Single(game.torchManager.torches).torch);
		TeleportBeh pair = game.teleportManager.GetComponentInChildren<TeleportBeh>();
		Assert.Equal((game.getCell(1, 6), game.getCell(14, 10)), (pair.A, pair.B));
		Assert.Equal(Color.red, pair.B.SpriteRen.color);
		// The AStar board copies walkability from the cells: the T_WALL at (4,1) blocks, and its
		// neighbour (3,1) does not.
		Assert.False(AStar.Instance.Board[4, 1].IsWalkable);
		Assert.True(AStar.Instance.Board[3, 1].IsWalkable);
	}

	[Fact]
	public void StartBuildsTheBoardFromLevelInfoWhenSet()
	{
		// Two rows of three cells give width 3 and height 2; -1 at (1,0) leaves no cell, "14:7" at
		// (2,0) carries item id 7, and the 3 at (1,1) is T_YELLOW.
		GameLogic game = BoardScene.Build(BoardSetup.Level("10,-1,14:7", "12,3,2"));

		Assert.Equal((3, 2), (GameLogic.width, GameLogic.height));
		Assert.Null(game.getCell(1, 0));
		Assert.Equal(7, game.getCell(2, 0).GetComponent<CellGameItem>().itemId);
		Assert.Equal(Cell.TYPE.T_YELLOW, game.getCell(1, 1).Type);
		// Building from a LevelInfo leaves BoardString unset.
		Assert.Null(BoardArry.Instance.BoardString);
	}

	[Theory]
	[InlineData(-1, true)]
	[InlineData(0, true)]
	[InlineData(11, false)]
	[InlineData(12, false)]
	public void ClearDataTakesWalkabilityFromTheCells(int type, bool walkable)
	{
		// On a 2 by 2 board the cell at (1,1) starts as type 12; -1 removes it, any other type
		// replaces it.
		GameLogic game = BoardScene.Build(BoardSetup.Level("10,0", "0,12"));
		if (type < 0)
			game.DestroySilentlyCell(game.getCell(1, 1));
		else
			game.AddCell(1, 1, (Cell.TYPE)type, 1);

		// ClearData must rebuild walkability from the cells as they are now, so an empty square or
		// type 0 is walkable and types 11 and 12 are not.
		AStar.Instance.ClearData();

		Assert.Equal(walkable, AStar.Instance.Board[1, 1].IsWalkable);
	}

	[Fact]
	public void OneCellPathGoesRoundWallsToTheTarget()
	{
		BoardScene.Build(BoardSetup.Level("10,0,12,0,0", "0,0,12,0,0", "0,0,0,0,0"));

		// The path is listed from the target back to the square next to the start, leaving out the
		// start, and steps diagonally: column 2 blocks rows 0 and 1, so the route drops through
		// (1,1) and (2,2).
		List<ANode> path = AStar.Instance.CalcPath(0, 0, 4, 0);

		Assert.Equal(new[] { (4, 0), (3, 1), (2, 2), (1, 1) }, path.Select(n => (n.LocX, n.LocY)));
	}

	[Fact]
	public void OneCellPathReParentsAnOpenCellReachedMoreCheaplyLater()
	{
		// Column 1 is blocked at rows 0 and 2 and (2,2) is blocked too, so the expected route runs
		// down the left column and along the bottom row; the test name ties this route to
		// re-parenting an open cell.
		BoardScene.Build(BoardSetup.Level("10,12,0", "0,0,0", "0,12,12", "0,0,0"));

		List<ANode> path = AStar.Instance.CalcPath(0, 0, 2, 3);

		Assert.Equal(new[] { (2, 3), (1, 3), (0, 2), (0, 1) }, path.Select(n => (n.LocX, n.LocY)));
	}

	[Fact]
	public void NoWayThroughGivesAnEmptyPath()
	{
		// The start at (0,0) is closed in by unwalkable cells at (1,0), (0,1) and (1,1), diagonal
		// included, so the search returns an empty list rather than null.
		BoardScene.Build(BoardSetup.Level("10,12,0", "12,12,0", "0,0,0"));

		Assert.Empty(AStar.Instance.CalcPath(0, 0, 2, 2));
	}

	[Theory]
	[InlineData(2)]
	[InlineData(3)]
	public void LargeUnitStopsBesideABlockedTarget(int size)
	{
		// An 8 by 8 open grid with a type 12 target at (6,6), which the unit cannot stand on.
		string[] rows = Enumerable.Repeat("0,0,0,0,0,0,0,0", 8).ToArray();
		rows[0] = "11:1,0,0,0,0,0,0,10";
		rows[6] = "0,0,0,0,0,0,12,0";
		BoardScene.Build(BoardSetup.Level(rows));

		List<ANode> path = AStar.Instance.CalcPath(0, 0, 6, 6, size);

		ANode end = path[0];
		// Gap along x between the target column 6 and the span LocX..LocX+size-1 covered by the
		// end node; e.g. size 2 ending at x 4 covers 4..5, so dx = max(0, 4-6, 6-5) = 1.
		int dx = Mathf.Max(0, Mathf.Max(end.LocX - 6, 6 - (end.LocX + size - 1)));
		int dy = Mathf.Max(0, Mathf.Max(end.LocY - 6, 6 - (end.LocY + size - 1)));
		// The footprint must end touching the target (gap 1), neither overlapping it nor further
		// away, and the last node is the first step from (0,0).
		Assert.Equal(1, Mathf.Max(dx, dy));
		Assert.True(path.Last().LocX <= 1 && path.Last().LocY <= 1);
	}

	[Fact]
	public void ThreeCellUnitArrivesStraightAboveTheTargetInACorridorItsOwnWidth()
	{
		// Eight 3-wide rows, then a row whose third cell at (2,8) is the target, so a 3-wide unit
		// can only stay at x 0.
		BoardScene.Build(BoardSetup.Level(Enumerable.Repeat("0,0,0", 8).Append("10,0,12").ToArray()));

		List<ANode> path = AStar.Instance.CalcPath(0, 0, 2, 8, 3);

		// The 3-cell footprint at (0,5) covers rows 5 to 7, just above row 8; the path holds the
		// five steps (0,1) to (0,5).
		Assert.Equal((0, 5), (path[0].LocX, path[0].LocY));
		Assert.Equal(5, path.Count);
	}

	[Fact]
	public void TeleportSendsThePlayerToTheOtherEndAfterTheFade()
	{
		GameLogic game = BoardScene.Build();
		Cell player = PlayerLogic.Instance.playerCell, a = game.getCell(1, 6), b = game.getCell(14, 10);

		// TeleportPlayer returns the other end's position at once, but the player only moves after
		// the fade.
		Assert.Equal(new Vector2(14, 10), game.teleportManager.TeleportPlayer(game, a));
		// After one frame input is off, the player is still at (2,2) and the teleport sound has
		// started.
		Host.Step();
		Assert.False(InputController.Instance.enabled);
		Assert.Equal((2, 2), At(player));
		Assert.True(SndManager.Instance.skillTeleport.isPlaying);

		// After the fade the player is on (14,10) in both its own position and the board array,
		// (2,2) is empty, and B's collider is off so it is not triggered again.
		Host.Run(0.2f);
		Assert.True(InputController.Instance.enabled);
		Assert.Equal((14, 10), At(player));
		Assert.Same(player, game.getCell(14, 10));
		Assert.Null(game.getCell(2, 2));
		Assert.Equal(GameLogic.STATE.ST_BLOWING, game.State);
		Assert.False(b.GetComponent<BoxCollider>().enabled);
		// The camera centres on the new x less CamareLogic.OffsetCamX.
		Assert.Equal(14 - CamareLogic.OffsetCamX, game.CenterCam.transform.localPosition.x, 3);

		// While the player still stands on B, the end of a round keeps its collider off.
		game.teleportManager.OnEndRound();
		Assert.False(b.GetComponent<BoxCollider>().enabled);

		// Moves the player by hand from (14,10) to (14,9) and puts a red cell on B's square, so
		// the next round end finds B uncovered but occupied.
		game.BoardArr[14, 10] = null;
		game.DestroySilentlyCell(game.getCell(14, 9));
		game.BoardArr[14, 9] = player;
		player.ChangePos(14, 9);
		Cell filler = game.AddCell(14, 10, Cell.TYPE.T_RED, -1);
		// The round end puts B back on its square and re-enables its collider, destroying the cell
		// that was there.
		game.teleportManager.OnEndRound();
		Host.Step();

		Assert.Same(b, game.getCell(14, 10));
		Assert.True(b.GetComponent<BoxCollider>().enabled);
		// Compared with == so that a destroyed object counts as null.
		Assert.True(filler == null);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void TeleportWhileABossLivesBlowsChargedGeneratorsAndHoldsInputUntilTheCameraIsBack()
	{
		// A generator at MAX_LEVEL whose zone spans (8,9) to (9,10), with the enemy at (6,3) as
		// boss and four rain turns.
		GameLogic game = BoardScene.Build();
		GeneratorManager generators = game.generatorManager;
		GeneratorBeh gen = new GameObject("Generator").AddComponent<GeneratorBeh>();
		gen.id = 1;
		gen.level = GeneratorBeh.MAX_LEVEL;
		gen.levelLights = new GameObject[0];
		generators.generators.Add(gen);
		generators.zones.Add(new ZoneInfo { id = 1, topLeft = new Vector2(8, 9), bottomRight = new Vector2(9, 10) });
		generators.boss = game.getCell(6, 3).enemyBeh;
		game.rain.generatorTurns = 4;

		// With a live boss, the teleport blows the charged generator: its zone loses (9,10) and
		// both its level and the rain's generatorTurns drop to 0.
		game.teleportManager.TeleportPlayer(game, game.getCell(1, 6));
		Host.Run(0.2f);

		Assert.Equal(GameLogic.STATE.ST_GENERATORS_BLOW, game.State);
		Assert.False(InputController.Instance.enabled);
		Assert.Null(game.getCell(9, 10));
		Assert.Equal((0, 0), (gen.level, game.rain.generatorTurns));

		// Input stays off through the blow and returns only after the camera is back, within five
		// seconds, with the camera x at 14 and no offset.
		Host.Run(2f);
		Assert.False(InputController.Instance.enabled);
		Host.Run(3f);
		Assert.Equal(GameLogic.STATE.ST_BLOWING, game.State);
		Assert.True(InputController.Instance.enabled);
		Assert.False(generators.IsBlowing());
		Assert.Equal(14, game.CenterCam.transform.localPosition.x, 3);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(-15, 5, 5)]
	[InlineData(-20, 15, 5)]
	[InlineData(-39, 15, 15)]
	[InlineData(-40, 5, 15)]
	[InlineData(1003, 21, 38)]
	public void SingleEndedTeleportGoesToTheCellItsIdRangeNames(int id, int x, int y)
	{
		// 34 x 44, large enough for the fixed cells of ids 1000 to 1003, the player at (2,2).
		string[] rows = Enumerable.Repeat(string.Join(",", Enumerable.Repeat("0", 34)), 44).ToArray();
		// Replaces the first five characters "0,0,0" of row 2 with "0,0,10", so the type 10 cell
		// sits at (2,2) and the row keeps 34 fields.
		rows[2] = "0,0,10" + rows[2].Substring(5);
		GameLogic game = BoardScene.Build(BoardSetup.Level(rows));
		// A single-ended teleport at (3,2); the id alone decides the destination, e.g. -15 goes to
		// (5,5) and 1003 to (21,38).
		game.teleportManager.AddForceTeleport(3, 2, id);
		Cell tele = game.getCell(3, 2);
		// Only positive ids keep the pair colour.
		Assert.Equal(id < 0, Color.white.Equals(tele.SpriteRen.color));

		// The returned destination and the player's final cell must both match the expected
		// square.
		Assert.Equal(new Vector2(x, y), game.teleportManager.TeleportPlayer(game, tele));
		Host.Run(0.2f);

		Assert.Equal((x, y), At(PlayerLogic.Instance.playerCell));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void MapPreviewHidesATeleportWithAnUnvisitedEnd()
	{
		GameLogic game = BoardScene.Build();
		GameObject pair = game.teleportManager.GetComponentInChildren<TeleportBeh>().gameObject;

		// With the pair's end at (14,10) unvisited, OnMapPreview(false) hides the pair and
		// OnMapPreview(true) shows it again.
		game.teleportManager.OnMapPreview(false);
		Assert.False(pair.activeSelf);
		game.teleportManager.OnMapPreview(true);
		Assert.True(pair.activeSelf);

		// Once that end is visited, OnMapPreview(false) leaves the pair shown.
		game.BoardPreviewArr[14, 10].Visited = true;
		game.teleportManager.OnMapPreview(false);
		Assert.True(pair.activeSelf);
	}

	[Fact]
	public void LightingATorchThawsItsRangeAndPuttingItOutKeepsTheFrost()
	{
		// The torch is at (0,0) and the enemy at (2,0); own (1,1) is near the torch, far (4,1) is
		// not.
		GameLogic game = BoardScene.Build(BoardSetup.Level("18,10,11:1,0,0", "0,0,0,0,0"));
		CellEffectManager effects = CellEffectManager.Instance;
		Cell own = game.getCell(1, 1), far = game.getCell(4, 1);
		// The off-board stepped cell and ghost are reached only through PlayerLogic and the enemy,
		// so thawing them shows the torch looks there too.
		Cell stepped = PlayerLogic.Instance.lastStepOnCell = OffBoardCell(1, 0);
		Cell ghost = game.getCell(2, 0).enemyBeh.ghost = OffBoardCell(2, 0);
		foreach (Cell c in new[] { own, far, stepped, ghost })
			effects.AddEffect(CellEffectType.Freeze, c, true, -1);
		TorchBeh torch = Assert.Single(game.torchManager.torches);
		ParticleSystem fire = torch.fireEffect.GetComponent<ParticleSystem>();
		Assert.False(fire.isPlaying);

		// Lighting starts the fire particles and sound and thaws own, stepped and ghost, leaving
		// only (4,1) in frozenPlaces.
		torch.SetFired(true);

		Assert.True(fire.isPlaying && SndManager.Instance.fireLight.isPlaying);
		Assert.Null(own.freezeEffect);
		Assert.Null(stepped.freezeEffect);
		Assert.Null(ghost.freezeEffect);
		Assert.NotNull(far.freezeEffect);
		Assert.Equal(new Vector2(4, 1), Assert.Single(game.frozenPlaces));

		// Refreezes own, then putting the torch out must keep that frost, so frozenPlaces holds
		// two places again.
		effects.AddEffect(CellEffectType.Freeze, own, true, -1);
		torch.SetFired(false);
		Assert.False(fire.isPlaying);
		Assert.NotNull(own.freezeEffect);
		Assert.Equal(2, game.frozenPlaces.Count);
	}

	[Theory]
	[InlineData(3, 0, false, false, "6")]
	[InlineData(3, 0, true, false, "0")]
	[InlineData(3, 0, true, true, "0,6")]
	[InlineData(3, 4, true, true, "")]
	public void TorchSearchFiltersByRangeAndFire(int x, int y, bool fired, bool notFired, string found)
	{
		// Torches at (0,0) and (6,0) with (3,0) between them; only torches[0], at x 0, is lit.
		string[] rows = Enumerable.Repeat("0,0,0,0,0,0,0", 5).ToArray();
		rows[0] = "18,0,0,10,0,0,18";
		GameLogic game = BoardScene.Build(BoardSetup.Level(rows));
		TorchManager torches = game.torchManager;
		torches.torches[0].SetFired(true);

		List<TorchBeh> all = torches.FindAllTorchesInPosition(x, y, fired, notFired);

		// From (3,0) both torches are in range: (false,false) finds the unlit one at 6,
		// (true,false) the lit one at 0, (true,true) both; from (3,4) none.
		Assert.Equal(found, string.Join(",", all.Select(t => t.torch.X)));
		// FindTorchInPosition gives the first torch of the same search, or null when there is
		// none.
		Assert.Same(all.FirstOrDefault(), torches.FindTorchInPosition(x, y, fired, notFired));
	}

	[Fact]
	public void CoverHidesChestsDiamondsAndDoorsBeyondHalfTheView()
	{
		// The player is at (0,0); type 14 cells at (4,0) and (5,0), 16 at (0,6), 15 at (0,7), 12
		// at (7,9).
		string[] rows = Enumerable.Repeat("0,0,0,0,0,0,0,0", 10).ToArray();
		rows[0] = "10,0,0,0,14,14,0,0";
		rows[6] = "16,0,0,0,0,0,0,0";
		rows[7] = "15,0,0,0,0,0,0,0";
		rows[9] = "0,0,0,0,0,0,0,12";
		GameLogic game = BoardScene.Build(BoardSetup.Level(rows));
		Transform cover = BoardSetup.Cover.transform;

		BoardSetup.Cover.CoverBoard(game, 0, 0);

		// From (0,0) only (0,7) and (5,0) get covers, in children 0 and 1; (4,0) and (0,6) stay
		// uncovered and child 2 is unused.
		Assert.Equal(game.getCell(0, 7).transform.position, cover.GetChild(0).position);
		Assert.Equal(game.getCell(5, 0).transform.position, cover.GetChild(1).position);
		Assert.True(cover.GetChild(1).gameObject.activeSelf);
		Assert.Contains(cover.GetChild(1).GetComponent<SpriteRenderer>().sprite, BoardSetup.Cover.SpriteCellTab);
		Assert.False(cover.GetChild(2).gameObject.activeSelf);

		// More distant items than the eight covers: the ones past the last cover stay uncovered.
		for (int x = 0; x < 7; x++)
			game.AddCell(x, 9, Cell.TYPE.T_DIAMOND, 1);
		// Seven more diamonds in row 9 make nine candidates, enough to use cover child 7.
		BoardSetup.Cover.CoverBoard(game, 0, 0);
		Assert.True(cover.GetChild(7).gameObject.activeSelf);
	}

	[Fact]
	public void CheckerLogsAnErrorForACellOffItsSquare()
	{
		GameLogic game = BoardScene.Build();
		// A freshly built board raises no check error.
		BoardChecker.Instance.CheckBoardOnDoNothing();
		Assert.DoesNotContain(Host.Logs, l => l.Contains("Check Error"));

		// The cell at (3,5) now claims (4,5) while the board array still holds it at (3,5); the
		// error names the array square.
		game.getCell(3, 5).ReplacePosition(4, 5);
		BoardChecker.Instance.CheckBoardOnDoNothing();

		Assert.Contains(Host.Logs, l => l.StartsWith("Error: Check Error: Wrong Cell: ") && l.EndsWith("x: 3 y: 5"));
	}
}
