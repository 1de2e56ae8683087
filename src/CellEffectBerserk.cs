/// <summary>
/// Berserk rage on an enemy's cell (the ghost opponent's "BK" turns); removed when its turns run out.
/// </summary>
public class CellEffectBerserk : CellEffect
{
	/// <summary>
	/// Clears the cell's berserkEffect and removes the effect.
	/// </summary>
	public void RemoveEffect()
	{
		if (addedOnCell.berserkEffect == this)
			addedOnCell.berserkEffect = null;
		PlayRemoveEffect();
		Remove();
	}
}
