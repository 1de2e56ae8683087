using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Mage shop: keeps the list of magic items now equipped in the backpack's three magic slots.
/// </summary>
public class MageLogic : MonoBehaviour {

	public List<GameItem> activeItems = new List<GameItem> ();

	/// <summary>
	/// Rebuilds activeItems from the three magic slots, skipping empty ones.
	/// </summary>
	public void RefreshActiveItems () {
		BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;
		activeItems.Clear ();
		AddActive (backpackLogic.GetInventoryMagicSlot_1 ());
		AddActive (backpackLogic.GetInventoryMagicSlot_2 ());
		AddActive (backpackLogic.GetInventoryMagicSlot_3 ());
	}

	private void AddActive (GameObject slot) {
		GameItem gameItem = slot.GetComponentInChildren<GameItem> (true);
		if (gameItem != null) {
			activeItems.Add (gameItem);
		}
	}
}
