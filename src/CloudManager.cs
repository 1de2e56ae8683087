// The cloud save service is not rebuilt: each call writes its event and values through Debug.Log.
using UnityEngine;

/// <summary>
/// Sends the player's progress to the cloud after a won level.
/// </summary>
public class CloudManager : ASingleton<CloudManager>
{
	public void SendAllData()
	{
		SaveData data = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData;
		PlyStats stats = data.PlyStats;

		Debug.Log("Cloud send: player=" + data.PlayerName + " level=" + stats.Level + " money=" + stats.StatsMoney
			+ " diamonds=" + stats.StatsDiamonds + " diamondsGet=" + stats.DiamondsGetTotal
			+ " diamondsSpent=" + stats.DiamondsSpentTotal + " inApps=" + stats.InAppBuyTotal
			+ " subscribed=" + stats.IsSubscribe);
	}
}
