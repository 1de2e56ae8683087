using System;
using UnityEngine;

/// <summary>
/// The start: does the engine's part for one scene (builds the scene's objects as its scene file
/// would, runs frames) and prints what the game's scripts did.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = args.Length > 0 ? args[0] : "Board";
		Host.EchoLogs = false;
		switch (scene)
		{
		case "Board": BoardScene.Run(); return 0;
		case "Town": TownScene.Run(); return 0;
		}
		Console.Error.WriteLine("usage: dotnet run --project example -- Board|Town");
		return 1;
	}
}
