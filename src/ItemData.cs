/// <summary>
/// Saved state of one placed item: which container and slot holds it, its level and the copies
/// gathered towards the next level. Kept in PlyPack.itemsData.
/// </summary>
[System.Serializable]
public class ItemData {

	public int itemId;
	public int slotId;
	public int level;
	public int itemCount;
	public BackpackDragAndDropContainer.CONTAINER_TYPE containerType;

	public ItemData () {
	}

	public ItemData (int itemId, int slotId, int level, BackpackDragAndDropContainer.CONTAINER_TYPE containerType) {
		this.itemId = itemId;
		this.slotId = slotId;
		this.level = level;
		this.containerType = containerType;
	}
}
