using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every enemy preset, in bestiary order. Loaded from Resources/EnemyPresetsManager.
/// </summary>
[CreateAssetMenu]
public class EnemyPresetsManager : ScriptableObject {

	public List<EnemyPreset> enemyPresets = new List<EnemyPreset> ();

	/// <summary>
	/// Returns null for an unknown id.
	/// </summary>
	public EnemyPreset GetPreset (int id) {
		return enemyPresets.Find (it => it.id == id);
	}
}
