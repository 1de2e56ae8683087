/*
 * One torch on the board with a lit state and a fire range. Init stores the board and torch cell
 * and applies the starting state, even an unlit one. SetFired acts only on a change, so relighting
 * a lit torch plays no sound and thaws nothing again. Lighting plays the sound and particles and
 * removes freezing around the torch. Unlighting stops the particles.
 */
using System.Collections.Generic;
using UnityEngine;

public class TorchBeh : MonoBehaviour{
    public GameObject fireEffect;
    bool isFired = false;
    public Cell torch;
    /// <summary>
    /// Default range, replaced by the value passed to Init.
    /// </summary>
    public int fireRange = 3;

    GameLogic gameLogic;


    public void Init(GameLogic gameLogic, Cell torch, int fireRange, bool isFired){
        this.gameLogic = gameLogic;
        this.torch = torch;
        this.fireRange = fireRange;
        this.isFired = isFired;

        if(isFired){
            OnFiredON();
        }
        else{
            OnFiredOFF();
        }

        gameObject.SetActive(true);
    }

    public void SetFired(bool value){
        if(value != isFired){
            isFired = value;

            if(isFired){
                OnFiredON();
            }
            else{
                OnFiredOFF();
            }
        }
    }

    public bool IsFired(){
        return isFired;
    }

    void OnFiredON(){
        MonoBehaviourSingleton<SndManager>.Instance.PlayFireLight();
        if(fireEffect){
            fireEffect.SetActive(true);
            ParticleSystem effect = fireEffect.GetComponent<ParticleSystem>();
            if(effect){
                effect.Play(true);
            }
        }


        // For each non-null cell in range the frozen place is cleared. At most one freeze effect
        // is then removed: the cell's own, else the one on the player's last stepped-on cell, else
        // the one on an enemy's ghost.
        List<Cell> cells = gameLogic.GetCellsInRange(torch.X, torch.Y, fireRange, null);
        for(int i = 0; i < cells.Count; ++i){
            Cell c = cells[i];
            if(c){
                gameLogic.RemoveFrozenPlace(c.X, c.Y);
                if(c.freezeEffect){
                    c.freezeEffect.RemoveEffect();
                }
                else if(c.Type == Cell.TYPE.T_PLAYER){
                    // For the player the effect sits on the cell PlayerLogic recorded as last
                    // stepped on, not on the player cell itself.
                    Cell playerCell = MonoBehaviourSingleton<PlayerLogic>.Instance.lastStepOnCell;
                    if(playerCell && playerCell.freezeEffect){
                        playerCell.freezeEffect.RemoveEffect();
                    }
                }
                else if(c.RealType == Cell.TYPE.T_ENEMY && c.enemyBeh && c.enemyBeh.ghost && c.enemyBeh.ghost.freezeEffect){
                    c.enemyBeh.ghost.freezeEffect.RemoveEffect();
                }
            }
        }
    }

    void OnFiredOFF(){
        if(fireEffect){
            // The object stays active so Stop only halts emission and live particles die out.
            // Without a particle system the object is hidden instead.
            fireEffect.SetActive(true);
            ParticleSystem effect = fireEffect.GetComponent<ParticleSystem>();
            if(effect){
                effect.Stop(true);
            }
            else{
                fireEffect.SetActive(false);
            }
        }
    }

}
