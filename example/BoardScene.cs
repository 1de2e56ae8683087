using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's part for the Board scene: creates its objects and wires them as the scene file would, runs
/// frames, and prints the board GameLogic loaded, an A* path, a teleport and a torch being lit.
/// </summary>
public static class BoardScene
{
	/// <summary>
	/// Creates the scene's objects (the test level, Resources/level_test_1.csv, unless a level is given) and
	/// runs the first frame, in which GameLogic.Start loads the level.
	/// </summary>
	public static GameLogic Build(LevelInfo level = null)
	{
		GameObject teleportPrefab = Host.CreatePrefab("Teleport");
		teleportPrefab.AddComponent<TeleportBeh>();
		new GameObject("MarkerA").transform.parent = teleportPrefab.transform;
		new GameObject("MarkerB").transform.parent = teleportPrefab.transform;
		GameObject torchPrefab = Host.CreatePrefab("Torch");
		GameObject fire = new GameObject("Fire");
		fire.AddComponent<ParticleSystem>();
		fire.transform.parent = torchPrefab.transform;
		torchPrefab.AddComponent<TorchBeh>().fireEffect = fire;

		GameObject gemPrefab = Host.CreatePrefab("Gem");
		gemPrefab.AddComponent<GemMove>().Sprite = gemPrefab.AddComponent<SpriteRenderer>();

		GameLogic game = null;
		Host.Build(() => {
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.transform.parent = new GameObject("CameraShake").AddComponent<CameraShake>().transform;
			cam.AddComponent<Camera>();
			CamareLogic camLogic = cam.AddComponent<CamareLogic>();
			camLogic.size_16x9 = 6.4f;
			camLogic.size_4x3 = 6f;

			game = new GameObject("GameLogic").AddComponent<GameLogic>();
			game.levelInfo = level;
			game.CenterCam = cam.AddComponent<CenterCamera>();
			game.gameObject.AddComponent<BoardArry>();
			game.gameObject.AddComponent<AStar>();
			game.gameObject.AddComponent<CellEffectManager>();
			game.gameObject.AddComponent<GemSpriteManager>();
			game.gameObject.AddComponent<FillUpManager>().gemPrefab = gemPrefab.GetComponent<GemMove>();
			game.teleportManager = new GameObject("TeleportManager").AddComponent<TeleportManager>();
			game.teleportManager.TeleportPrefab = teleportPrefab;
			game.teleportManager.ColorArry = new[] { Color.red, Color.green, Color.blue, Color.yellow };
			game.torchManager = new GameObject("TorchManager").AddComponent<TorchManager>();
			game.torchManager.torchPrefab = torchPrefab;
			game.generatorManager = new GameObject("GeneratorManager").AddComponent<GeneratorManager>();
			game.rain = new GameObject("Rain").AddComponent<RainManager>();

			BoardCover cover = new GameObject("BoardCover").AddComponent<BoardCover>();
			cover.SpriteCellTab = new[] { Host.CreateSprite("cover_0"), Host.CreateSprite("cover_1") };
			for (int i = 0; i < 8; i++) {
				GameObject c = new GameObject("Cover" + i);
				c.AddComponent<SpriteRenderer>();
				c.transform.parent = cover.transform;
				c.SetActive(false);
			}
			new GameObject("BoardChecker").AddComponent<BoardChecker>().GameLogic = game;

			new GameObject("Player").AddComponent<PlayerLogic>();
			new GameObject("MainGUI").AddComponent<MainGUI>();
			new GameObject("InputController").AddComponent<InputController>();
			SndManager snd = new GameObject("SndManager").AddComponent<SndManager>();
			foreach (var f in typeof(SndManager).GetFields())
				if (f.FieldType == typeof(AudioSource))
					f.SetValue(snd, snd.gameObject.AddComponent<AudioSource>());
		});
		Host.Step();
		return game;
	}

	public static void Run()
	{
		GameLogic game = Build();

		// The board as loaded.
		Console.WriteLine("Board " + GameLogic.width + "x" + GameLogic.height + " from level_test_1 (P player, E enemy, # wall, O hole, C chest, "
			+ "$ diamond, D door, T teleport, i torch, rgby gems, upper case frozen):");
		const string kinds = "rgby......PE#OC$DTi";
		for (int y = 0; y < GameLogic.height; y++) {
			char[] row = new char[GameLogic.width];
			for (int x = 0; x < GameLogic.width; x++) {
				Cell c = game.getCell(x, y);
				row[x] = c == null ? ' ' : kinds[(int)c.Type];
				if (c != null && c.freezeEffect)
					row[x] = char.ToUpper(row[x]);
			}
			Console.WriteLine("  " + new string(row));
		}

		// A path for the player round the walls to the square beside the chest.
		Cell player = PlayerLogic.Instance.playerCell;
		List<ANode> path = AStar.Instance.CalcPath(player.X, player.Y, 13, 2);
		path.Reverse();
		Console.WriteLine("A* path (" + player.X + "," + player.Y + ") -> (13,2): " + string.Join(" ", path.ConvertAll(n => "(" + n.LocX + "," + n.LocY + ")")));

		// The player steps on a teleport: it answers at once, the move waits for the fade.
		Cell teleport = game.getCell(1, 6);
		Vector2 to = game.teleportManager.TeleportPlayer(game, teleport);
		Console.WriteLine("Teleport (1,6) -> (" + to.x + "," + to.y + "): input " + (InputController.Instance.enabled ? "on" : "blocked")
			+ ", player at (" + player.X + "," + player.Y + ")");
		Host.Run(0.5f);
		Console.WriteLine("  after the fade: player at (" + player.X + "," + player.Y + "), input " + (InputController.Instance.enabled ? "on" : "blocked")
			+ ", camera at " + game.CenterCam.transform.localPosition);

		// A torch is lit: the frost in its range melts.
		TorchBeh torch = game.torchManager.torches[0];
		Cell frozen = game.getCell(11, 6);
		Console.Write("Torch at (" + torch.torch.X + "," + torch.torch.Y + ") lit: (11,6) frozen " + (frozen.freezeEffect != null));
		torch.SetFired(true);
		Console.WriteLine(" -> " + (frozen.freezeEffect != null) + ", frozen places left " + game.frozenPlaces.Count);
		Host.Step();
	}
}
