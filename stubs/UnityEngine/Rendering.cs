// Stand-in for UnityEngine's 2D rendering types: Renderer, SpriteRenderer, Sprite, Texture2D, TextMesh (state only).
namespace UnityEngine
{
	/// <summary>Draws nothing; keeps the sorting order.</summary>
	public class Renderer : Component
	{
		public int sortingOrder;
	}

	/// <summary>Sprite drawer: sprite and colour.</summary>
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	/// <summary>Image asset, a name only; blank placeholders are made by name (Host.CreateSprite, Resources JSON).</summary>
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return CreatePlaceholder(texture.name); }
		internal static Sprite CreatePlaceholder(string name) { return new Sprite { m_Name = name }; }
	}

	/// <summary>2D texture: size only (pixels are not kept); LoadImage reads the size from a PNG header.</summary>
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
			height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
			return true;
		}
	}

	/// <summary>3D text; keeps the text.</summary>
	public class TextMesh : Component
	{
		public string text = "";
	}
}
