using System;
using System.Collections.Generic;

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
