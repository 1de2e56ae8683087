using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sprites of the board cells by cell type and id, plus loose sprites looked up by name (loaded from
/// Resources/SpriteSets/Gems/SprGemsSet).
/// </summary>
[CreateAssetMenu]
public class SprGemsSet : ScriptableObject
{
    [System.Serializable]
    public class CellSprite
    {
        public Cell.TYPE type;
        // -1 is the type's default sprite.
        public int id = -1;
        public Sprite sprite;
    }

    public List<CellSprite> cellSprites = new List<CellSprite>();
    public List<Sprite> sprites = new List<Sprite>();

    /// <summary>
    /// The sprite of that type and id, or the type's default (id -1) when no entry has the id.
    /// </summary>
    public Sprite GetSprite(Cell.TYPE type, int id)
    {
        CellSprite found = cellSprites.Find(c => c.type == type && c.id == id);
        if (found == null)
            found = cellSprites.Find(c => c.type == type && c.id == -1);
        return found != null ? found.sprite : null;
    }

    public Sprite GetSprite(string spriteName)
    {
        return sprites.Find(s => s.name == spriteName);
    }
}
