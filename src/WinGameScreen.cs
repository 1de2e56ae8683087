/*
 * Shows the win summary. Open plays the win sound and may start tutorial 7 after dungeon 0 in
 * offline games. It then sets lastDungeonState, shows the screen with the win animation and turns
 * off board input. Online games open the PvP summary at once. Other games load the level quests
 * and open level selection 0.5 s later, followed by a cloud sync. Chest rewards can be collected
 * once per slot while the slot's icon is active.
 */
using UnityEngine;

public class WinGameScreen : MonoBehaviour
{
    public Animator anim;
    public bool forceTutorial = false;
	
	#region Chests
	/// <summary>
	/// The three chest arrays are indexed by the same reward slot, 0 to 2.
	/// </summary>
	public GameObject[] chestsOpen = new GameObject[0];
	public GameObject[] chestsClose = new GameObject[0];
	public GameObject[] chestRewardIcons = new GameObject[0];
	#endregion
	
    public GameObject btnContinueGo;
    public GameObject btnAdGo;
    public GameObject btnDiamondsGo;
    public LevelSelectContainer levelSelectContainer;
    public ContainerPvPSummary pvpSummary;


    public void OnClose(){
        gameObject.SetActive(false);
    }

    public void OnContinue() {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Town");        
    }

    public void Open() {

        MonoBehaviourSingleton<SndManager>.Instance.PlayGameWin();
	    
	    if(!MonoBehaviourSingleton<GameLogic>.Instance.IsOnlineGame()){			
		    // TUTORIAL OVER DUNGEON 1 WIN
		    int dungeonId = ASingleton<GameManager>.Instance.GetDungeonId(MonoBehaviourSingleton<GameLogic>.Instance.dungeon);
		    // The tutorial starts only if it is not marked seen or forceTutorial is set, the
		    // dungeon id is 0, tutorials are enabled and it is not completed.
		    if(!MonoBehaviourSingleton<PersistenceData>.Instance.GetTutorial(7) || (forceTutorial == true)){
			    if(dungeonId == 0){
				    TutorialBase tt = MonoBehaviourSingleton<Holder>.Instance.GetTutororial(7);
				    if(!ASingleton<GameManager>.Instance.disableTutorials && !tt.IsCompleted()){
					    tt.StartTutorial();
				    }
			    }
		    }
	    }
	    
        ASingleton<GameManager>.Instance.lastDungeonState = 1;
        gameObject.SetActive(true);
        // Playing from time 0 restarts the animation even when the screen is already open.
        anim.Play("summary_win", 0, 0);

        // Input is turned off here only in the Board scene. ShowLevelSelecContainer turns it off
        // in any scene.
        if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Board"){
            MonoBehaviourSingleton<InputController>.Instance.enabled = false;
        }		
        // The online path returns early, so neither ShowLevelSelecContainer nor its cloud sync
        // runs from here.
        if(MonoBehaviourSingleton<GameLogic>.Instance.IsOnlineGame()){
            pvpSummary.OpenWindow(true);
            return;		
        }		
		
		levelSelectContainer.LoadCurrentLevelQuests(ASingleton<GameManager>.Instance.currentDungeonLevelNumber);
		levelSelectContainer.SetCloseButtons(false);
        // The call goes by method name, so renaming ShowLevelSelecContainer silently stops it.
        Invoke("ShowLevelSelecContainer", 0.5f);// para que se vean las post lluvia en pantalla, si no tapaba el teleport
    }

    public void ShowLevelSelecContainer() {
        // Open level-up and backpack windows are closed before level selection opens.
        if(MonoBehaviourSingleton<MainGUI>.Instance.levelupContainer.gameObject.activeSelf){
            MonoBehaviourSingleton<MainGUI>.Instance.levelupContainer.OnClose();
        }
        if(MonoBehaviourSingleton<Holder>.Instance.backpackLogic.gameObject.activeSelf){
            MonoBehaviourSingleton<Holder>.Instance.backpackLogic.ToggleBackpack(false);
        }
        MonoBehaviourSingleton<InputController>.Instance.enabled = false;

        if(MonoBehaviourSingleton<GameLogic>.Instance.IsOnlineGame()){
            pvpSummary.OpenWindow(true);
        }
        else{
            levelSelectContainer.OpenWindow();
            levelSelectContainer.ShowButtons(true);
            levelSelectContainer.SetCloseButtons(false);
        }

	    // All data is sent to the cloud after the window opens.
	    ASingleton<CloudManager>.Instance.SendAllData();
    }


    // Rewards  
    
    public void OnCollectReward1() {
        // Each button passes its slot index and a chest id: slot 0 uses 70001, slot 1 uses 70002,
        // slot 2 uses 70003.
        CollectReward(0, 70001);
    }

    public void OnCollectReward2() {
        CollectReward(1, 70002);
    }

    public void OnCollectReward3() {	    
	    CollectReward(2, 70003);
    }

    void CollectReward(int rewardId,int chestId) {
        // Collection needs the slot's icon active. Since the icon is turned off here, a second
        // click only logs.
        if (chestRewardIcons[rewardId].activeSelf == true) {
            // A bag sound plays for chest ids 70005 and 70004. Other ids play none.
            if (chestId == 70003) {
            } else if (chestId == 70005) {
                MonoBehaviourSingleton<SndManager>.Instance.PlayBagDiamond();
            } else if (chestId == 70004) {
                MonoBehaviourSingleton<SndManager>.Instance.PlayBagMoney();
            }			
			
			int dungeonId = ASingleton<GameManager>.Instance.GetDungeonId(MonoBehaviourSingleton<GameLogic>.Instance.dungeon);
            
			chestRewardIcons[rewardId].SetActive(false);
            chestsOpen[rewardId].SetActive(true);
            chestsClose[rewardId].SetActive(false);

            MonoBehaviourSingleton<Holder>.Instance.chestRewardWindow.OpenWindow(chestId);
		    
            // The collected reward is recorded for this dungeon and slot.
            MonoBehaviourSingleton<PersistenceData>.Instance.CollectStarReward(dungeonId, rewardId, false);
        }
        else {
            Debug.Log("Cant collect yet");
        }

    }

    /// <summary>
    /// Lets Open run from the inspector context menu, and only in play mode.
    /// </summary>
    [ContextMenu("Test Open")]
    void TestOpen() {
        if(Application.isPlaying)
            Open();
    }

    #region ANIM_CALL

    void playStar1(){
        MonoBehaviourSingleton<SndManager>.Instance.PlayStar(1);
    }

    void playStar2() {
        MonoBehaviourSingleton<SndManager>.Instance.PlayStar(2);
    }

    void playStar3() {
        MonoBehaviourSingleton<SndManager>.Instance.PlayStar(3);
    }

    #endregion
}
