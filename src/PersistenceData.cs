using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Player statistics kept in the save: level, gold, diamonds and their running totals, flags.
/// </summary>
[Serializable]
public class PlyStats
{
	public int Level = 1;
	public int StatsMoney;
	public int StatsDiamonds;
	public int DiamondsGetTotal;
	public int DiamondsBuyTotal;
	public int DiamondsSpentTotal;
	public int InAppBuyTotal;
	public bool IsSubscribe;
	public bool FBPrize;
	public int LastDayReward;
	// Loaves held; one is spent to continue a level out of moves.
	public int Bread = 5;
	// 0 = not asked yet, 1 = pushes allowed, 2 = refused.
	public int PushQuestion;
}

/// <summary>
/// Item save data: item ids per slot (0 = empty) for backpack, inventory (0 weapon, 1 armor, 2-4 magic) and
/// the blacksmith benches, plus the per-slot item and chest data.
/// </summary>
[Serializable]
public class PlayerBackpack
{
	public int[] Backpack = new int[24];
	public int[] Inventory = new int[5];
	public int[] Blacksmith = new int[12];
	public int[] BlacksmithUpgrade = new int[2];
	public List<ItemData> itemsData = new List<ItemData>();
	public List<ChestData> chestsData = new List<ChestData>();
}

/// <summary>
/// Progress of one dungeon: its three quests (stars) and the three star chests collected.
/// </summary>
[Serializable]
public class DungeonProgress
{
	public int id;
	public bool[] quests = new bool[3];
	public bool[] rewards = new bool[3];
}

/// <summary>
/// Everything written to the save file.
/// </summary>
[Serializable]
public class SaveData
{
	public PlyStats PlyStats = new PlyStats();
	public PlayerBackpack PlyPack = new PlayerBackpack();
	public int PlayerPortraitId;
	public string PlayerName = "Player";
	public bool Music = true;
	public List<PushNotificationEntry> RegisteredPushes = new List<PushNotificationEntry>();
	public List<int> Tutorials = new List<int>();
	public List<int> UnlockedHeroes = new List<int> { 0 };
	public List<int> UnlockedMonsters = new List<int>();
	public List<int> UnlockedNotes = new List<int>();
	public List<DungeonProgress> Dungeons = new List<DungeonProgress>();
	public int[] Statistics = new int[(int)GameStatsType.Count];
}

/// <summary>
/// Holds the player's save, reads it back from the persistent data path on Awake and writes it as JSON on Save
/// (or on the next frame after saveOnNextFrame is set).
/// </summary>
public class PersistenceData : MonoBehaviourSingleton<PersistenceData>
{
	public const string FILE_NAME = "save.json";

	public static bool saveOnNextFrame;

	public SaveData SaveData = new SaveData();

	static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { IncludeFields = true };

	public static string FilePath {
		get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
	}

	void Awake()
	{
		Load();
	}

	void Update()
	{
		if (saveOnNextFrame) {
			saveOnNextFrame = false;
			Save();
		}
	}

	public void Load()
	{
		if (File.Exists(FilePath)) {
			SaveData = JsonSerializer.Deserialize<SaveData>(File.ReadAllText(FilePath), jsonOptions);
		} else {
			SaveData = new SaveData();
		}
	}

	public void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(SaveData, jsonOptions));
	}

	// TUTORIALS

	public bool GetTutorial(int id)
	{
		return SaveData.Tutorials.Contains(id);
	}

	public void SetTutorial(int id, bool save)
	{
		if (!SaveData.Tutorials.Contains(id)) {
			SaveData.Tutorials.Add(id);
		}
		if (save) {
			Save();
		}
	}

	// HEROES

	public bool IsHeroUnlocked(int heroId)
	{
		return SaveData.UnlockedHeroes.Contains(heroId);
	}

	public void SetHeroUnlocked(int heroId, bool unlocked, bool save)
	{
		SaveData.UnlockedHeroes.Remove(heroId);
		if (unlocked) {
			SaveData.UnlockedHeroes.Add(heroId);
		}
		if (save) {
			Save();
		}
	}

	public int GetHeroUnlockedCount()
	{
		return SaveData.UnlockedHeroes.Count;
	}

	// MONSTERS AND NOTES

	public bool IsMonsterUnlocked(int index)
	{
		return SaveData.UnlockedMonsters.Contains(index);
	}

	public bool IsNoteUnlocked(int noteId)
	{
		return SaveData.UnlockedNotes.Contains(noteId);
	}

	public int GetNotesUnlockedCount()
	{
		return SaveData.UnlockedNotes.Count;
	}

	// DUNGEONS: QUESTS AND STAR REWARDS

	DungeonProgress GetDungeon(int dungeonId)
	{
		DungeonProgress dungeon = SaveData.Dungeons.Find(d => d.id == dungeonId);
		if (dungeon == null) {
			dungeon = new DungeonProgress { id = dungeonId };
			SaveData.Dungeons.Add(dungeon);
		}
		return dungeon;
	}

	public bool IsRewardCollected(int dungeonId, int rewardId)
	{
		DungeonProgress dungeon = SaveData.Dungeons.Find(d => d.id == dungeonId);
		return dungeon != null && dungeon.rewards[rewardId];
	}

	/// <summary>
	/// Marks star chest rewardId (0–2) of the dungeon collected; saves now or on the next frame.
	/// </summary>
	public void CollectStarReward(int dungeonId, int rewardId, bool saveNow)
	{
		GetDungeon(dungeonId).rewards[rewardId] = true;
		if (saveNow) {
			Save();
		} else {
			saveOnNextFrame = true;
		}
	}

	public bool IsQuestCompleted(int dungeonId, int questId)
	{
		DungeonProgress dungeon = SaveData.Dungeons.Find(d => d.id == dungeonId);
		return dungeon != null && dungeon.quests[questId];
	}

	public int GetCompletedQuestsCount()
	{
		int count = 0;
		foreach (DungeonProgress dungeon in SaveData.Dungeons) {
			foreach (bool quest in dungeon.quests) {
				if (quest) {
					count++;
				}
			}
		}
		return count;
	}

	// ITEMS AND STATISTICS

	public ItemData GetItemData(int itemId)
	{
		return SaveData.PlyPack.itemsData.Find(it => it.itemId == itemId);
	}

	public int GetStatisticValue(GameStatsType type)
	{
		return SaveData.Statistics[(int)type];
	}
}
