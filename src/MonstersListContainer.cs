/*
 * Builds the bestiary: one button per enemy preset, placed in one of five grids by the preset's
 * environment type, with unlock state from PersistenceData. The first unlocked grass monster is
 * toggled on and clicked, so its stats show at start. On later enables, the stats panel is
 * reactivated if the last clicked monster is unlocked. Start waits one frame and then scrolls the
 * list to the top.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MonstersListContainer : MonoBehaviour
{
  public GameObject Grid1;
  public GameObject Grid2;
  public GameObject Grid3;
  public GameObject Grid4;
  public GameObject Grid5;
  public GameObject EnemyPrefab;
  public UIScrollView scrollViewMonsters;

  MonsterSelectMenu monster;
  MonsterSelectMenu _lastMonsterClicked;
  public MonsterSelectMenu lastMonsterClicked
  {
    get { return _lastMonsterClicked; }
    set { _lastMonsterClicked = value; }
  }

  bool wasSelected;

  void Awake()
  {
    EnemyPresetsManager enemyPresetsManager = Resources.Load<EnemyPresetsManager>( "EnemyPresetsManager" );

    wasSelected = false;
    for( int i = 0; i < enemyPresetsManager.enemyPresets.Count; i++ )
    {
      var preset = enemyPresetsManager.enemyPresets[i];
      int v = preset.id;
      // Presets with these ids get no button.
      if(v == 83 || v==84 || v==75 || v==69 || v==67 || v==65 || v==70 )
      {
        continue;
      }
      Cell.ENVIROTYPE enviroType = enemyPresetsManager.enemyPresets[i].enviroType;

      GameObject enemyPrefab = null;
      if( enviroType == Cell.ENVIROTYPE.E_GRASS )
        enemyPrefab = NGUITools.AddChild( Grid1, EnemyPrefab );
      else if( enviroType == Cell.ENVIROTYPE.E_DESERT )
        enemyPrefab = NGUITools.AddChild( Grid2, EnemyPrefab );
      else if( enviroType == Cell.ENVIROTYPE.E_ICE )
        enemyPrefab = NGUITools.AddChild( Grid3, EnemyPrefab );
      else if( enviroType == Cell.ENVIROTYPE.E_ROCK )
        enemyPrefab = NGUITools.AddChild( Grid4, EnemyPrefab );
      else if( enviroType == Cell.ENVIROTYPE.E_LAVA )
        enemyPrefab = NGUITools.AddChild( Grid5, EnemyPrefab );

      monster = enemyPrefab.GetComponent<MonsterSelectMenu>();
      monster.monsterId = enemyPresetsManager.enemyPresets[i].id;
      monster.Initialize( enemyPresetsManager, this );
      // Unlock state is looked up by the preset's list index i, not by its id.
      monster.SetUnlocked( MonoBehaviourSingleton<PersistenceData>.Instance.IsMonsterUnlocked( i ) );
      if( MonoBehaviourSingleton<PersistenceData>.Instance.IsMonsterUnlocked( i ) )
      {
        // Only one toggle ends up on: the first unlocked grass monster. Every other button is set
        // off.
        if( !wasSelected && enviroType == Cell.ENVIROTYPE.E_GRASS )
        {
          wasSelected = true;
          monster.GetComponent<UIToggle>().value = true;
          monster.MonstrerClick();
        }
        else
        {
          monster.GetComponent<UIToggle>().value = false;
        }
      }
      else
      {
        monster.GetComponent<UIToggle>().value = false;
      }
    }
  }

  System.Collections.IEnumerator Start()
  {
    // Waiting one frame lets the grids lay out their children before the scroll bar and position
    // are reset.
    yield return null;
    scrollViewMonsters.verticalScrollBar.value = 0f;
    scrollViewMonsters.ResetPosition();
  }
  
  void OnEnable()
  {
    // wasSelected is set only in Awake. If no grass monster was unlocked then, the stats panel is
    // not reactivated here, even after later clicks.
    if( wasSelected )
    {
      if( lastMonsterClicked && lastMonsterClicked.GetUnlocked() )
      {
        MonoBehaviourSingleton<Holder>.Instance.enemyStatsContainer.gameObject.SetActive( true );
      }
    }
  }
}
