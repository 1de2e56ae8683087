using UnityEngine;

/// <summary>
/// Frost on a cell: tints the cell icy while it lasts. Added by CellEffectManager (ice boss rings, level
/// data); a lit torch nearby or the end of its turns removes it.
/// </summary>
public class CellEffectFreeze : CellEffect
{
	public Color frostColor = new Color(0.6f, 0.85f, 1f, 1f);
	/// <summary>
	/// Turns left before the frost melts away; -1 lasts until removed.
	/// </summary>
	public int turns = -1;

	public override void PlaAddEffect()
	{
		addedOnCell.SpriteRen.color = frostColor;
	}

	public override void PlayRemoveEffect()
	{
		addedOnCell.SpriteRen.color = Color.white;
	}

	public override void OnEndTurn()
	{
		if (turns > 0 && --turns == 0)
			RemoveEffect();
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
