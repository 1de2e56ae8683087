/*
 * Handles camera sizing and scripted camera moves. EnterNormalProperties bundles the zoom curve
 * and time with brightness, saturation, contrast and tint for the BSC image effect. Awake picks
 * the orthographic size and X offsets by aspect ratio and counts the cells that fit on screen.
 * EnterNormalLevelAnim frames the board and Do_Zoom glides to the player. EnterBossLevelAnim drops
 * the boss in, ripples nearby cells through Do_Boing and returns to the player. Both level
 * animations invoke onFinish when they end.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnterNormalProperties
{
	public AnimationCurve zoomCurve;

	[Header("Shader Properties")]
	public BSC_ImageEffect bscEffect;
	public float zoomTime = 1f;
	public float brightnessAmount = 1.0f;
	public float saturationAmount = 1.0f;
	public float contrastAmount = 1.0f;
	public Color color = Color.white;

	/// <summary>
	/// Pushes the four values to the effect; this file calls it before starting a colour
	/// transition.
	/// </summary>
	public void SetBSCProperties()
	{
		bscEffect.SetProperties(brightnessAmount, saturationAmount, contrastAmount, color);
	}
}

public class CamareLogic : MonoBehaviour 
{
	public float size_16x9;
	public float size_4x3;
	/// <summary>
	/// Aspect-blended size chosen in Awake; every animation here ends by returning the camera to
	/// it.
	/// </summary>
	public float usedSize;

	public AnimationCurve jumpCurve;
    public AnimationCurve boingCurve;

	private CameraShake shakeCam;

	[HideInInspector]
	public int CamCellsWidthCnt = 0;
	[HideInInspector]
	public int CamCellsHeightCnt = 0;

	[HideInInspector]
	public static float OffsetCamX = 0;
	[HideInInspector]
	public float OffsetX_16x9 = -0.31072f;
	[HideInInspector]
	public float OffsetX_4x3 = -0.73078f;

	public EnterNormalProperties enterNormalProperties = new EnterNormalProperties();

	private void Awake()
	{
		shakeCam = transform.parent.GetComponent<CameraShake>();

		OffsetCamX = Helpers.LerpValuesByAspects(OffsetX_16x9, OffsetX_4x3);
		Declarations.CAM_OFFSET_X = Helpers.LerpValuesByAspects(Declarations.CAM_OFFSET_X_16x9, Declarations.CAM_OFFSET_X_4x3);

		usedSize = Helpers.LerpValuesByAspects(size_16x9, size_4x3);
		Camera.main.orthographicSize = usedSize;

		Vector3 min = Camera.main.ScreenToWorldPoint(Vector3.zero);
		Vector3 max = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));

		// Truncation drops partial cells and +1 adds one back. Example: 12 units visible, offset
		// -0.31, cell width 1 gives (12 + 0.31) / 1 = 12.31, truncated to 12, plus 1 = 13.
		CamCellsWidthCnt  = (int)((max.x - min.x - OffsetCamX) / Declarations.WIDTH_CELL) + 1;
		CamCellsHeightCnt = (int)((max.y - min.y 			 ) / Declarations.WIDTH_CELL) + 1;
	}

	private void Start () 
	{
	
	}
///////////////////////////////////////////////////////////////////////
// BOARD PREVIEW
///////////////////////////////////////////////////////////////////////
	public void CamMapPreview(bool value)
	{
		// True switches to the preview colour settings and false returns to normal, each over 0.2
		// s.
		if(value)
		{		
			enterNormalProperties.SetBSCProperties();
			enterNormalProperties.bscEffect.PlayBackToColor(0.2f);
		}
		else
		{
			enterNormalProperties.bscEffect.PlayBackToNormal(0.2f);
		}
	}

///////////////////////////////////////////////////////////////////////
// CAMERA ENTER
///////////////////////////////////////////////////////////////////////
	public void EnterNormalLevelAnim(Action onFinish)
	{
		Cell topLeft = MonoBehaviourSingleton<GameLogic>.Instance.BoardArr[0, 0];
		Cell botRight = MonoBehaviourSingleton<GameLogic>.Instance.BoardArr[GameLogic.width - 1, GameLogic.height - 1];
		float width = botRight.transform.position.x - topLeft.transform.position.x;
		float height = topLeft.transform.position.y - botRight.transform.position.y;
		
		// Takes the larger of the two board extents so the whole board fits. For extents 8 and 10,
		// size = 10 * 0.6 + 2 = 8.
		float smaller = (height > width) ? height : width;
		
		Camera.main.orthographicSize = smaller * 0.6f + 2f;

		enterNormalProperties.SetBSCProperties();

		StartCoroutine("Do_Zoom", onFinish);
	}

	
/////////////////////////////////////////////////

	private IEnumerator Do_Zoom(Action onFinish)
	{
		// The camera starts at the midpoint between board position (0,0) and (width,height).
		Vector3 pos1 = Helpers.BoardToWorldPos(new Vector2(0, 0));
		Vector3 pos2 = Helpers.BoardToWorldPos(new Vector2(MonoBehaviourSingleton<GameLogic>.Instance.BoardArr.GetLength(0), MonoBehaviourSingleton<GameLogic>.Instance.BoardArr.GetLength(1)));
		pos1.z = pos2.z = Camera.main.transform.position.z;	
		Vector3 startPos = Vector3.Lerp(pos1, pos2, 0.5f);
		
		Camera.main.transform.position = startPos;

		
		yield return null;

		Vector3 endPos = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.transform.position;						
		// The player target is shifted by the same aspect-based X offset used by the boss intro.
		endPos.x -= OffsetCamX;
		endPos.z = Camera.main.transform.position.z;

		float startZoom = Camera.main.orthographicSize;


		yield return new WaitForSeconds(0.5f);
		

		float t = 0;

		enterNormalProperties.bscEffect.PlayBackToNormal(enterNormalProperties.zoomTime);

		while(true)
		{			
			// t reaches 1 after zoomTime seconds, and f from the curve blends both size and
			// position. Only the size is snapped at the end; the position keeps its last blended
			// value.
			t += (Time.deltaTime / enterNormalProperties.zoomTime);
			float f = enterNormalProperties.zoomCurve.Evaluate(t);							
			Camera.main.orthographicSize = usedSize * f + startZoom * (1f - f);			
			Camera.main.transform.position = endPos * f + startPos * (1f - f);					
			
			if(t >= 1f)
			{
				Camera.main.orthographicSize = usedSize;

				break;
			}
			
			yield return null;
		}

        if (onFinish != null) onFinish();
	}


///////////////////////////////////////////////////////////////////////
// BOSS BATTLE ENTER
///////////////////////////////////////////////////////////////////////
	public void EnterBossLevelAnim(GameObject boss, Action onFinish)
	{
		// Hidden until Do_BossEnter positions it and turns it back on.
		boss.SetActive(false);

		StartCoroutine(Do_BossEnter(boss, onFinish));
	}

	private IEnumerator Do_BossEnter(GameObject boss, Action onFinish)
	{
		EnemyBeh enemy = boss.GetComponent<EnemyBeh>();

		// The original sorting orders are saved so the end of the coroutine can restore them.
		// Meanwhile the boss and its level renderers draw 200 or more above the board.
		int bossOrderLayer = enemy.cell.SpriteRen.sortingOrder;
		int levelOrderLayer = enemy.cell.Level.GetComponent<SpriteRenderer>().sortingOrder;

		SpriteRenderer bossSR = enemy.cell.SpriteRen;
		bossSR.sortingOrder = bossSR.sortingOrder + 200;

		Renderer[] srs = enemy.cell.Level.GetComponentsInChildren<Renderer>();
		foreach (Renderer sr in srs) sr.sortingOrder += 201;

		Cell enemyCell = enemy.GetComponent<Cell>();

		Vector2 size = Helpers.GetEnemySize((ENEMY_TYPE)enemy.EnemyType, 0f);
		Vector2 enemyPos = enemy.GetPos();
		Camera cam = Camera.main;
		cam.orthographicSize = usedSize * 1f;

		Transform camTransf = cam.transform;
		Transform bossTransf = boss.transform;
		
		yield return null;

		enterNormalProperties.bscEffect.PlayBackToNormal(2f);

		Vector3 playerPos = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.transform.position;						
		playerPos.z = camTransf.position.z;
		playerPos.z -= Declarations.CAM_OFFSET_X;
		playerPos.x -= OffsetCamX;

		// With a zero offset, the start equals the base position, so dist is 0 and the sine arc
		// adds no height. The boss only shrinks from scale 2 to 1 over 1.5 s.
		Vector3 bossOff = new Vector3(0f, 0f, 0f);
		Vector3 camPos = camTransf.position;

		Vector3 bossBasePos = bossTransf.position;
		bossTransf.position = bossBasePos + bossOff;

		boss.SetActive(true);

		Vector3 bossStartPos = bossTransf.position;		
		
		float t = 0;
		float duration = 1.5f;
		
		float distSQ = (bossStartPos - bossBasePos).sqrMagnitude;
		float dist   = Mathf.Sqrt(distSQ);
		
		float camSizeNow = cam.orthographicSize;

		Vector3 bossScale = Vector3.one * 2f;
		bossTransf.localScale = bossScale;

		while(t < 1f)
		{
			t += (Time.deltaTime / duration);
			float f = jumpCurve.Evaluate(t);				
			
			Vector3 newPos = Vector3.Lerp(bossStartPos, bossBasePos, f);
			
			bossTransf.position = newPos + new Vector3(0f, dist * 0.2f * Mathf.Sin(Mathf.PI * f), 0f);

			distSQ = (bossTransf.position - bossBasePos).sqrMagnitude;

			bossTransf.localScale = Vector3.Lerp(bossScale, Vector3.one, f);
					
			// Lerping by deltaTime * 3 each frame eases the camera toward the boss and the size
			// toward camSizeNow + 3, without ever arriving exactly.
			if(t > 0.01f)
			{
				Vector3 camToPos = bossTransf.position;
				camToPos.z = camTransf.position.z;
				
				camTransf.position = Vector3.Lerp(camTransf.position, camToPos, Time.deltaTime * 3f);

				cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, camSizeNow + 3f, Time.deltaTime * 3f);
			}				
				
			yield return null;
		}
			
		bossTransf.position = bossBasePos;

		MonoBehaviourSingleton<ParticleManager>.Instance.PlayParticle(ParticleManager.TYPE.Boss_Dust, bossBasePos, 6f);

		float maxDist = 15f;
		
		// Gathers cells around the enemy, excluding holes, the enemy's own cell and any cell more
		// than 15 units away. Distances are compared squared, so no square root is taken.
		List<Cell> cells = MonoBehaviourSingleton<GameLogic>.Instance.GetCellsAroundEnemy(
			(int)enemyPos.x, 
			(int)enemyPos.y, 
			5,
			(int)size.x, 
			(c) =>{
			if(c && c.Type != Cell.TYPE.T_HOLE && c != enemyCell) 
			{
				Vector3 difVec = (bossTransf.position - c.transform.position);	
				float dif = difVec.sqrMagnitude;
				if (dif < maxDist*maxDist) return true;
			}
			return false;
		});

		StartCoroutine(Do_Boing(bossTransf, 0f, -0.5f, 0.25f));
		
		// Nearest first, so cells[0] and the last cell give the ripple's start and end distances.
		cells.Sort((a,b)=>{
			Vector3 dif = a.transform.position - bossBasePos;
			return dif.sqrMagnitude.CompareTo((b.transform.position - bossBasePos).sqrMagnitude);
		});
		
		float startDist = (cells[0].transform.position - bossBasePos).magnitude;
		float endDist = (cells[cells.Count-1].transform.position - bossBasePos).magnitude;
		float distDiff = (endDist - startDist);
		
		float distGrow = startDist;

		while(cells.Count > 0)
		{
			Vector3 camToPos = bossTransf.position;
			camToPos.z = camTransf.position.z;
			
			camTransf.position = Vector3.Lerp(camTransf.position, camToPos, Time.deltaTime * 4);

			cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, camSizeNow + 3f, Time.deltaTime * 2f);
			
			// The ring grows 10 units per second. Each cell it passes bounces once with height 2.5
			// * size1², where size1 falls from 1 at the nearest cell to 0 at the farthest. For
			// start 2, end 12, ring 7: size1 = 1 - 5/10 = 0.5, height 0.625.
			distGrow += Time.deltaTime * 10;
			
			// Walking backwards lets RemoveAt drop entries without skipping the next one.
			for (int i = cells.Count-1; i >= 0; i--) 
			{
				Transform cellTransf = cells[i].transform;
				Vector3 difVec = bossTransf.position - cellTransf.position;		
				float dif = difVec.sqrMagnitude;
				
				if(distGrow*distGrow > dif)
				{			
					float size1 = Mathf.Clamp01(1f - (distGrow - startDist) / distDiff);
					StartCoroutine(Do_Boing(cellTransf, 0f, 2.5f * size1*size1, 0.25f));
					
					cells.RemoveAt(i);
				}
			}
			
			yield return null;
		}

		// Only enemy id 62 runs the extra sequence. The camera visits the first zone's generator,
		// pans to the zone centre, plays thunder, then blows the generators.
		if(enemy.id == 62)
		{
			ZoneInfo zone = MonoBehaviourSingleton<GameLogic>.Instance.generatorManager.zones[0];
			GeneratorBeh generator = MonoBehaviourSingleton<GameLogic>.Instance.generatorManager.FindGenerator(zone.id);
			
			generator.SetLevel(3, 0.25f);
			
			t = 0;
			
			camPos = camTransf.position;
			float camSizeOld = cam.orthographicSize;
			Vector3 generatorPos = generator.cell.transform.position;
			generatorPos.z = camPos.z;
			
			while(t < 1f)
			{
				t += Time.deltaTime * 1f;
				float f = enterNormalProperties.zoomCurve.Evaluate(t);				
				
				camTransf.position = Vector3.Lerp(camPos, generatorPos, f);
				
				cam.orthographicSize = Mathf.Lerp(camSizeOld, usedSize, f);
				
				yield return null;
			}	
			
			camTransf.position = generatorPos;
			cam.orthographicSize = usedSize;
			
			Vector3 targetPos = (Helpers.BoardToWorldPos(zone.topLeft) + Helpers.BoardToWorldPos(zone.bottomRight)) * 0.5f;
			targetPos.z = camTransf.position.z;
			
			yield return new WaitForSeconds(1f);
			
			t = 0;
			
			camPos = camTransf.position;
			
			while(t < 1f)
			{
				t += Time.deltaTime * 1f;
				float f = enterNormalProperties.zoomCurve.Evaluate(t);				
				
				camTransf.position = Vector3.Lerp(camPos, targetPos, f);
				
				cam.orthographicSize = Mathf.Lerp(usedSize, camSizeOld, f);
				
				yield return null;
			}	
			
			
			yield return new WaitForSeconds(0.25f);
			
			MonoBehaviourSingleton<GameLogic>.Instance.rain.PlayThunder();	
			generator.SetLevel(3, 0.25f);
			
			yield return new WaitForSeconds(1f);
			
			MonoBehaviourSingleton<GameLogic>.Instance.generatorManager.BlowGenerators(true, false);
			
			
			yield return new WaitForSeconds(1.25f);
			
			MonoBehaviourSingleton<GameLogic>.Instance.generatorManager.SetIsBlowing(false);
		}
		
		
		// Follows the boss for two more seconds before heading back.
		float waitTime = 2f;
		while(waitTime > 0)
		{
			Vector3 camToPos = bossTransf.position;
			camToPos.z = camTransf.position.z;
			
			camTransf.position = Vector3.Lerp(camTransf.position, camToPos, Time.deltaTime * 3f);

			waitTime -= Time.deltaTime;
			yield return null;
		}
		
		t = 0;
		
		camPos = camTransf.position;
		
		float camSize = cam.orthographicSize;
		
		while(t < 1f)
		{
			// Advancing t by twice deltaTime makes this return to the player and usedSize last
			// half a second.
			t += Time.deltaTime * 2f;
			float f = enterNormalProperties.zoomCurve.Evaluate(t);				
			
			camTransf.position = Vector3.Lerp(camPos, playerPos, f);
			
			cam.orthographicSize = Mathf.Lerp(camSize, usedSize, f);
			
			yield return null;
		}
		
		camTransf.position = playerPos;
		
		cam.orthographicSize = usedSize;
		
		yield return null;
		
		// onFinish runs before the sorting orders are restored. The level renderers then get
		// consecutive orders starting at the level sprite's original order.
		if(onFinish != null) onFinish();

		enemy.cell.SpriteRen.sortingOrder = bossOrderLayer;

		for(int i=0;i<srs.Length;i++)
		{
			srs[i].sortingOrder = levelOrderLayer + i;
		}

	}

	/// <summary>
	/// Waits, then offsets the transform by size along up, scaled by the curve, over duration
	/// seconds. It ends at base plus the curve's final value times the offset. A negative size, as
	/// used for the boss, pushes it down.
	/// </summary>
	private IEnumerator Do_Boing(Transform transf, float wait, float size, float duration)
	{
		yield return new WaitForSeconds(wait);
		
		Vector3 basePos = transf.position;
		Vector3 offset = Vector3.up*(size);
		
		float t = 0;
		
		while(t < 1f)
		{
			t += Time.deltaTime / duration;
			float f = boingCurve.Evaluate(t);				
			
			transf.position = basePos + offset * f;
			
			yield return null;
		}
	}

	/// <summary>
	/// Forwards the shake level to the CameraShake on the parent.
	/// </summary>
	public void Shake(int level)
	{
		shakeCam.StartShake(level);
	}

}
