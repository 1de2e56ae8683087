/// <summary>
/// An item as the game handles it, built by ItemsLogic from its preset.
/// </summary>
public class Item {

	public int Id;
	public string IconName;
	public ItemPreset preset;

	public Item (ItemPreset preset) {
		this.preset = preset;
		Id = preset.id;
		IconName = preset.icon != null ? preset.icon.name : string.Empty;
	}
}
