/// <summary>
/// Enemy skill kinds None, WebCells and SpawnChildren, valued 0 to 2.
/// </summary>
public enum EnemySkillTypes
{
    None,
    WebCells,
    SpawnChildren
}
