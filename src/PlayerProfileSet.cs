using UnityEngine;

/// <summary>
/// Hero portraits by hero id in two sizes. Loaded from Resources/SpriteSets/PlayerProfileSet.
/// </summary>
[CreateAssetMenu]
public class PlayerProfileSet : ScriptableObject {

	public Sprite[] spritesMedium;
	public Sprite[] spritesBig;

	/// <summary>
	/// size 1 medium, 2 big.
	/// </summary>
	public Sprite GetSpriteId (int id, int size) {
		if (size == 1) {
			return spritesMedium [id];
		}
		return spritesBig [id];
	}
}
