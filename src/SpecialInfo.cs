/*
 * Pairs a special cell type with a damage type, either defaulted, copied from a CellEffectPower,
 * or given directly.
 */
using UnityEngine;

public class SpecialInfo
{
	public Cell.SPECIALTYPE type;
	public DamageType dmgType;

	public SpecialInfo()
	{
		type = Cell.SPECIALTYPE.NONE;
		dmgType = DamageType.None;
	}

	public SpecialInfo(CellEffectPower powerEffect)
	{
		type = powerEffect.specialType;
		dmgType = powerEffect.damageType;
	}

	public SpecialInfo(Cell.SPECIALTYPE type, DamageType dmgType)
	{
		this.type = type;
		this.dmgType = dmgType;
	}
}
