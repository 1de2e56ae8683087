/*
 * Builds TeleportBeh pairs from the board and routes teleport events to them. Init scans the whole
 * board, groups T_TELEPORT cells by customId into one TeleportBeh per id, then initialises each
 * pair with the next colour from ColorArry. TeleportPlayer finds the pair owning the entered cell,
 * while OnEndRound and OnMapPreview forward to each pair.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeleportManager : MonoBehaviour{
    public GameLogic gameLogic;
    public GameObject TeleportPrefab;
    List<TeleportBeh> teleportArry = new List<TeleportBeh>();

    /// <summary>
    /// Colours are used in order, one per pair, so ColorArry needs at least as many entries as
    /// there are pairs.
    /// </summary>
    int colorIndex = 0;
    public Color[] ColorArry;

    public void Init(){
        int width = gameLogic.GetWidth();
        int height = gameLogic.GetHeight();

        // The scan goes column by column, so the cell with lower x, then lower y, becomes end A.
        for(int i = 0; i < width; i++){
            for(int j = 0; j < height; j++){
                Cell cell = gameLogic.BoardArr[i, j];
                if(cell == null){
                    continue;
                }

                if(cell.Type == Cell.TYPE.T_TELEPORT){
                    TeleportBeh bTel = findTeleport(cell.customId);
                    if(bTel == null){
                        bTel = createTeleportLogic(cell.customId);
                        teleportArry.Add(bTel);
                    }

                    bTel.InitWays(cell);
                }
            }
        }

        for(int i = 0; i < teleportArry.Count; i++){
            teleportArry[i].Init(gameLogic, ColorArry[colorIndex]);
            colorIndex++;
        }
    }

    #region console teleports
    /// <summary>
    /// Adds a teleport cell at x, y and a new one-ended pair for it, always using the first colour,
    /// without looking up an existing pair with that id.
    /// </summary>
    public void AddForceTeleport(int x, int y, int id){
        Cell cell = MonoBehaviourSingleton<GameLogic>.Instance.AddCell(x, y, Cell.TYPE.T_TELEPORT, -1);
        TeleportBeh teleB = createTeleportLogic(id);        
        teleportArry.Add(teleB);
        teleB.InitWays(cell);
        teleB.Init(gameLogic, ColorArry[0]);
    }
    #endregion

    TeleportBeh createTeleportLogic(int id){
        // The instance is parented to this manager and named after its id.
        GameObject tel = Instantiate(TeleportPrefab) as GameObject;
        tel.name = "Teleport_" + id;
        tel.transform.parent = gameObject.transform;
        tel.transform.position = Vector3.zero;

        TeleportBeh teleB = tel.GetComponent<TeleportBeh>();
        teleB.ID = id;

        return teleB;
    }

    /// <summary>
    /// Linear search that returns the first pair with the id, or null.
    /// </summary>
    TeleportBeh findTeleport(int id){
        for(int i = 0; i < teleportArry.Count; i++){
            if(teleportArry[i].ID == id){
                return teleportArry[i];
            }
        }

        return null;
    }

    #region PlayerTeleport
    public Vector2 TeleportPlayer(GameLogic gameLogic, Cell baseTeleport){
        for(int i = 0; i < teleportArry.Count; i++){
            if(teleportArry[i].A == baseTeleport || teleportArry[i].B == baseTeleport){

                return teleportArry[i].TeleportPlayer(baseTeleport);
            }
        }
        // Returned when no pair has baseTeleport as an end.
        return Vector2.zero;
    }


    public void OnEndRound(){
        for(int i = 0; i < teleportArry.Count; i++){
            teleportArry[i].OnEndRound();
        }
    }
    #endregion

    public void OnMapPreview(bool show){
        for(int i = 0; i < teleportArry.Count; i++){
            teleportArry[i].OnMapPreview(show);
        }
    }
}
