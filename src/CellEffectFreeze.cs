using UnityEngine;

/// <summary>
/// Frost on a cell: tints the cell icy while it lasts. Added by CellEffectManager (ice boss rings, level
/// data); it lasts until removed, e.g. by a lit torch nearby.
/// </summary>
public class CellEffectFreeze : CellEffect
{
	public Color frostColor = new Color(0.6f, 0.85f, 1f, 1f);

	public override void PlaAddEffect()
	{
		addedOnCell.SpriteRen.color = frostColor;
	}

	public override void PlayRemoveEffect()
	{
		addedOnCell.SpriteRen.color = Color.white;
	}

	/// <summary>
	/// Clears the cell's freezeEffect, thaws its colour and removes the effect.
	/// </summary>
	public void RemoveEffect()
	{
		if (addedOnCell.freezeEffect == this)
			addedOnCell.freezeEffect = null;
		PlayRemoveEffect();
		Remove();
	}
}
