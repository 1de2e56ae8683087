using UnityEngine;

/// <summary>
/// Small shared helpers: values blended by screen aspect, board-to-world positions, enemy sizes, item shop
/// prices, buttons, chest ids, diamond packs and coloured logging.
/// </summary>
public static class Helpers
{
	const float ASPECT_16x9 = 16f / 9f;
	const float ASPECT_4x3 = 4f / 3f;

	/// <summary>
	/// 0 on a 16:9 (or wider) screen, 1 on a 4:3 (or narrower) one, in between otherwise; orientation free.
	/// </summary>
	static float AspectFactor()
	{
		float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		return Mathf.Clamp01((ASPECT_16x9 - aspect) / (ASPECT_16x9 - ASPECT_4x3));
	}

	public static float LerpValuesByAspects(float value16x9, float value4x3)
	{
		return Mathf.Lerp(value16x9, value4x3, AspectFactor());
	}

	public static Vector3 LerpVectorByAspects(Vector3 value16x9, Vector3 value4x3)
	{
		return Vector3.Lerp(value16x9, value4x3, AspectFactor());
	}

	/// <summary>
	/// World position of board cell (x, y): columns run right and rows down from GameLogic.FIELD_ANCHOR.
	/// </summary>
	public static Vector3 BoardToWorldPos(Vector2 boardPos)
	{
		return GameLogic.FIELD_ANCHOR + new Vector3(boardPos.x * Declarations.WIDTH_CELL, -boardPos.y * Declarations.WIDTH_CELL, 0f);
	}

	/// <summary>
	/// Size in cells of an enemy type (E_1x1, E_2x2, E_3x3), grown by add on both axes.
	/// </summary>
	public static Vector2 GetEnemySize(ENEMY_TYPE type, float add)
	{
		float size = (int)type + 1 + add;
		return new Vector2(size, size);
	}

	public static int GetItemRarity(ItemPreset preset)
	{
		return preset.rarity;
	}

	/// <summary>
	/// Price of the first copy in the timed item shop; grows with the item's required level.
	/// </summary>
	public static int GetItemBaseShopPrice(int levelReq)
	{
		return 2 * Mathf.Max(1, levelReq);
	}

	public static void SetButton(UIButton button, bool enabled)
	{
		button.isEnabled = enabled;
	}

	/// <summary>
	/// Chest item ids are 70000..70006.
	/// </summary>
	public static bool IsChest(int itemId)
	{
		return itemId >= 70000 && itemId <= 70006;
	}

	public static int GetDiamondsAmount(Declarations.DiamondsType type)
	{
		switch (type) {
		case Declarations.DiamondsType.Diamonds_1:
			return Declarations.DIAMONDS_1;
		case Declarations.DiamondsType.Diamonds_2:
			return Declarations.DIAMONDS_2;
		default:
			return Declarations.DIAMONDS_3;
		}
	}

	public static void Log(string message, Color color)
	{
		string hex = string.Format("{0:X2}{1:X2}{2:X2}", Mathf.RoundToInt(color.r * 255f), Mathf.RoundToInt(color.g * 255f), Mathf.RoundToInt(color.b * 255f));
		Debug.Log("<color=#" + hex + ">" + message + "</color>");
	}
}
