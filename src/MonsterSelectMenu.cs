/*
 * A button in the monster list. Its icon is the preset's icon when unlocked and a question-mark
 * sprite otherwise. A click fills the enemy stats panel for an unlocked monster or closes it for a
 * locked one. Initialize and SetUnlocked need to run before Start, which reads the unlock flag
 * once; the list calls both right after creating the button.
 */
using UnityEngine;

public class MonsterSelectMenu: MonoBehaviour {

  public int        monsterId;
  private UIButton button;

  public EnemyStatsContainer enemyStatsContainer;

  private EnemyPresetsManager       enemyPresetsManager;
  private MonstersListContainer   monsterListContainer;

  private bool isUnlocked;

  public void Initialize( EnemyPresetsManager enemyPresetsManager, MonstersListContainer monsterListContainer )
	{
    this.enemyPresetsManager = enemyPresetsManager;
    this.monsterListContainer = monsterListContainer;
	}

  void Awake() {
    button = GetComponent<UIButton>();

    // A button that has no manager from Initialize loads its own from Resources.
    if( enemyPresetsManager == null )
      enemyPresetsManager = Resources.Load<EnemyPresetsManager>( "EnemyPresetsManager" );
  }

  void Start() {
    EnemyPreset preset = enemyPresetsManager.GetPreset( monsterId );

    if( isUnlocked )
      button.normalSprite2D = preset.icon;
    else
      button.normalSprite2D = MonoBehaviourSingleton<GemSpriteManager>.Instance.sprGemSet.GetSprite( "enemy_questionmark" );
  }

  public void MonstrerClick()
  {
    MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

    EnemyPreset preset = enemyPresetsManager.GetPreset( monsterId );
    if( isUnlocked )
      enemyStatsContainer.FillOpen( preset, null, false );
    else
      enemyStatsContainer.Close();

    // The list remembers the last clicked button, locked or not, and checks it again on enable.
    monsterListContainer.lastMonsterClicked = this;
  }

  public void SetUnlocked( bool value )
  {
    isUnlocked = value;
  }

  public bool GetUnlocked()
  {
    return isUnlocked;
  }
}
