using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The heroes the tavern sells, in shop order. Loaded from Resources/PlayerStatsSO.
/// </summary>
[CreateAssetMenu]
public class PlayerStatsSO : ScriptableObject {

	public List<HeroInfo> heroInfos = new List<HeroInfo> ();
}
