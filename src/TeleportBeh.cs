/*
 * Links two board cells, A and B, that share a teleport ID. A pair with one end sends the player
 * to a fixed cell chosen by ID. TeleportPlayer picks the destination, fades to black, blocks input
 * and returns the destination at once. afterFadeOut, run when the fade ends, moves the player cell
 * on the board, disables the destination's collider and may start the generators. OnEndRound puts
 * the destination cell back on the board once the player has left it. toTeleport and
 * playerHasTeleport carry the state between these three steps.
 */
using UnityEngine;

public class TeleportBeh : MonoBehaviour{
    /// <summary>
    /// IDs of zero or below keep white cells, and negative ranges choose one-ended destinations.
    /// </summary>
    public int ID = -1;
    GameLogic gameLogic;
    public Cell A;
    public Cell B;
    /// <summary>
    /// Destination of the latest jump. It is kept until OnEndRound restores it on the board.
    /// </summary>
    Cell toTeleport;
    /// <summary>
    /// Set once the player has landed. Until then OnEndRound returns at once.
    /// </summary>
    bool playerHasTeleport;

    /// <summary>
    /// Tints both ends and moves child markers 0 and 1 over A and B, hiding the marker of a missing
    /// end. The prefab needs at least two children.
    /// </summary>
    public void Init(GameLogic g, Color c){
        gameLogic = g;
        if(A != null){
            A.SpriteRen.color = c;
        }
        if(B != null){
            B.SpriteRen.color = c;
        }

        if(A != null){
            transform.GetChild(0).transform.position = A.transform.position;
        }
        else{
            transform.GetChild(0).transform.gameObject.SetActive(false);
        }
        if(B != null){
            transform.GetChild(1).transform.position = B.transform.position;
        }
        else{
            transform.GetChild(1).transform.gameObject.SetActive(false);
        }

        // IDs of zero or below replace the tint with white.
        if(ID <= 0){
            if(A != null){
                A.SpriteRen.color = Color.white;
            }
            if(B != null){
                B.SpriteRen.color = Color.white;
            }
        }
    }

    /// <summary>
    /// The first cell added becomes A and every later one becomes B, so a third cell with the same
    /// ID replaces B.
    /// </summary>
    public void InitWays(Cell cell){
        if(A == null){
            A = cell;
        }
        else{
            B = cell;
        }
    }

    public Vector2 TeleportPlayer(Cell baseTeleport){
        // Entering at A leads to B. Entering at B, or at any other cell, leads to A.
        toTeleport = A;

        if(baseTeleport == A){
            toTeleport = B;
        }

        // With one end missing, the ID picks a fixed cell: for example, ID -15 goes to (5, 5) and
        // ID -25 to (15, 5). IDs 1000 to 1003 each have their own cell, and other IDs leave
        // toTeleport null.
        if(toTeleport == null){
            if(ID >= -19 && ID <= -10){
                //TOP LEFT 
                toTeleport = gameLogic.getCell(5, 5);
            }
            else if(ID >= -29 && ID <= -20){
                //TOP RIGHT
                toTeleport = gameLogic.getCell(15, 5);
            }
            else if(ID >= -39 && ID <= -30){
                //BOT RIGHT
                toTeleport = gameLogic.getCell(15, 15);
            }
            else if(ID >= -49 && ID <= -40){
                //BOT LEFT
                toTeleport = gameLogic.getCell(5, 15);
            }

            if(ID == 1000){
                toTeleport = gameLogic.getCell(33, 38);
            }
            else if(ID == 1001){
                toTeleport = gameLogic.getCell(27, 43);
            }
            else if(ID == 1002){
                toTeleport = gameLogic.getCell(27, 33);
            }
            else if(ID == 1003){
                toTeleport = gameLogic.getCell(21, 38);
            }
        }

        MonoBehaviourSingleton<SndManager>.Instance.PlaySkillTeleport();

        // The board move waits for the fade-out callback, with input blocked in the meantime,
        // while the caller already gets the destination coordinates.
        MonoBehaviourSingleton<MainGUI>.Instance.Fade.FadeOut(() => {
            afterFadeOut();
        }, Color.black, 10f);
        MonoBehaviourSingleton<MainGUI>.Instance.BlockInput(true);

        return new Vector2(toTeleport.X, toTeleport.Y);
    }

