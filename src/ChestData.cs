using System;

/// <summary>
/// Saved state of a placed chest, with its opening timer. Kept in PlyPack.chestsData.
/// </summary>
[Serializable]
public class ChestData : ItemData {

	public int seconds;
	/// <summary>
	/// UTC ticks when the timer started.
	/// </summary>
	public long startTicks;

	public ChestData () {
	}

	public ChestData (int itemId, int slotId, int level, int seconds, BackpackDragAndDropContainer.CONTAINER_TYPE containerType)
		: base (itemId, slotId, level, containerType) {
		this.seconds = seconds;
		startTicks = DateTime.UtcNow.Ticks;
	}

	/// <summary>
	/// Share of the opening time already passed, from 0 to 1.
	/// </summary>
	public float GetProgress () {
		if (seconds <= 0) {
			return 1f;
		}
		double passed = TimeSpan.FromTicks (DateTime.UtcNow.Ticks - startTicks).TotalSeconds;
		return (float)Math.Min (1.0, passed / seconds);
	}
}
