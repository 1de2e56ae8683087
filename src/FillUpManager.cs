using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pool of the GemMove sprites that fly or pop when cells are removed. GetGem hands out a free one (or a new
/// copy of the prefab); CleanGem takes a finished one back for reuse.
/// </summary>
public class FillUpManager : MonoBehaviourSingleton<FillUpManager>
{
    public GemMove gemPrefab;

    private List<GemMove> freeGems = new List<GemMove>();

    public GemMove GetGem()
    {
        GemMove gem;
        if (freeGems.Count > 0)
        {
            gem = freeGems[freeGems.Count - 1];
            freeGems.RemoveAt(freeGems.Count - 1);
        }
        else
        {
            gem = (Instantiate(gemPrefab.gameObject) as GameObject).GetComponent<GemMove>();
            gem.transform.parent = transform;
        }

        gem.gameObject.SetActive(true);
        return gem;
    }

    public void CleanGem(GemMove gem)
    {
        gem.Clean();
        gem.gameObject.SetActive(false);
        freeGems.Add(gem);
    }
}
