/// <summary>
/// Enemy body size on the board: an enemy of type E_nxn covers an n by n block of cells whose top-left cell
/// is its position. EnemyBeh.EnemyType holds the value as an int.
/// </summary>
public enum ENEMY_TYPE
{
	E_1x1 = 0,
	E_2x2 = 1,
	E_3x3 = 2,
}
