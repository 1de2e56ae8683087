using UnityEngine;

/// <summary>
/// Lays effects on board cells. Each effect is its own object under the cell; the cell keeps a reference to
/// the kinds the board logic asks about (freeze, berserk, life drain, mine, power).
/// </summary>
public class CellEffectManager : MonoBehaviourSingleton<CellEffectManager>
{
	/// <summary>
	/// Adds an effect of type to cell, shows its appearance and returns it; it lasts until removed (every caller
	/// passes playAddEffect true and turns -1). A freeze also marks the cell's square as a frozen place.
	/// </summary>
	public CellEffect AddEffect(CellEffectType type, Cell cell, bool playAddEffect, int turns)
	{
		GameObject go = new GameObject("Effect_" + type);
		CellEffect effect;

		switch (type) {
		case CellEffectType.Freeze:
			effect = cell.freezeEffect = go.AddComponent<CellEffectFreeze>();
			MonoBehaviourSingleton<GameLogic>.Instance.frozenPlaces.Add(new Vector2(cell.X, cell.Y));
			break;
		case CellEffectType.Berserk:
			effect = cell.berserkEffect = go.AddComponent<CellEffectBerserk>();
			break;
		case CellEffectType.LifeDrain:
			effect = cell.lifeDrainEffect = go.AddComponent<CellEffectLifeDrain>();
			break;
		case CellEffectType.Power:
			effect = cell.powerEffect = go.AddComponent<CellEffectPower>();
			break;
		case CellEffectType.Mine:
			effect = cell.mineEffect = go.AddComponent<CellEffect>();
			break;
		default:
			effect = go.AddComponent<CellEffect>();
			break;
		}

		effect.effectType = type;
		effect.Init(cell);
		effect.PlaAddEffect();

		return effect;
	}
}
