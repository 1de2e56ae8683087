using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The storm boss board's generators and their zones. A charged generator blows: the regular cells of its
/// zone pop and leave the board, and the generator starts charging again.
/// </summary>
public class GeneratorManager : MonoBehaviour
{
    public List<ZoneInfo> zones = new List<ZoneInfo>();
    public List<GeneratorBeh> generators = new List<GeneratorBeh>();
    public EnemyBeh boss;

    private bool isBlowing;

    public GeneratorBeh FindGenerator(int id)
    {
        return generators.Find(g => g.id == id);
    }

    public bool IsBlowing()
    {
        return isBlowing;
    }

    public void SetIsBlowing(bool value)
    {
        isBlowing = value;
    }

    /// <summary>
    /// Blows the charged generators and moves the camera to the first blown zone (both callers pass
    /// showZone true, all false). IsBlowing tells whether one blew; it stays set until SetIsBlowing(false).
    /// </summary>
    public void BlowGenerators(bool showZone, bool all)
    {
        GameLogic gameLogic = MonoBehaviourSingleton<GameLogic>.Instance;
        ZoneInfo shown = null;

        foreach (GeneratorBeh generator in generators)
        {
            if (!generator.IsCharged())
                continue;

            ZoneInfo zone = zones.Find(z => z.id == generator.id);
            for (int x = (int)zone.topLeft.x; x <= (int)zone.bottomRight.x; x++)
            {
                for (int y = (int)zone.topLeft.y; y <= (int)zone.bottomRight.y; y++)
                {
                    Cell c = gameLogic.getCell(x, y);
                    if (c != null && c.IsRegularType())
                    {
                        MonoBehaviourSingleton<FillUpManager>.Instance.GetGem().Init(c.Type, c.transform.position, GemMove.RemoveCellType.Scale_Fade);
                        gameLogic.DestroySilentlyCell(c);
                    }
                }
            }

            generator.SetLevel(0, 0.25f);
            isBlowing = true;
            if (shown == null)
                shown = zone;
        }

        if (shown == null)
            return;

        Vector3 center = (Helpers.BoardToWorldPos(shown.topLeft) + Helpers.BoardToWorldPos(shown.bottomRight)) * 0.5f;
        MonoBehaviourSingleton<CenterCamera>.Instance.CustomMove(center, 2f, null);
    }
}
