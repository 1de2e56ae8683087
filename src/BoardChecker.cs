using UnityEngine;

/// <summary>
/// Checks every cell of the board for wrong calculations.
/// If a cell has a wrong calculation, an error is displayed on the console
/// saying which cell it is and where it is on the board.
/// </summary>
public class BoardChecker : MonoBehaviourSingleton<BoardChecker> 
{
	public GameLogic GameLogic;

	
	/// <summary>
	/// break leaves only the inner loop, so at most one error is logged per x column. Null cells
	/// are skipped.
	/// </summary>
	public void CheckBoardOnDoNothing()
	{
		for (int x = 0; x < GameLogic.BoardArr.GetLength(0); x++) 
		{
			for (int y = 0; y < GameLogic.BoardArr.GetLength(1); y++) 
			{
				Cell cell = GameLogic.BoardArr[x, y];
				
				if(!cell)continue;

				if(cell.CheckCorrectness(x, y) == false)
				{
					Debug.LogError("Check Error: Wrong Cell: " + cell.ToString() + "   x: " + x + " y: " + y );

					break;
				}
			}
		}
	}
}
