using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardEffectsTests : GameTest
{
	/// <summary>
	/// Adds a WeatherManager with a bare Tornado object and steps one frame before handing it back;
	/// callers build the board first.
	/// </summary>
	static WeatherManager Weather(GameLogic game)
	{
		WeatherManager w = Make<WeatherManager>();
		w.Tornado = new GameObject("Tornado");
		Host.Step();
		return w;
	}

	/// <summary>The test level as an ice level of the ice boss dungeon.</summary>
	static GameLogic IceBoss()
	{
		// Sets the dungeon named DungeonSO_32_BOSS from the DungeonsManager resource as current
		// before the board is built; the tests below see ice breaks only with this dungeon set.
		ASingleton<GameManager>.Instance.currentDungeon = Resources.Load<DungeonsManager>("DungeonsManager").dungeons.Find(d => d.name == "DungeonSO_32_BOSS");
		LevelInfo level = BoardSetup.TestLevel();
		level.environment = Cell.ENVIROTYPE.E_ICE;
		return BoardScene.Build(level);
	}

	/// <summary>
	/// A cell counts as frozen while it holds a freeze effect; the position must hold a cell, since
	/// an empty slot gives null and throws here.
	/// </summary>
	static bool Frozen(GameLogic game, int x, int y)
	{
		return game.BoardArr[x, y].freezeEffect != null;
	}

	/// <summary>
	/// Expects the camera x to equal the player x minus OffsetCamX and the y to match, within 0.01;
	/// the Vector2 conversion drops z, so the camera's depth is not compared.
	/// </summary>
	static void AssertCameraOnPlayer()
	{
		Vector3 player = PlayerLogic.Instance.playerCell.transform.position;
		Assert.True(Vector2.Distance(Camera.main.transform.position, player - new Vector3(CamareLogic.OffsetCamX, 0, 0)) < 0.01f);
	}

	/// <summary>
	/// Steps at most 1200 frames until the game is back in ST_DONOTHING, so a turn that never ends
	/// stops the loop instead of hanging; it does not assert that idle was reached.
	/// </summary>
	static void RunUntilIdle(GameLogic game)
	{
		for (int i = 0; i < 1200 && game.State != GameLogic.STATE.ST_DONOTHING; i++)
			Host.Step();
	}

	[Fact]
	public void DesertTornadoCrossesTheViewShufflesTheCellsAroundThePlayerThenHidesAndEndsTheTurn()
	{
		GameLogic game = BoardScene.Build();
		WeatherManager w = Weather(game);
		// Records the board coordinates of the regular cells GetCellsInRange(2, 2, 7) returns, so
		// later asserts can tell whether each one moved.
		Dictionary<Cell, Vector2> before = game.GetCellsInRange(2, 2, 7, c => c != null && c.IsRegularType()).ToDictionary(c => c, c => new Vector2(c.X, c.Y));
		// DoBreak is called mid-turn in ST_BLOWING, the state the tornado run ends by setting
		// ST_DONOTHING.
		game.State = GameLogic.STATE.ST_BLOWING;

		w.DoBreak(Cell.ENVIROTYPE.E_DESERT);
		Host.Step();
		Assert.True(w.Tornado.activeSelf);
		// One frame in, the tornado is visible but still over 3.6 units right of the camera, and
		// no cell has moved yet.
		Assert.True(w.Tornado.transform.position.x > Camera.main.transform.position.x + 3.6f);
		Assert.All(before, kv => Assert.Equal(kv.Value, new Vector2(kv.Key.X, kv.Key.Y)));

		// After two seconds of frames the tornado is hidden again and the turn is over.
		Host.Run(2f);
		Assert.False(w.Tornado.activeSelf);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, game.State);
		Assert.Contains(before, kv => kv.Value != new Vector2(kv.Key.X, kv.Key.Y));
		// Cells did move, yet ordering by x * 100 + y (unique while y stays below 100) shows the
		// occupied positions are the same set: the tornado only swaps cells among themselves.
		Assert.Equal(before.Values.OrderBy(v => v.x * 100 + v.y), before.Keys.Select(c => new Vector2(c.X, c.Y)).OrderBy(v => v.x * 100 + v.y));
		// Each remaining cell must agree with the slot it is stored in after the shuffle.
		for (int x = 0; x < GameLogic.width; x++)
			for (int y = 0; y < GameLogic.height; y++)
				Assert.True(game.BoardArr[x, y] == null || game.BoardArr[x, y].CheckCorrectness(x, y));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void DesertBreaksAfterThreeTurnsAtAboutOneTurnInFiveAndCountsAgainAfterEachBreak()
	{
		WeatherManager w = Weather(BoardScene.Build());
		// A fixed seed makes the 4000 draws repeat, so the rate bound below gives the same result
		// on every run.
		Random.InitState(7);
		int since = 0, eligible = 0, breaks = 0;
		for (int i = 0; i < 4000; i++) {
			// since counts turns since the last break; a turn is eligible once more than three
			// have passed.
			since++;
			if (since > 3)
				eligible++;
			if (w.IsEnviroBreak(Cell.ENVIROTYPE.E_DESERT)) {
				// No break may come within three turns of the previous one or of the start.
				Assert.True(since > 3);
				breaks++;
				since = 0;
			}
		}
		// Breaks per eligible turn must lie between 0.17 and 0.23, around one in five.
		Assert.InRange(breaks / (float)eligible, 0.17f, 0.23f);
	}

	[Fact]
	public void DisabledTornadoOnlyEndsTheTurnAndIceOutsideTheBossWorldNeverBreaks()
	{
		GameLogic game = BoardScene.Build();
		WeatherManager w = Weather(game);
		// With the tornado disabled, DoBreak ends the turn at once, without any frame stepped, and
		// the tornado stays hidden.
		w.disableTornado = true;
		game.State = GameLogic.STATE.ST_BLOWING;
		w.DoBreak(Cell.ENVIROTYPE.E_DESERT);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, game.State);
		Host.Step();
		Assert.False(w.Tornado.activeSelf);

		game.State = GameLogic.STATE.ST_BLOWING;
		// Outside the boss dungeon 20 ice checks give no break, and a forced ice DoBreak leaves
		// the state at ST_BLOWING and freezes nothing.
		Assert.DoesNotContain(Enumerable.Range(0, 20), i => w.IsEnviroBreak(Cell.ENVIROTYPE.E_ICE));
		w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		Assert.Equal(GameLogic.STATE.ST_BLOWING, game.State);
		Assert.False(Frozen(game, 0, 0));
	}

	[Fact]
	public void IceBossFirstFreezeToursTheCameraFreezingNorthWestSouthEastThenGivesInputBack()
	{
		GameLogic game = IceBoss();
		WeatherManager w = Weather(game);
		// In the boss dungeon the very first ice check already breaks.
		Assert.True(w.IsEnviroBreak(Cell.ENVIROTYPE.E_ICE));
		game.State = GameLogic.STATE.ST_BLOWING;
		w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		// Input is switched off while the camera tour runs.
		Assert.False(InputController.Instance.enabled);

		// One probe cell on each outer edge of the board: y 0, x 15, y 15 and x 0.
		var bands = new (string name, int x, int y)[] { ("N", 5, 0), ("W", 15, 5), ("S", 5, 15), ("E", 0, 5) };
		var order = new List<(string, Vector2)>();
		Transform cam = Camera.main.transform;
		// The first frame a probe shows frozen records the camera position rounded to whole units,
		// giving both the freeze order and where the camera was.
		for (int i = 0; i < 1200 && game.State != GameLogic.STATE.ST_DONOTHING; i++) {
			Host.Step();
			foreach (var b in bands)
				if (Frozen(game, b.x, b.y) && !order.Any(o => o.Item1 == b.name))
					order.Add((b.name, new Vector2(Mathf.Round(cam.position.x), Mathf.Round(cam.position.y))));
		}
		// Expected order N, W, S, E; E freezes while the camera is still at (28, -35), where it
		// stood for S.
		Assert.Equal(new[] { ("N", new Vector2(26, 1)), ("W", new Vector2(47, -15)), ("S", new Vector2(28, -35)), ("E", new Vector2(28, -35)) }, order);
		Assert.True(InputController.Instance.enabled);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, game.State);
		Vector3 player = PlayerLogic.Instance.playerCell.transform.position;
		// At the end the camera is back within 0.1 of the player, and (5, 1), one row in from the
		// top edge, is still open: the first freeze takes only the outer ring.
		Assert.True(Vector2.Distance(cam.position, player) < 0.1f);
		Assert.False(Frozen(game, 5, 1));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void LaterIceFreezesTakeTheNextRingAtOnceSkipCellsByALitTorchAndStopAtTheCentre()
	{
		GameLogic game = IceBoss();
		// Lighting the first torch makes the freezes below skip cells next to it.
		game.torchManager.torches[0].SetFired(true);
		WeatherManager w = Weather(game);
		// The first freeze with its camera tour, run until the turn is over, so the next DoBreak
		// is a later freeze.
		w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		RunUntilIdle(game);

		game.State = GameLogic.STATE.ST_BLOWING;
		// A later freeze ends the turn at once, with no tour, and takes the next ring: (5, 1),
		// (14, 9) and (1, 9) freeze while (5, 2) of the ring after does not.
		w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, game.State);
		Assert.True(Frozen(game, 5, 1) && Frozen(game, 14, 9) && Frozen(game, 1, 9));
		Assert.False(Frozen(game, 5, 2));

		// The third ring freezes (5, 2), but (10, 2) stays open beside the lit torch.
		w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		Assert.True(Frozen(game, 5, 2));
		Assert.False(Frozen(game, 10, 2));

		// With the torch out, four more freezes close every ring but the centre, leaving (7, 7),
		// (7, 8) and (8, 7) open.
		game.torchManager.torches[0].SetFired(false);
		for (int i = 0; i < 4; i++)
			w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		System.Func<IEnumerable<(int, int)>> open = () => game.GetCellsInRange(0, 0, 16, c => c != null && c.IsRegularType() && c.freezeEffect == null).Select(c => (c.X, c.Y));
		Assert.Equal(new[] { (7, 7), (7, 8), (8, 7) }, open());
		// Once only the centre is left, a further freeze still ends the turn but freezes nothing
		// more.
		game.State = GameLogic.STATE.ST_BLOWING;
		w.DoBreak(Cell.ENVIROTYPE.E_ICE);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, game.State);
		Assert.Equal(3, open().Count());
	}

	/// <summary>
	/// Sets dontDestroyOnRemove in Awake so that Remove keeps the effect's object alive.
	/// </summary>
	class KeptEffect : CellEffect
	{
		void Awake() { dontDestroyOnRemove = true; }
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void CellEffectAttachesToItsCellAndRemoveRunsOnRemoveThenDestroysUnlessKept(bool keep)
	{
		Cell cell = Make<Cell>();
		cell.Type = Cell.TYPE.T_BLUE;
		cell.transform.position = new Vector3(3, -4, 0);
		GameObject go = new GameObject("Effect");
		go.SetActive(false);
		CellEffect fx = keep ? go.AddComponent<KeptEffect>() : go.AddComponent<CellEffect>();
		// Init stores the cell's type at that moment, so turning the cell red afterwards leaves
		// addedOnType blue; it also parents the effect to the cell at the cell's position and
		// activates it.
		fx.Init(cell);
		cell.Type = Cell.TYPE.T_RED;
		Assert.Equal(Cell.TYPE.T_BLUE, fx.addedOnType);
		Assert.Same(cell, fx.addedOnCell);
		Assert.Same(cell.transform, go.transform.parent);
		Assert.Equal(cell.transform.position, go.transform.position);
		Assert.True(go.activeSelf);

		int removed = 0;
		fx.onRemove = () => removed++;
		// Remove calls onRemove exactly once; one frame later the object is gone for a plain
		// effect and still there for a kept one.
		fx.Remove();
		Host.Step();
		Assert.Equal(1, removed);
		Assert.Equal(keep, go != null);
	}

	/// <summary>
	/// Builds a scene through Host.Build with a Main Camera under a Shake object holding
	/// CameraShake, orthographic sizes 6.4 for 16:9 and 6 for 4:3, then adds the effects from Fx.
	/// </summary>
	static CamareLogic CamRig()
	{
		CamareLogic logic = null;
		Host.Build(() => {
			GameObject cam = new GameObject("Main Camera");
			cam.transform.parent = new GameObject("Shake").AddComponent<CameraShake>().transform;
			cam.AddComponent<Camera>();
			logic = cam.AddComponent<CamareLogic>();
			logic.size_16x9 = 6.4f;
			logic.size_4x3 = 6f;
		});
		return Fx(logic);
	}

	/// <summary>
	/// Gives the camera a brightness effect with target 0.5, linear zoom and jump curves, and a
	/// boing curve rising to 1 at half time and back to 0.
	/// </summary>
	static CamareLogic Fx(CamareLogic logic)
	{
		EnterNormalProperties p = logic.enterNormalProperties;
		p.bscEffect = logic.gameObject.AddComponent<BSC_ImageEffect>();
		p.brightnessAmount = 0.5f;
		p.zoomCurve = logic.jumpCurve = AnimationCurve.Linear(0, 0, 1, 1);
		logic.boingCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.5f, 1), new Keyframe(1, 0));
		return logic;
	}

	[Theory]
	[InlineData(720, 1280, 6.4f, -0.31072f, 1.2f, 8, 13)]
	[InlineData(768, 1024, 6f, -0.73078f, 0.6f, 10, 13)]
	public void CameraAwakeSizesByAspectAndCountsTheVisibleCells(int w, int h, float size, float offset, float camOffset, int cellsW, int cellsH)
	{
		// 720x1280 is 9:16 and gets the 16:9 size 6.4; 768x1024 is 3:4 and gets 6; the two also
		// differ in OffsetCamX, CAM_OFFSET_X and the visible cell width, 8 against 10.
		Host.SetScreen(w, h);
		CamareLogic logic = CamRig();
		Assert.Equal(size, logic.usedSize, 4);
		Assert.Equal(size, Camera.main.orthographicSize, 4);
		Assert.Equal(offset, CamareLogic.OffsetCamX, 4);
		Assert.Equal(camOffset, Declarations.CAM_OFFSET_X, 4);
		Assert.Equal((cellsW, cellsH), (logic.CamCellsWidthCnt, logic.CamCellsHeightCnt));
	}

	[Fact]
	public void MapPreviewTintsAndUntintsOverTimeAndShakeMovesTheParentThenSettles()
	{
		CamareLogic logic = CamRig();
		BSC_ImageEffect bsc = logic.enterNormalProperties.bscEffect;
		// The preview starts at full brightness 1 and fades to the 0.5 set in Fx within 0.25 s,
		// passing 0.6 to 0.9 at 0.1 s; switching it off fades back to 1 in the same time.
		logic.CamMapPreview(true);
		Assert.Equal(1f, bsc.brightness);
		Host.Run(0.1f);
		Assert.InRange(bsc.brightness, 0.6f, 0.9f);
		Host.Run(0.15f);
		Assert.Equal(0.5f, bsc.brightness);
		logic.CamMapPreview(false);
		Host.Run(0.25f);
		Assert.Equal(1f, bsc.brightness);

		Transform rig = logic.transform.parent;
		// Shake moves the parent rig, not the camera, and after 0.4 s puts it back exactly on the
		// position set before shaking.
		rig.localPosition = new Vector3(1, 2, 0);
		logic.Shake(2);
		Host.Step();
		Assert.NotEqual(new Vector3(1, 2, 0), rig.localPosition);
		Host.Run(0.4f);
		Assert.Equal(new Vector3(1, 2, 0), rig.localPosition);
	}

	[Fact]
	public void NormalLevelEntranceShowsTheWholeBoardThenZoomsToThePlayerAndCallsBack()
	{
		GameLogic game = BoardScene.Build();
		CamareLogic logic = Fx(Camera.main.GetComponent<CamareLogic>());
		int done = 0;
		// The entrance starts zoomed out to 15 * 0.6 + 2 = 11 with brightness dimmed to 0.5.
		logic.EnterNormalLevelAnim(() => done++);
		Assert.Equal(15 * 0.6f + 2f, Camera.main.orthographicSize, 3);
		Assert.Equal(0.5f, logic.enterNormalProperties.bscEffect.brightness);

		// At 0.4 s the camera is over board cell (8, 8); at 1.2 s it is still zooming, size
		// between usedSize + 0.1 and 10.9, with no callback; at 1.7 s it is at usedSize, full
		// brightness, on the player, and has called back once.
		Host.Run(0.4f);
		Assert.True(Vector2.Distance(Camera.main.transform.position, Helpers.BoardToWorldPos(new Vector2(8, 8))) < 0.01f);
		Host.Run(0.8f);
		Assert.Equal(0, done);
		Assert.InRange(Camera.main.orthographicSize, logic.usedSize + 0.1f, 10.9f);
		Host.Run(0.5f);
		Assert.Equal(1, done);
		Assert.Equal(logic.usedSize, Camera.main.orthographicSize);
		Assert.Equal(1f, logic.enterNormalProperties.bscEffect.brightness);
		AssertCameraOnPlayer();
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Makes a Gem prefab whose GemMove draws with its own SpriteRenderer, plus a GemSpriteManager
	/// and a FillUpManager handing out gems from that prefab.
	/// </summary>
	static FillUpManager Gems()
	{
		GameObject prefab = Host.CreatePrefab("Gem");
		prefab.AddComponent<GemMove>().Sprite = prefab.AddComponent<SpriteRenderer>();
		Make<GemSpriteManager>();
		FillUpManager fill = Make<FillUpManager>();
		fill.gemPrefab = prefab.GetComponent<GemMove>();
		return fill;
	}

	[Theory]
	[InlineData(62)]
	[InlineData(1)]
	public void BossEntranceJumpsInShakesTheCellsAndCallsBackAfterTheTourBack(int id)
	{
		LevelInfo level = BoardSetup.TestLevel();
		// The cell at (6, 3) becomes boss 62 or 1; only 62 also removes cell (11, 11) in zone 1
		// and switches off the generator's first light, and its entrance needs 8.5 s instead of 3
		// s after the first two.
		level.GetCell(6, 3).Id = id;
		GameLogic game = BoardScene.Build(level);
		CamareLogic logic = Fx(Camera.main.GetComponent<CamareLogic>());
		GameObject dust = Host.CreatePrefab("Dust");
		Make<ParticleManager>().particlePrefabs = new[] { dust };
		Gems();
		GeneratorManager gm = game.generatorManager;
		// Zone 1 spans (10, 10) to (12, 12), with a generator of id 1 at (12, 9) holding three
		// level lights.
		gm.zones.Add(new ZoneInfo { id = 1, topLeft = new Vector2(10, 10), bottomRight = new Vector2(12, 12) });
		GeneratorBeh gen = game.BoardArr[12, 9].gameObject.AddComponent<GeneratorBeh>();
		gen.id = 1;
		gen.cell = game.BoardArr[12, 9];
		gen.levelLights = new[] { new GameObject("L1"), new GameObject("L2"), new GameObject("L3") };
		gm.generators.Add(gen);
		game.rain.thunderFlash = Make<SpriteRenderer>();

		EnemyBeh boss = game.BoardArr[6, 3].enemyBeh;
		int order = boss.cell.SpriteRen.sortingOrder;
		int done = 0;
		// The boss is hidden when the entrance starts, shown after 1 s with its sorting order
		// raised by 200, and by 2 s a Dust particle has been spawned.
		logic.EnterBossLevelAnim(boss.gameObject, () => done++);
		Assert.False(boss.gameObject.activeSelf);
		Host.Run(1f);
		Assert.True(boss.gameObject.activeSelf);
		Assert.Equal(order + 200, boss.cell.SpriteRen.sortingOrder);
		Host.Run(1f);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));

		Host.Run(id == 62 ? 8.5f : 3f);
		Assert.Equal(1, done);
		AssertCameraOnPlayer();
		// After the callback, the sorting order, scale and camera size are all back to normal.
		Assert.Equal(order, boss.cell.SpriteRen.sortingOrder);
		Assert.Equal(Vector3.one, boss.transform.localScale);
		Assert.Equal(logic.usedSize, Camera.main.orthographicSize);
		Assert.Equal(id == 62, game.BoardArr[11, 11] == null);
		Assert.Equal(id == 62, gen.levelLights[0].activeSelf == false);
		Assert.False(gm.IsBlowing());
		Assert.Empty(Host.Exceptions);
	}

	/// <summary>
	/// Turns the given enemy into the ghost opponent of a network game with turn markers for both
	/// sides, then steps one frame.
	/// </summary>
	static NetworkGameLogic Duel(GameLogic game, EnemyBeh ghost)
	{
		Make<PersistenceData>();
		ghost.gameObject.AddComponent<OpponentBeh>();
		NetworkGameLogic net = game.networkGame = Make<NetworkGameLogic>();
		net.EnemyLogic = ghost;
		game.menuPvP = Make<MenuPvP>();
		game.menuPvP.myTour = new GameObject("Mine");
		game.menuPvP.opponentTour = new GameObject("Theirs");
		Host.Step();
		return net;
	}

	[Fact]
	public void GhostWalksTheOpponentsMoveClearingCellsThenTakesItsEndCellAndGivesTheTurnBack()
	{
		GameLogic game = BoardScene.Build();
		Cell ghost = game.BoardArr[6, 3];
		NetworkGameLogic net = Duel(game, ghost.enemyBeh);
		game.State = GameLogic.STATE.ST_BLOWING;

		// An EV_MOVE event carrying the pairs (7, 3) and (7, 4) starts the ghost's walk; input
		// goes off and the opponent's marker shows until it ends.
		PhotonNetwork.DeliverEvent(NetworkGameLogic.EV_MOVE, new[] { 7, 3, 7, 4 }, 2);
		Assert.False(InputController.Instance.enabled);
		Assert.True(game.menuPvP.opponentTour.activeSelf);
		Host.Step();
		// One frame later the ghost has started toward (7, 3), x between 6.05 and 6.5, while the
		// cell there is still on the board.
		Assert.InRange(ghost.transform.position.x, 6.05f, 6.5f);
		Assert.NotNull(game.BoardArr[7, 3]);

		// Each step takes about 0.15 s: the target cell is cleared while the ghost is still stored
		// at (6, 3), then the ghost ends at (7, 4), world (7, -4, 0), board y mapping to negative
		// world y.
		Host.Run(0.15f);
		Assert.Null(game.BoardArr[7, 3]);
		Assert.Same(ghost, game.BoardArr[6, 3]);
		Host.Run(0.15f);
		Assert.Null(game.BoardArr[6, 3]);
		Assert.Same(ghost, game.BoardArr[7, 4]);
		Assert.Equal((7, 4), (ghost.X, ghost.Y));
		Assert.Equal(new Vector3(7, -4, 0), ghost.transform.position);
		// After the move the duel is back to S_PLAYING, the own marker shows, input is on and the
		// turn state is idle.
		Assert.Equal(NetworkGameLogic.STATE_GAME.S_PLAYING, net.State);
		Assert.True(game.menuPvP.myTour.activeSelf);
		Assert.True(InputController.Instance.enabled);
		Assert.Equal(GameLogic.STATE.ST_DONOTHING, game.State);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void GhostTurnEffectsWearOffAfterTheirTurns()
	{
		GameLogic game = BoardScene.Build();
		Cell ghost = game.BoardArr[6, 3];
		Duel(game, ghost.enemyBeh);
		OpponentBeh beh = ghost.GetComponent<OpponentBeh>();
		CellEffectManager fx = CellEffectManager.Instance;
		// Two effects with turn counters 1 and 2; each empty EV_MOVE counts one turn down, so
		// Berserk goes after the first and LifeDrain after the second.
		fx.AddEffect(CellEffectType.Berserk, ghost, true, -1);
		fx.AddEffect(CellEffectType.LifeDrain, ghost, true, -1);
		beh.AddAnimTurn("BK", 1);
		beh.AddAnimTurn("LD", 2);

		PhotonNetwork.DeliverEvent(NetworkGameLogic.EV_MOVE, new int[0], 2);
		Assert.Null(ghost.berserkEffect);
		Assert.NotNull(ghost.lifeDrainEffect);
		Assert.Equal("LD", beh.animTurnArry.Single().Name);
		PhotonNetwork.DeliverEvent(NetworkGameLogic.EV_MOVE, new int[0], 2);
		Assert.Null(ghost.lifeDrainEffect);
		Assert.Empty(beh.animTurnArry);
	}

	[Theory]
	[InlineData(GemMove.RemoveCellType.Fall, 1.3f)]
	[InlineData(GemMove.RemoveCellType.Fall_Rot, 1.3f)]
	[InlineData(GemMove.RemoveCellType.Scale_Fade, 0.4f)]
	public void GemFliesFadesAndGoesBackToThePoolForReuse(GemMove.RemoveCellType type, float life)
	{
		FillUpManager fill = Gems();
		// Fixes the random sequence so each run of the flight is the same.
		Random.InitState(3);
		GemMove gem = fill.GetGem();
		gem.Init(Cell.TYPE.T_GREEN, new Vector3(2, -3, 0), type);
		Assert.Equal("gem_green", gem.Sprite.sprite.name);
		Assert.Equal(1f, gem.Sprite.color.a);

		// After 0.2 s, only Scale_Fade has not risen above y -2.5 from -3, only Fall has not grown
		// past scale 1.1, and only Fall_Rot is rotated.
		Host.Run(0.2f);
		Assert.Equal(type != GemMove.RemoveCellType.Scale_Fade, gem.transform.position.y > -2.5f);
		Assert.Equal(type != GemMove.RemoveCellType.Fall, gem.transform.localScale.x > 1.1f);
		Assert.Equal(type == GemMove.RemoveCellType.Fall_Rot, gem.transform.rotation != Quaternion.identity);
		// Life is 1.3 s for the falls and 0.4 s for Scale_Fade: 0.1 s before it the gem is active
		// and partly faded, 0.1 s after it the gem is inactive.
		Host.Run(life - 0.3f);
		Assert.True(gem.gameObject.activeSelf);
		Assert.InRange(gem.Sprite.color.a, 0.01f, 0.99f);
		Host.Run(0.2f);
		Assert.False(gem.gameObject.activeSelf);

		Sprite chest = Host.CreateSprite("chest_shine");
		// GetGem hands back the inactive gem; Init with a sprite resets its position, scale, alpha
		// and rotation; a further GetGem, with that gem active, gives a different one.
		GemMove again = fill.GetGem();
		Assert.Same(gem, again);
		again.Init(chest, new Vector3(1, 1, 0), GemMove.RemoveCellType.Fall);
		Assert.Same(chest, again.Sprite.sprite);
		Assert.Equal((new Vector3(1, 1, 0), Vector3.one, 1f), (again.transform.position, again.transform.localScale, again.Sprite.color.a));
		Assert.True(again.transform.rotation == Quaternion.identity && again.gameObject.activeSelf);
		Assert.NotSame(gem, fill.GetGem());
	}

	[Fact]
	public void BonusDamagePopupShowsOneIconPerTypeAndTheirSumAboveTheCell()
	{
		BonusDmgElem popup = Make<BonusDmgElem>();
		popup.textElem = popup.gameObject.AddComponent<TextMesh>();
		popup.SpriteFire = Host.CreateSprite("fire");
		popup.SpriteIce = Host.CreateSprite("ice");
		popup.SpritePoison = Host.CreateSprite("poison");
		popup.elems = new[] { Make<SpriteRenderer>().gameObject, Make<SpriteRenderer>().gameObject };
		foreach (GameObject e in popup.elems)
			e.transform.parent = popup.transform;
		var fire = new DamageTypeInfo { type = DamageType.Fire, value = 3 };
		var poison = new DamageTypeInfo { type = DamageType.Poison, value = 4 };

		// Three entries but two icon slots: only fire and poison are shown, the text is their sum
		// 7 without the ice 9, and the second icon sits at (0.35, 0.8); with 3 as last argument
		// the popup ends at y 3.
		popup.Show(new List<DamageTypeInfo> { fire, poison, new DamageTypeInfo { type = DamageType.Ice, value = 9 } }, new Vector3(1, 2, 0), 3);
		Assert.Equal("7", popup.textElem.text);
		Assert.Equal(new[] { "fire", "poison" }, popup.elems.Select(e => e.GetComponent<SpriteRenderer>().sprite.name));
		Assert.Equal(new Vector3(0.35f, 0.8f, 0), popup.elems[1].transform.localPosition);
		Assert.Equal(new Vector3(1, 3, 0), popup.transform.position);

		// A single entry uses the first slot at x 0, hides the second, and without the last
		// argument the popup stays at the given y 2.
		popup.Show(new List<DamageTypeInfo> { new DamageTypeInfo { type = DamageType.Ice, value = 5 } }, new Vector3(1, 2, 0));
		Assert.Equal("5", popup.textElem.text);
		Assert.Equal("ice", popup.elems[0].GetComponent<SpriteRenderer>().sprite.name);
		Assert.False(popup.elems[1].activeSelf);
		Assert.Equal(new Vector3(0, 0.8f, 0), popup.elems[0].transform.localPosition);
		Assert.Equal(new Vector3(1, 2, 0), popup.transform.position);
		popup.Hide();
		Assert.False(popup.gameObject.activeSelf);
	}

	/// <summary>
	/// Builds a healthbar prefab with a fill sprite and a name label as children, and a manager
	/// whose grid has a panel and a disabled alpha tween.
	/// </summary>
	static HealthbarManager Healthbars()
	{
		GameObject prefab = Host.CreatePrefab("Healthbar");
		HealthbarItem item = prefab.AddComponent<HealthbarItem>();
		item.spHealth = NGUITools.AddChild(prefab, new GameObject("Fill")).AddComponent<UI2DSprite>();
		item.labelName = NGUITools.AddChild(prefab, new GameObject("Name")).AddComponent<UILabel>();
		HealthbarManager hm = Make<HealthbarManager>();
		hm.bossHealthbarPrefab = item;
		hm.gridContainer = Make<UIGrid>("Grid");
		hm.gridContainer.gameObject.AddComponent<UIPanel>();
		hm.gridContainer.gameObject.AddComponent<TweenAlpha>().enabled = false;
		return hm;
	}

	static EnemyBeh Boss(int id, int live, int max)
	{
		EnemyBeh boss = Make<EnemyBeh>();
		boss.id = id;
		boss.live = live;
		boss.liveMax = max;
		return boss;
	}

	[Theory]
	[InlineData(1, "Rat")]
	[InlineData(70, "Aztec Warrior")]
	[InlineData(75, "Xiucoatl")]
	public void BossHealthbarShowsTheLocalizedNameAndTheHealthRatio(int id, string name)
	{
		HealthbarManager hm = Healthbars();
		EnemyBeh boss = Boss(id, 30, 120);
		hm.AddBossHealthBar(boss);
		HealthbarItem bar = hm.healthbars.Single();
		Assert.Same(bar, boss.bossHealthbar);
		Assert.Same(hm.gridContainer.transform, bar.transform.parent);
		Assert.Equal(name, bar.labelName.text);
		// 30 of 120 health gives a fill of 0.25.
		Assert.Equal(0.25f, bar.spHealth.fillAmount);
	}

	[Fact]
	public void HealthbarsStackInTheGridNameTheDuelOpponentGoAwayHideAndFade()
	{
		HealthbarManager hm = Healthbars();
		// The duel opponent's bar takes its name from the network game of the GameLogic instance,
		// so it reads Zed.
		Make<GameLogic>().networkGame = Make<NetworkGameLogic>();
		GameLogic.Instance.networkGame.OpponentName = "Zed";
		EnemyBeh boss = Boss(1, 10, 10), rival = Boss(2, 5, 20);
		rival.IsPvP = true;
		hm.AddBossHealthBar(boss);
		hm.AddBossHealthBar(rival);
		Assert.Equal("Zed", rival.bossHealthbar.labelName.text);
		// The second bar sits one grid cell width to the right; removing the first moves it to x 0
		// and leaves one HealthbarItem under the grid, inactive ones included.
		Assert.Equal(hm.gridContainer.cellWidth, rival.bossHealthbar.transform.localPosition.x);

		hm.RemoveHealthbar(boss.bossHealthbar);
		Assert.Same(rival.bossHealthbar, hm.healthbars.Single());
		Assert.Equal(0f, rival.bossHealthbar.transform.localPosition.x);
		Assert.Single(hm.gridContainer.GetComponentsInChildren<HealthbarItem>(true));

		// HideAll and ShowAll toggle the grid object; FadeOutAll brings the panel alpha to 0 over
		// about 1 s, mid-fade at 0.5 s, and FadeInAll back to 1.
		hm.HideAll();
		Assert.False(hm.gridContainer.gameObject.activeSelf);
		hm.ShowAll();
		Assert.True(hm.gridContainer.gameObject.activeSelf);
		UIPanel panel = hm.gridContainer.GetComponent<UIPanel>();
		hm.FadeOutAll();
		Host.Run(0.5f);
		Assert.InRange(panel.alpha, 0.3f, 0.7f);
		Host.Run(0.6f);
		Assert.Equal(0f, panel.alpha);
		hm.FadeInAll();
		Host.Run(1.1f);
		Assert.Equal(1f, panel.alpha);
	}
}
