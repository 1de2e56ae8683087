using System;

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
