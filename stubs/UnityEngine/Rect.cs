// Stand-in for UnityEngine.Rect.
using System;

namespace UnityEngine
{
	/// <summary>Axis-aligned rectangle; the game only builds one to pass to Sprite.Create, which does not read it, so it keeps no values.</summary>
	[Serializable]
	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}
}
