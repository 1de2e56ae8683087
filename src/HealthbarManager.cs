/*
 * Creates boss health bars as children of a UI grid, keeps them in a list, and shows, hides or
 * fades the whole grid at once. AddBossHealthBar chooses the displayed name, fills the bar from
 * the owner's life values and stores the bar on the owner so the owner can update it.
 * RemoveHealthbar destroys a bar and re-lays the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealthbarManager : MonoBehaviourSingleton<HealthbarManager> {

    public HealthbarItem bossHealthbarPrefab;
    public UIGrid gridContainer;

    public List<HealthbarItem> healthbars = new List<HealthbarItem>(); 

    public void AddBossHealthBar(EnemyBeh owner) {        
        HealthbarItem hb = NGUITools.AddChild(gridContainer.gameObject, bossHealthbarPrefab.gameObject).GetComponent<HealthbarItem>();
        healthbars.Add(hb);

        // Several ids share one name entry: ids 70 to 74 all use key 70, and id 75 uses key 10.
        int idName = owner.id;

        // Aztecs
        if(idName >= 70 && idName <= 74)
            idName = 70;

        // Xiucoatl
        if(idName == 75)
            idName = 10;

        string name = Localization.Get("enemy_name_" + idName);

        if(idName == 75)
            name = Localization.Get("enemy_name_10");

        // In PvP the bar shows the network opponent's name instead of the localised enemy name.
        if(owner && owner.IsPvP) {
            name = MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentName;
        }

        hb.Init(owner.live, owner.liveMax, name);
        owner.bossHealthbar = hb;
        // The grid is re-laid so the new child gets a slot.
        gridContainer.Reposition();
    }

    public void RemoveHealthbar(HealthbarItem healthbar) {
        healthbars.Remove(healthbar);
        // DestroyImmediate removes the child now, so the following Reposition no longer lays it
        // out. Destroy would only take effect at the end of the frame.
        DestroyImmediate(healthbar.gameObject);
        gridContainer.Reposition();
    }

    public void HideAll() {
        gridContainer.gameObject.SetActive(false);
    }

    public void ShowAll() {
        gridContainer.gameObject.SetActive(true);
    }

    public void FadeOutAll() {
        // Fading needs a TweenAlpha on the grid; without one these calls do nothing. FadeOutAll
        // plays it forward and FadeInAll plays it in reverse.
        TweenAlpha ta = gridContainer.gameObject.GetComponent<TweenAlpha>();
        if(ta) {
            ta.PlayForward();
        }
    }

    public void FadeInAll() {
        TweenAlpha ta = gridContainer.gameObject.GetComponent<TweenAlpha>();
        if(ta) {
            ta.PlayReverse();
        }
    }
}
