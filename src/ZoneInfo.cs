using UnityEngine;

/// <summary>
/// A rectangle of board cells (corners in board coordinates, inclusive) that the generator with the same id blows.
/// </summary>
[System.Serializable]
public class ZoneInfo
{
    public int id;
    public Vector2 topLeft;
    public Vector2 bottomRight;
}
