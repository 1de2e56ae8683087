/*
 * Hides distant chests, diamonds and doors on the board behind pooled child sprites. CoverBoard
 * scans every board cell against a box around the player's cell and passes each qualifying cell
 * outside it to initCell, which reuses the next child in order. Remove destroys the whole cover
 * object.
 */
using UnityEngine;

public class BoardCover : MonoBehaviour {

	public Sprite[] SpriteCellTab;

	public void CoverBoard(GameLogic gameLogic, int playerX, int playerY)
	{
		// Half the camera's visible cell count, truncated. A width count of 9 gives 4, so cells up
		// to 4 columns from the player count as in view and stay uncovered.
		int maxCellCntX = (int)(Camera.main.GetComponent<CamareLogic>().CamCellsWidthCnt / 2.0f);
		int maxCellCntY = (int)(Camera.main.GetComponent<CamareLogic>().CamCellsHeightCnt / 2.0f);

		int cnt = 0;
		for (int i = 0; i < gameLogic.BoardArr.GetLength(0); i++)
		{
			for (int j = 0; j < gameLogic.BoardArr.GetLength(1); j++)
			{
				if (gameLogic.BoardArr[i, j] != null)
				{
					Cell c = (Cell)gameLogic.BoardArr[i, j];

					if (Mathf.Abs(playerX - c.X) <= maxCellCntX && Mathf.Abs(playerY - c.Y) <= maxCellCntY)
						continue;

					if (c.Type == Cell.TYPE.T_CHEST || c.Type == Cell.TYPE.T_DIAMOND || c.Type == Cell.TYPE.T_DOOR)
					{
						// change distant object with cover
						this.initCell(c.transform, cnt++);
					}
				}
			}
		}
	}

	void initCell(Transform trans, int index)
	{
        // Covers are used in order; once there are more distant objects than children, the extra
        // objects get no cover.
        Transform cover = index < this.transform.childCount ? this.transform.GetChild(index) : null;
        if (cover == null)
            return;

		cover.position = trans.position;
		cover.gameObject.SetActive (true);
		
		cover.GetComponent<SpriteRenderer> ().sprite = this.SpriteCellTab [Random.Range(0, this.SpriteCellTab.Length)];
	}

	public void Remove()
	{
		Destroy(this.gameObject);
	}
}
