using UnityEngine;

/// <summary>
/// An item placed in a slot: its Item, its saved ItemData and, for chests, the opening-timer slider
/// and the ready icon.
/// </summary>
public class GameItem : MonoBehaviour {

	public Item item;
	public ItemData itemData;
	public UISlider chestSlider;
	public GameObject completeIcon;

	public void SetItem (int itemId) {
		item = ItemsLogic.Instance.GetItem (itemId);
	}

	/// <summary>
	/// Takes the item out of its slot at once (destroyed at the end of the frame), drops its data
	/// from the save and saves the slot's container.
	/// </summary>
	public void RemoveItem () {
		PlayerBackpack pack = PersistenceData.Instance.SaveData.PlyPack;
		ChestData chestData = itemData as ChestData;
		if (chestData != null) {
			pack.chestsData.Remove (chestData);
		} else {
			pack.itemsData.Remove (itemData);
		}

		BackpackDragAndDropContainer slot = transform.parent != null ? transform.parent.GetComponent<BackpackDragAndDropContainer> () : null;
		transform.SetParent (null);
		Destroy (gameObject);
		if (slot != null) {
			slot.SaveContainer ();
		}
	}

	void Update () {
		// Chests show their timer until it runs out, then the ready icon.
		if (chestSlider != null) {
			float progress = ((ChestData)itemData).GetProgress ();
			chestSlider.value = progress;
			chestSlider.gameObject.SetActive (progress < 1f);
			completeIcon.SetActive (progress >= 1f);
		}
	}
}