    void afterFadeOut(){
        // The landing cell is B when toTeleport is B, otherwise A, and toTeleport itself when
        // either end is missing.
        Vector2 pos = new Vector2(A.X, A.Y);
        if(toTeleport == B){
            pos = new Vector2(B.X, B.Y);
        }

        if(A == null || B == null){
            pos = new Vector2(toTeleport.X, toTeleport.Y);
        }

        Cell baseCell = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell;

        // The old slot is cleared only if it still holds a player cell, so another cell that took
        // that slot is not erased.
        if(gameLogic.BoardArr[baseCell.X, baseCell.Y] != null && gameLogic.BoardArr[baseCell.X, baseCell.Y].Type == Cell.TYPE.T_PLAYER){
            gameLogic.BoardArr[baseCell.X, baseCell.Y] = null;
        }

        baseCell.ReplacePosition((int)pos.x, (int)pos.y);
        baseCell.UpdatePosition();
        // The player cell overwrites the teleport cell in BoardArr. OnEndRound puts the teleport
        // back later.
        gameLogic.BoardArr[(int)pos.x, (int)pos.y] = baseCell;

        gameLogic.centerCamera(true);
        gameLogic.UpdatePlayerFollowPos();

        gameLogic.State = GameLogic.STATE.ST_BLOWING;
        gameLogic.EnemyMan.SpotPlayerActions();

        playerHasTeleport = true;

        // disable teleport
        BoxCollider teleCollider = toTeleport.GetComponent<BoxCollider>();
        // The destination's collider stays off until OnEndRound finds the player standing
        // elsewhere.
        teleCollider.enabled = false;

        // Player is on the teleport
        gameLogic.CellTeleport = null;

        bool generatorBlowing = false;
        // Generators are blown only if some exist and the generator boss is alive. While they
        // blow, the state is ST_GENERATORS_BLOW for a 2 s wait plus a 2 s camera move back, then
        // input and ST_BLOWING return.
        if(gameLogic.generatorManager.generators.Count > 0 && (gameLogic.generatorManager.boss && !gameLogic.generatorManager.boss.IsDeath())){
            gameLogic.generatorManager.BlowGenerators(true, false);
            if(gameLogic.generatorManager.IsBlowing()){
                gameLogic.rain.ResetGeneratorTurns();
                MonoBehaviourSingleton<MainGUI>.Instance.BlockInput(true);
                generatorBlowing = true;
                gameLogic.State = GameLogic.STATE.ST_GENERATORS_BLOW;
                gameLogic.InvokeAfterTime(2f, delegate{
                    gameLogic.CenterCam.CustomMove(baseCell.transform.position, 2f, delegate{
                        MonoBehaviourSingleton<MainGUI>.Instance.BlockInput(false);
                        gameLogic.State = GameLogic.STATE.ST_BLOWING;
                        gameLogic.generatorManager.SetIsBlowing(false);
                    });

                });

            }

        }

        // The fade back in runs on every path.
        MonoBehaviourSingleton<MainGUI>.Instance.Fade.FadeIn(null, Color.black, 10f);

        // While generators blow, input stays blocked and is released in the camera callback
        // instead.
        if(!generatorBlowing){
            MonoBehaviourSingleton<MainGUI>.Instance.BlockInput(false);
        }
    }

    public void OnEndRound(){
        if(!playerHasTeleport){
            return;
        }

        int playerX = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.X;
        int playerY = MonoBehaviourSingleton<PlayerLogic>.Instance.playerCell.Y;
        int teleX = toTeleport.X;
        int teleY = toTeleport.Y;

        // The teleport is restored only after the player has stepped off it. While the player
        // stays, the restore waits for a later round.
        if(playerX != teleX || playerY != teleY){
            // enable teleport
            BoxCollider teleCollider = toTeleport.GetComponent<BoxCollider>();
            teleCollider.enabled = true;

            Cell nextCellStepped = gameLogic.BoardArr[teleX, teleY];
            if(nextCellStepped != null){
                // Whatever cell now occupies the teleport slot is destroyed silently before the
                // teleport cell returns there.
                gameLogic.DestroySilentlyCell(nextCellStepped);
            }
            gameLogic.BoardArr[teleX, teleY] = toTeleport;


            toTeleport = null;
            playerHasTeleport = false;
        }
    }

    public void OnMapPreview(bool show){
        if(show){
            gameObject.SetActive(true);
            return;
        }

        // Hiding happens when any existing end lies on an unvisited preview cell. Showing always
        // activates the object.
        if(A != null && !MonoBehaviourSingleton<GameLogic>.Instance.BoardPreviewArr[A.X, A.Y].Visited){
            gameObject.SetActive(false);
        }
        else if(B != null && !MonoBehaviourSingleton<GameLogic>.Instance.BoardPreviewArr[B.X, B.Y].Visited){
            gameObject.SetActive(false);
        }
    }
}
