using System;
using UnityEngine;

/// <summary>
/// Shown on the board when the player is out of moves: a loaf buys more. Using one plays the bread
/// animation, whose end accepts: the loaf is spent (subscribers bake for free) and the level goes on.
/// </summary>
public class NoMovesLoafsPopup : MonoBehaviour {
	public BreadUseAnim breadUseAnim;

	Action onAccept;

	public void Open(Action onAccept) {
		this.onAccept = onAccept;
		gameObject.SetActive(true);
	}

	public void OnUseBread() {
		PlyStats stats = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats;
		if (stats.IsSubscribe || stats.Bread > 0) {
			gameObject.SetActive(false);
			breadUseAnim.PlayBreadUseAnim();
		} else {
			Debug.Log("No bread left");
		}
	}

	public void OnAccept() {
		PlyStats stats = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats;
		if (!stats.IsSubscribe) {
			stats.Bread--;
		}
		ASingleton<GameManager>.Instance.breadsUsedOnLevel++;
		ASingleton<GameManager>.Instance.breadsUsedInOneSession++;
		PersistenceData.saveOnNextFrame = true;
		gameObject.SetActive(false);
		if (onAccept != null) {
			onAccept();
		}
	}
}
