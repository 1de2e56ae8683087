/// <summary>
/// Makes a gem a special one: which special it fires and with what damage element (read by SpecialInfo).
/// </summary>
public class CellEffectPower : CellEffect
{
	public Cell.SPECIALTYPE specialType = Cell.SPECIALTYPE.BOMB;
	public DamageType damageType = DamageType.None;

	/// <summary>
	/// Clears the cell's powerEffect, so the gem is a plain one again, and removes the effect.
	/// </summary>
	public void RemoveEffect()
	{
		if (addedOnCell.powerEffect == this)
			addedOnCell.powerEffect = null;
		PlayRemoveEffect();
		Remove();
	}
}
