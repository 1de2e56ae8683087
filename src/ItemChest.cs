/// <summary>
/// A chest item: it can be opened once its timer of seconds has run out.
/// </summary>
public class ItemChest : Item {

	public int seconds;

	public ItemChest (ItemPreset preset) : base (preset) {
		seconds = preset.seconds;
	}
}
