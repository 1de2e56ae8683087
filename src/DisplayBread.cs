using UnityEngine;

/// <summary>
/// Label with the player's loaves; subscribers have unlimited bread.
/// </summary>
public class DisplayBread : MonoBehaviour {
	public UILabel label;

	void Start() {
		ForceRefresh();
	}

	public void ForceRefresh() {
		PlyStats stats = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats;
		label.text = stats.IsSubscribe ? "\u221E" : stats.Bread.ToString();
	}
}
