// Stands in for NGUI's UIButton: a clickable button that can be switched off and shows a sprite.
using UnityEngine;

/// <summary>
/// A button is enabled while its collider (or, without one, the component) is enabled. Its normal
/// sprite is shown on the UI2DSprite of its GameObject.
/// </summary>
public class UIButton : MonoBehaviour
{
	Sprite mNormalSprite2D;

	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return col == null || col.enabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			else enabled = value;
		}
	}

	public Sprite normalSprite2D
	{
		get { return mNormalSprite2D; }
		set
		{
			mNormalSprite2D = value;
			UI2DSprite sprite = GetComponent<UI2DSprite>();
			if (sprite != null) sprite.sprite2D = value;
		}
	}
}
