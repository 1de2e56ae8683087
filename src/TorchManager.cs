using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Creates one TorchBeh per torch cell, parented to that cell. Every torch starts unlit with range
/// 3.
/// </summary>
public class TorchManager : MonoBehaviour{ 
    GameLogic gameLogic;
    public GameObject torchPrefab;
    public List<TorchBeh> torches = new List<TorchBeh>();

    public void Init(){
        gameLogic = MonoBehaviourSingleton<GameLogic>.Instance;
        int width = gameLogic.GetWidth();
        int height = gameLogic.GetHeight();

        for(int i = 0; i < width; i++){
            for(int j = 0; j < height; j++){
                Cell cell = gameLogic.BoardArr[i, j];
                if(cell == null){
                    continue;
                }

                if(cell.Type == Cell.TYPE.T_TORCH){                    
                    // An existing behaviour for the same cell is reused, so a repeated Init resets
                    // each torch to unlit instead of duplicating it.
                    TorchBeh torchLogic = FindTorch(cell);
                    if(torchLogic == null){
                        torchLogic = CreateTorchBeh(cell);
                        torches.Add(torchLogic);
                    }
                    torchLogic.Init(gameLogic, cell, 3, false);
                }                
            }
        }
    }


    private TorchBeh CreateTorchBeh(Cell cell) {
        GameObject prefab = Instantiate(torchPrefab) as GameObject;
        // X and Y are joined with no separator, so (1,12) and (11,2) both become "Torch_112".
        // These names are not unique.
        prefab.name = "Torch_" + cell.X + cell.Y;
        prefab.transform.parent = cell.transform;
        prefab.transform.localPosition = Vector3.zero;
        TorchBeh torchBeh = prefab.GetComponent<TorchBeh>();
        return torchBeh;
    }


    public TorchBeh FindTorch(Cell cell) {
        return torches.Find(t => t.torch == cell);
    }

    /// <summary>
    /// Finds a torch within 3 cells on both axes of x,y, filtered by its FIRED status
    /// </summary>
    /// <param name="x">Point X</param>
    /// <param name="y">Point Y</param>
    /// <param name="fired">Looking for a FIRED torch? If FALSE, looks for a not fired torch</param>
    /// <param name="notFired">Together with fired, accepts a torch regardless of its FIRED status</param>
    /// <returns>The torch if found or NULL</returns>
    public TorchBeh FindTorchInPosition(int x, int y, bool fired, bool notFired) {
        // Returns the first match in list order. The fixed 3 forms a 7×7 square that ignores each
        // torch's own fireRange: from (5,5), a torch at (8,2) matches and one at (9,5) does not.
        // notFired only matters when fired is true.
        for(int i = 0; i < torches.Count; ++i) {
            TorchBeh tb = torches[i];
            if(!fired) {
                if(!tb.IsFired() && Mathf.Abs(x - tb.torch.X) <= 3 && Mathf.Abs(y - tb.torch.Y) <= 3) {
                    return tb;
                }
            }
            else {
                if(!notFired) {
                    if(tb.IsFired() && Mathf.Abs(x - tb.torch.X) <= 3 && Mathf.Abs(y - tb.torch.Y) <= 3) {
                        return tb;
                    }
                }
                else {
                    if(Mathf.Abs(x - tb.torch.X) <= 3 && Mathf.Abs(y - tb.torch.Y) <= 3) {
                        return tb;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds all torches within 3 cells on both axes of x,y, filtered by their FIRED status
    /// </summary>
    /// <param name="x">Point X</param>
    /// <param name="y">Point Y</param>
    /// <param name="fired">Looking for FIRED torches? If FALSE, looks for not fired torches</param>
    /// <param name="notFired">Together with fired, accepts torches regardless of their FIRED status</param>
    public List<TorchBeh> FindAllTorchesInPosition(int x, int y, bool fired, bool notFired) {
        // Uses the same filter as FindTorchInPosition. If nothing matches, the result is an empty
        // list, never null.
        List<TorchBeh> torchesInRange = new List<TorchBeh>();

        for(int i = 0; i < torches.Count; ++i) {
            TorchBeh tb = torches[i];
            if(!fired) {
                if(!tb.IsFired() && Mathf.Abs(x - tb.torch.X) <= 3 && Mathf.Abs(y - tb.torch.Y) <= 3) {
                    torchesInRange.Add(tb);
                }
            }
            else {
                if(!notFired) {
                    if(tb.IsFired() && Mathf.Abs(x - tb.torch.X) <= 3 && Mathf.Abs(y - tb.torch.Y) <= 3) {
                        torchesInRange.Add(tb);
                    }
                }
                else {
                    if(Mathf.Abs(x - tb.torch.X) <= 3 && Mathf.Abs(y - tb.torch.Y) <= 3) {
                        torchesInRange.Add(tb);
                    }
                }
            }
        }

        return torchesInRange;
    }
}
