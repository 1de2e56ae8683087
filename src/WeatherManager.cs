/*
 * Runs the board's environment events. In a desert environment a tornado sprite sweeps right to
 * left across the view, shaking the camera; once it passes the camera centre, it swaps the
 * positions of eligible cells around the player. In the ice boss dungeon a freeze creeps inward
 * from the board's outer columns and rows one step per trigger, and the first time it does so with
 * a guided camera tour. Callers ask IsEnviroBreak whether an event fires this time and then call
 * DoBreak. Each finished event hands control back by setting gameLogic.State to ST_DONOTHING.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.Security.Policy;

public class WeatherManager : MonoBehaviour
{
    /// <summary>
    /// Update acts only on WT_TORNADO; WT_INDALID is the idle state, which StartFreez also sets.
    /// </summary>
    enum WTYPE
    {
        WT_INDALID = 0,
        WT_TORNADO = 1,
    }

    private WTYPE wType = WTYPE.WT_INDALID;
    /// <summary>
    /// IsEnviroBreak fires nothing until toursCnt is above these thresholds, so the desert needs at
    /// least four calls and the ice boss world three.
    /// </summary>
    private int minToursTornado = 3, minToursIceLake = 2;
    /// <summary>
    /// Incremented on every IsEnviroBreak call and reset to 0 whenever an event fires; Start seeds
    /// it with 4 on ice boards.
    /// </summary>
    private int toursCnt;

    private GameLogic gameLogic;
    /// <summary>
    /// Cells picked for the current tornado shuffle, rebuilt by prepareToShuffle; addToProperList
    /// keeps it free of duplicates.
    /// </summary>
    private List<Cell> cellActiveArry = new List<Cell>();
    private CamareLogic myCamera;
    private CenterCamera centerCamera;

    public GameObject Tornado;
    /// <summary>
    /// Set once the tornado crosses the camera centre so the shuffle runs once per sweep;
    /// StartTornado clears it.
    /// </summary>
    private bool action;
    /// <summary>
    /// Leftward speed in world units per second; for example, with a camWidth of 20 the sweep
    /// covers 32 units and lasts about 2.1 s.
    /// </summary>
    private float tornadoSpd = 15f;

    /// <summary>
    /// Tornado scales for wide and for 4:3 screens, combined by Helpers.LerpValuesByAspects in
    /// Start.
    /// </summary>
    public float TornadoScale_16x9 = 1.5f;
    public float TornadoScale_4x3 = 1.2f;
    /// <summary>
    /// Visible world width from refreshCam; it sets the tornado's start and end x and the shuffle
    /// range.
    /// </summary>
    private float camWidth;

    // freez
    private int iN = -1, iS = -1, iE = -1, iW = -1;
    /// <summary>
    /// iE and iW are the lowest and highest occupied column, and iN and iS the lowest and highest
    /// occupied row, as found by findFreezBorder; each StartFreez moves all four one step inward.
    /// iBasicS and iBasicW keep the starting iS and iW so the S and W bands can be rebuilt from the
    /// edge. All of them stay -1 if every cell is null or a hole.
    /// </summary>
    private int iBasicS = -1, iBasicW = -1;
    /// <summary>
    /// Set once the column fronts or the row fronts are within one of each other; after that,
    /// StartFreez only hands the state back.
    /// </summary>
    private bool freezEnd = false;
    /// <summary>
    /// True until the first StartFreez, which freezes through a camera tour instead of all at once.
    /// </summary>
    private bool showFreez = true;
    /// <summary>
    /// Set in Start for the ice board whose dungeon name matches; only then do IsEnviroBreak and
    /// DoBreak run the freeze.
    /// </summary>
    private bool iceBossWorld = false;
    /// <summary>
    /// Queue of camera waypoints for the first freeze tour, consumed from the front by StartFreez
    /// and endCameraMove.
    /// </summary>
    private List<Vector3> camArry = new List<Vector3>();
    /// <summary>
    /// Record which side's band has been frozen during the tour, so each side holds the camera only
    /// once.
    /// </summary>
    private bool stayN = false, stayS = false, stayW = false, stayE = false;
    /// <summary>
    /// Each side's band of cells from its edge to the current front, rebuilt on every StartFreez;
    /// earlier rings are added again, and freezCell skips any cell whose freezeEffect is already
    /// set.
    /// </summary>
    private List<Cell> toFreezN = new List<Cell>(), toFreezS = new List<Cell>(), toFreezE = new List<Cell>(), toFreezW = new List<Cell>();

    // Use this for initialization
    void Start()
    {
        // Camera.main must carry CamareLogic and CenterCamera components; the tornado stays hidden
        // until StartTornado.
        myCamera = Camera.main.GetComponent<CamareLogic>();
        centerCamera = myCamera.GetComponent<CenterCamera>();

        Tornado.SetActive(false);

        float scale = Helpers.LerpValuesByAspects(TornadoScale_16x9, TornadoScale_4x3);
        Tornado.transform.localScale = new Vector3(scale, scale, 1);

        gameLogic = MonoBehaviourSingleton<GameLogic>.Instance;

        // On ice boards the border is measured once here, before any freeze changes the board.
        if (gameLogic.mainEnvironment == Cell.ENVIROTYPE.E_ICE)
        {
            findFreezBorder();
            if (GameManager.Instance.currentDungeon.name.Equals("DungeonSO_32_BOSS"))
                iceBossWorld = true;

            // Seeding 4 makes the first IsEnviroBreak call reach 5, which is above
            // minToursIceLake, so the ice boss world freezes on its first check.
            toursCnt = 4;
        }
    }

    void refreshCam()
    {
        Vector3 screenBottomLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
        Vector3 screenTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0.0f));

        // Width between the world points under the screen's bottom-left and top-right corners; for
        // example, corners at x -10 and 10 give 20.
        camWidth = screenTopRight.x - screenBottomLeft.x;
    }


    void prepareToShuffle(int x, int y)
    {
        // Cleared so that cells from an earlier sweep are not moved again.
        cellActiveArry.Clear();

        // The range is the visible width in cells, truncated; for example, a camWidth of 20 with a
        // WIDTH_CELL of 2 gives 10.
        int shuffle_square = (int)(camWidth / Declarations.WIDTH_CELL);

        // The callback passes each cell that GetCellsInRange reports to addToProperList.
        gameLogic.GetCellsInRange(x, y, shuffle_square, delegate (Cell c)
        {
            addToProperList(c);
            return false;
        });

        // The target slots are the cells' own coordinates, so the shuffle only permutes cells
        // among squares they already occupy.
        List<Vector2> positions = new List<Vector2>();

        foreach (Cell c in cellActiveArry)
        {
            positions.Add(new Vector2(c.X, c.Y));
        }

        // Each index except the last swaps with a different random index. With fewer than two
        // positions the loop never runs, which also keeps the r == i retry from spinning forever.
        // For example, (1,1),(2,1),(3,1) with r = 2 and then r = 0 becomes (2,1),(3,1),(1,1).
        for (int i = 0; i < (positions.Count - 1); ++i)
        {
            Vector2 tmp = positions[i];

            int r = Random.Range(0, positions.Count);
            while (r == i)
                r = Random.Range(0, positions.Count);

            Vector2 r_tmp = positions[r];

            positions[i] = r_tmp;
            positions[r] = tmp;
        }

        Cell tCell = null;
        for (int i = 0; i < cellActiveArry.Count; i++)
        {
            tCell = cellActiveArry[i];
            // Specials are removed before the move; each cell then takes its new coordinates and
            // board slot, and because the positions are a permutation, every vacated slot is
            // refilled.
            tCell.RemoveSpecial();

            Vector2 pos = positions[i];
            tCell.ChangePos((int)pos.x, (int)pos.y);
            gameLogic.BoardArr[(int)pos.x, (int)pos.y] = tCell;
        }
    }

    public void StartTornado()
    {
        // Cleared so this sweep shuffles once as it passes the camera centre.
        action = false;

        Tornado.SetActive(true);
        wType = WTYPE.WT_TORNADO;

        // camWidth must be current before the start x below and Update's exit test use it.
        refreshCam();

        Vector3 pos = Camera.main.transform.position;

		// While the camera is moving, the tornado takes the y of the camera's follow point instead
		// of the camera's current y.
		if ( centerCamera.IsMoving() )
			pos.y = centerCamera.GetFallowPoint().y;

        pos.z = 0f;
        // Starts 6 units past the right edge of the view; for example, a camera x of 0 and a
        // camWidth of 20 give x 16.
        pos.x = pos.x + (camWidth * 0.5f) + 6f;

        Tornado.transform.position = pos;

        MonoBehaviourSingleton<SndManager>.Instance.PlayTornado();
    }

    void Update()
    {
        if (wType == WTYPE.WT_INDALID)
            return;

        if (wType == WTYPE.WT_TORNADO)
        {
            // The camera shakes on every frame of the sweep.
            myCamera.Shake(2);

            Vector3 pos = Tornado.transform.position;
            // Frame-rate independent leftward step of tornadoSpd units per second.
            pos.x -= Time.deltaTime * tornadoSpd;
            Tornado.transform.position = pos;

            // Compared with the camera's current x, so the shuffle waits until the tornado crosses
            // the centre of the view; action limits it to one shuffle around the player's cell.
            if (Tornado.transform.position.x < Camera.main.transform.position.x && action == false)
            {
                action = true;

                prepareToShuffle(MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.X, MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.Y);
            }

            // Mirrors the start offset: the sweep ends 6 units past the left edge, then quests are
            // rechecked and the board is handed back.
            if (Tornado.transform.position.x < (Camera.main.transform.position.x - (camWidth * 0.5f) - 6f))
            {
                wType = WTYPE.WT_INDALID;
                Tornado.SetActive(false);

                gameLogic.UpdateQuestsCheckAllSpecials(false);

                gameLogic.State = GameLogic.STATE.ST_DONOTHING;
            }
        }
    }

    #region weatherEvents
    /// <summary>
    /// When set, desert triggers skip the tornado but still hand the state back.
    /// </summary>
    public bool disableTornado;

    /// <summary>
    /// Runs the event chosen by the environment; other environments, and ice outside the boss
    /// world, leave gameLogic.State as it is.
    /// </summary>
    public void DoBreak(Cell.ENVIROTYPE etype)
    {
        if (etype == Cell.ENVIROTYPE.E_DESERT)
        {
            if (!disableTornado)
                StartTornado();
            else
                gameLogic.State = GameLogic.STATE.ST_DONOTHING;
        }
        else if (etype == Cell.ENVIROTYPE.E_ICE && iceBossWorld)
        {
            StartFreez();
        }
    }

    /// <summary>
    /// Every call counts, whatever the environment. In the desert, from the fourth call on, each
    /// call has a 20% chance (Random.value at most 0.2). In the ice boss world it fires on the
    /// first call past minToursIceLake. A firing resets the counter, so the ice boss world then
    /// fires every third call. Other environments always return false.
    /// </summary>
    public bool IsEnviroBreak(Cell.ENVIROTYPE etype)
    {
        toursCnt++;

        if (etype == Cell.ENVIROTYPE.E_DESERT)
        {
            if (toursCnt <= minToursTornado)
                return false;
        }
        else if (etype == Cell.ENVIROTYPE.E_ICE && iceBossWorld)
        {
            if (toursCnt <= minToursIceLake)
                return false;
        }

        if (etype == Cell.ENVIROTYPE.E_DESERT)
        {
            if (Random.value <= 0.2f)
            {
                toursCnt = 0;
                return true;
            }
        }
        else if (etype == Cell.ENVIROTYPE.E_ICE && iceBossWorld)
        {
            toursCnt = 0;
            return true;
        }

        return false;
    }

    #endregion

    #region helpers

    /// <summary>
    /// Only regular, non-ghost-locked cells that are not yet listed join the shuffle.
    /// </summary>
    void addToProperList(Cell c)
    {
        if (c != null && c.IsRegularType() && !c.isGhostLock && !cellActiveArry.Contains(c))
            cellActiveArry.Add(c);
    }

    #endregion

    #region Freez

    /// <summary>
    /// Each call freezes the bands between the board's outer edges and the current fronts, then
    /// moves the fronts one step inward. For example, with occupied columns 0 to 9 the column
    /// fronts go 0/9, 1/8, 2/7, 3/6, then 4/5, which sets freezEnd; four calls leave columns 4 and
    /// 5 outside the column bands.
    /// </summary>
    public void StartFreez()
    {
        // After the last step, triggers only hand control back.
        if (freezEnd)
        {
            gameLogic.State = GameLogic.STATE.ST_DONOTHING;
            return;
        }

        int sx = gameLogic.BoardArr.GetLength(0);
        int sy = gameLogic.BoardArr.GetLength(1);

        toFreezW.Clear();
        toFreezE.Clear();
        toFreezN.Clear();
        toFreezS.Clear();

        // For every row, W collects columns from iBasicW down to iW, and E collects columns from 0
        // up to iE.
        for (int a = 0; a < sy; a++)
        {
            for (int b = iBasicW; b >= iW; b--)
            {
                toFreezW.Add(gameLogic.getCell(b, a));
            }
            for (int b = 0; b <= iE; b++)
            {
                toFreezE.Add(gameLogic.getCell(b, a));
            }
        }

        // For every column, N collects rows from 0 up to iN, and S collects rows from iBasicS down
        // to iS.
        for (int a = 0; a < sx; a++)
        {
            for (int b = 0; b <= iN; b++)
            {
                toFreezN.Add(gameLogic.getCell(a, b));
            }

            for (int b = iBasicS; b >= iS; b--)
            {
                toFreezS.Add(gameLogic.getCell(a, b));
            }
        }

        
        // After the tour, bands freeze at once; the first time, endCameraMove freezes them side by
        // side as the camera arrives.
        if (!showFreez)
        {
            for (int a = 0; a < toFreezW.Count; a++)
            {
                freezCell(toFreezW[a]);
            }
            for (int a = 0; a < toFreezE.Count; a++)
            {
                freezCell(toFreezE[a]);
            }
            for (int a = 0; a < toFreezS.Count; a++)
            {
                freezCell(toFreezS[a]);
            }
            for (int a = 0; a < toFreezN.Count; a++)
            {
                freezCell(toFreezN[a]);
            }
        }

        wType = WTYPE.WT_INDALID;

        iW--;
        iE++;
        iS--;
        iN++;

        if (Mathf.Abs(iW - iE) <= 1)
            freezEnd = true;
        if (Mathf.Abs(iS - iN) <= 1)
            freezEnd = true;

        if (showFreez)
        {
            showFreez = false;

            // Input stays off for the whole tour until finishPlayer.
            MonoBehaviourSingleton<InputController>.Instance.enabled = false;           

            float camPositionZ = Camera.main.transform.position.z;

            camArry.Clear();

            // Fixed world points for the tour, keeping the camera's z.
            camArry.Add(new Vector3(((26f)), ((1.48f)), camPositionZ));
            camArry.Add(new Vector3(((46.79f)), ((-14.52f)), camPositionZ));
            camArry.Add(new Vector3(((27.59f)), ((-35.32f)), camPositionZ));
            camArry.Add(new Vector3(((2f)), ((-16.12f)), camPositionZ));
                       
            // The first waypoint is dequeued as soon as the move starts, so endCameraMove sees
            // three left on arrival.
            MonoBehaviourSingleton<CenterCamera>.Instance.CustomMove(camArry[0], 1f, endCameraMove);

            camArry.RemoveAt(0);            
        }
        else
            gameLogic.State = GameLogic.STATE.ST_DONOTHING;
    }

    /// <summary>
    /// Runs when each camera move ends. Traced from three waypoints left: freeze N and hold 0.7 s,
    /// then move on; freeze W and hold, then move on; freeze S and hold, then freeze E and hold at
    /// that same spot; move to the last point, then return to the player and call finishPlayer. A
    /// hold is a timed move to the camera's own position that calls back here.
    /// </summary>
    void endCameraMove()
    {
        if (camArry.Count > 0)
        {
            if (camArry.Count == 3 && stayN == false)
            {
                stayN = true;
                MonoBehaviourSingleton<CenterCamera>.Instance.CustomMoveByTime(Camera.main.transform.position, 0.7f, endCameraMove);
                for (int a = 0; a < toFreezN.Count; a++)
                    freezCell(toFreezN[a]);
            }
            else if (camArry.Count == 2 && stayW == false)
            {
                stayW = true;
                MonoBehaviourSingleton<CenterCamera>.Instance.CustomMoveByTime(Camera.main.transform.position, 0.7f, endCameraMove);
                for (int a = 0; a < toFreezW.Count; a++)
                    freezCell(toFreezW[a]);
            }
            else if (camArry.Count == 1 && stayS == false)
            {
                stayS = true;
                MonoBehaviourSingleton<CenterCamera>.Instance.CustomMoveByTime(Camera.main.transform.position, 0.7f, endCameraMove);
                for (int a = 0; a < toFreezS.Count; a++)
                    freezCell(toFreezS[a]);
            }
            else if (camArry.Count == 1 && stayE == false)
            {
                stayE = true;
                MonoBehaviourSingleton<CenterCamera>.Instance.CustomMoveByTime(Camera.main.transform.position, 0.7f, endCameraMove);
                for (int a = 0; a < toFreezE.Count; a++)
                    freezCell(toFreezE[a]);
            }
            else
            {
                MonoBehaviourSingleton<CenterCamera>.Instance.CustomMove(camArry[0], 1f, endCameraMove);

                camArry.RemoveAt(0);
            }
        }
        else
        {
            Vector3 vec = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.transform.position;
            vec.z = Camera.main.transform.position.z;

            MonoBehaviourSingleton<CenterCamera>.Instance.CustomMove(vec, 1f, finishPlayer);
        }
    }

    void finishPlayer()
    {
        // Ends the tour by turning input back on and handing the board back.
        MonoBehaviourSingleton<InputController>.Instance.enabled = true;
        gameLogic.State = GameLogic.STATE.ST_DONOTHING;
    }

    void freezCell(Cell c)
    {
        // Skips empty, non-regular and already frozen cells, and any square on which
        // FindTorchInPosition reports a torch.
        if (c != null && c.IsRegularType() && c.freezeEffect==null && gameLogic.torchManager.FindTorchInPosition(c.X, c.Y, true, false) == null)
        {
            c.RemoveSpecialForce();          
            MonoBehaviourSingleton<CellEffectManager>.Instance.AddEffect(CellEffectType.Freeze, c, true, -1);
        }
    }

    /// <summary>
    /// Finds, from each side, the first column and row holding a cell that is neither null nor a
    /// hole: iE from the lowest column index, iW from the highest, iN from row 0 and iS from the
    /// last row. Each loop breaks on its first hit, and a value stays -1 if no such cell exists.
    /// </summary>
    void findFreezBorder()
    {
        int sx = gameLogic.BoardArr.GetLength(0);
        int sy = gameLogic.BoardArr.GetLength(1);

        for (int a = 0; a < sx; a++)
        {
            for (int b = 0; b < sy; b++)
            {
                Cell c = gameLogic.getCell(a, b);
                if (c == null || c.Type == Cell.TYPE.T_HOLE)
                    continue;

                iE = a;
                break;
            }

            if (iE != -1)
                break;
        }
        for (int a = sx - 1; a >= 0; a--)
        {
            for (int b = 0; b < sy; b++)
            {
                Cell c = gameLogic.getCell(a, b);
                if (c == null || c.Type == Cell.TYPE.T_HOLE)
                    continue;

                iW = a;
                break;
            }

            if (iW != -1)
                break;
        }

        for (int a = 0; a < sy; a++)
        {
            for (int b = 0; b < sx; b++)
            {
                Cell c = gameLogic.getCell(b, a);
                if (c == null || c.Type == Cell.TYPE.T_HOLE)
                    continue;

                iN = a;
                break;
            }

            if (iN != -1)
                break;
        }
        for (int a = sy - 1; a >= 0; a--)
        {
            for (int b = 0; b < sx; b++)
            {
                Cell c = gameLogic.getCell(b, a);
                if (c == null || c.Type == Cell.TYPE.T_HOLE)
                    continue;

                iS = a;
                break;
            }

            if (iS != -1)
                break;
        }

        // Kept fixed as the outer edges that the S and W bands start from while iS and iW move
        // inward.
        iBasicS = iS;
        iBasicW = iW;
    }
    #endregion
}
