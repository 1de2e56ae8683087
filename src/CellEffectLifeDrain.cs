/// <summary>
/// Life drain on an enemy's cell (the ghost opponent's "LD" turns); removed when its turns run out.
/// </summary>
public class CellEffectLifeDrain : CellEffect
{
	/// <summary>
	/// Clears the cell's lifeDrainEffect and removes the effect.
	/// </summary>
	public void RemoveEffect()
	{
		if (addedOnCell.lifeDrainEffect == this)
			addedOnCell.lifeDrainEffect = null;
		PlayRemoveEffect();
		Remove();
	}
}
