using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves the ghost opponent through board cells in order, clearing non-enemy cells it passes and
/// updating the board array at the end.
/// </summary>
public class OpponentBeh : MonoBehaviour
{

	private GameLogic gameLogic;
	private Cell cellOpponent;

	public System.Action<Vector3,float> OnEndMoveAction;
	public System.Action<Vector3> OnMovePointAction;

	float speed;
	float distance;
	bool moving;

	List<Vector3> pointsArry = new List<Vector3>();
	List<Vector2> cellPosArry = new List<Vector2>();
	
	Vector3 fallowPoint = Vector3.zero;
	Vector3 dir = Vector3.zero;

	public List<AnimTurn> animTurnArry = new List<AnimTurn>();


	void Start ()
	{
		gameLogic = MonoBehaviourSingleton<GameLogic>.Instance;
		cellOpponent = GetComponent<Cell>();

	}


	/// <summary>
	/// Expects at least one cell; an empty list throws at pointsArry[0].
	/// </summary>
	public void Move(List<Vector2> cellsToMove)
	{
		
		moving = true;

		speed = Declarations.PLAYER_SPD;

		pointsArry.Clear();
		cellPosArry.Clear();
		for(int i=0;i<cellsToMove.Count;i++)
		{
			cellPosArry.Add(cellsToMove[i]);
			Cell point = gameLogic.getCell((int)cellsToMove[i].x , (int)cellsToMove[i].y);
			pointsArry.Add(point.transform.position);

		}

		// The ghost heads for the first listed cell, so the list should not include its current
		// cell unless a zero-length first leg is wanted.
		fallowPoint = pointsArry[0];

		dir = (fallowPoint - transform.position).normalized;
		distance = (transform.position - fallowPoint).magnitude;


	} 
	
	private void onMiddlePoint()
	{
		Cell middleCell = gameLogic.GetCellByPosition(fallowPoint);
		if(middleCell != null && middleCell.Type != Cell.TYPE.T_ENEMY)
		{
			gameLogic.DestroySilentlyCell(middleCell);
			MonoBehaviourSingleton<SndManager>.Instance.PlayCollectCell();
		}
		if(OnMovePointAction != null) {
			OnMovePointAction(fallowPoint);
		}
	}

	private void onEndPoint()
	{
		// nextCell is dereferenced before its null check, so the end position must hold a cell.
		Cell nextCell = gameLogic.GetCellByPosition(fallowPoint);
		int endX = nextCell.X;
		int endY = nextCell.Y;


		if(nextCell != null && nextCell.Type != Cell.TYPE.T_ENEMY)
		{
			gameLogic.DestroySilentlyCell(nextCell);
			MonoBehaviourSingleton<SndManager>.Instance.PlayCollectCell();
		}

		if(OnEndMoveAction != null) {
			OnEndMoveAction(transform.position, 1);
		}

		// Clears whatever sits in the ghost's old board slot, then moves the ghost reference to
		// the end cell.
		Cell endCell = gameLogic.BoardArr[cellOpponent.X, cellOpponent.Y];
		if(endCell != null && endCell.Type != Cell.TYPE.T_ENEMY) {
			gameLogic.DestroySilentlyCell(endCell);
			MonoBehaviourSingleton<SndManager>.Instance.PlayCollectCell();
		}
		gameLogic.BoardArr[cellOpponent.X, cellOpponent.Y] = null;
		cellOpponent.ChangePos(endX, endY);
		gameLogic.BoardArr[endX, endY] = cellOpponent;

		if(gameLogic.networkGame != null) {
			
			gameLogic.networkGame.EnemyLogic.cell.SetEnemyPos(endX, endY);
			gameLogic.networkGame.EndGhostAction();
			endGhostTurn();
		}
		
	}

	public void StationaryMove()
	{
		if(gameLogic.networkGame != null) {			
			gameLogic.networkGame.EndGhostAction();
			endGhostTurn();
		}
	}

	private void endGhostTurn() 
	{

		//remove finished anims
		for (int i=animTurnArry.Count -1; i >=0; i--) {
			animTurnArry[i].Turn--;
			if (animTurnArry[i].Turn <= 0) {
				if(animTurnArry[i].Name == "BK") {
					//remove effect
					if(gameLogic.networkGame.EnemyLogic.cell.berserkEffect != null)
					{
						gameLogic.networkGame.EnemyLogic.cell.berserkEffect.RemoveEffect();
					}
				}
				else if(animTurnArry[i].Name == "LD") {
					//remove effect
					if(gameLogic.networkGame.EnemyLogic.cell.lifeDrainEffect != null)
					{
						gameLogic.networkGame.EnemyLogic.cell.lifeDrainEffect.RemoveEffect();
					}
				}
				animTurnArry.RemoveAt(i);
			}
		}
	}

	public void AddAnimTurn(string name, int turn) {
		animTurnArry.Add(new AnimTurn(name, turn));
	}



	void Update ()
	{
#if UNITY_EDITOR
		if(Input.GetKeyDown(KeyCode.X))
		{

			List<Vector2> moveCellSelected = new List<Vector2>();
			moveCellSelected.Add (new Vector2 (8, 4));
			moveCellSelected.Add (new Vector2 (7, 4));
			moveCellSelected.Add (new Vector2 (7, 3));
			moveCellSelected.Add (new Vector2 (6, 2));

			Move (moveCellSelected);
		}
#endif


		if(!moving)
		{
			return;
		}
		
		Vector3 dirS = Time.deltaTime * speed * dir;
		
		distance -= dirS.magnitude;
		
		Vector3 tPos = transform.position;
		tPos += dirS;
		transform.position = tPos;
		
		// Overshoot is carried to the next leg: e.g. if 0.2 units too far, the ghost starts 0.2
		// units back along the new direction, which keeps total speed steady across corners.
		if(distance <= 0)
		{
			if(pointsArry.Count > 0) {
				pointsArry.RemoveAt(0);
			}

			if(pointsArry.Count == 0)
			{
				transform.position = fallowPoint;

				onEndPoint();
	
				moving = false;
				
			}
			else
			{				
				onMiddlePoint();
				
				transform.position = fallowPoint;

				dir = (pointsArry[0] - transform.position).normalized;
				
				Vector3 newStartPos = transform.position;
				// distance is negative or zero here, so -distance is the overshoot length.
				newStartPos += dir * -distance;
				transform.position = newStartPos;

				fallowPoint = pointsArry[0];

				dir = (fallowPoint - transform.position).normalized;
				distance = (transform.position - fallowPoint).magnitude;

			}

		} 
	}



	
	

}

public class AnimTurn {

	public string Name = string.Empty;
	public int Turn = 3;

	public AnimTurn(string n, int t) {
		Name = n;
		Turn = t;
	}
}
