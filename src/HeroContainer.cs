/*
 * Opens the hero screen with backpack and inventory panels and keeps the three inventory magic
 * slots at fixed spots. The first InitMageSlots call records each slot's local position. On every
 * open, ResetMageSlots reparents the slots under realMageSlotsParent and restores those positions,
 * so slots moved elsewhere come back. OpenContainer then updates both panels' aspect positions
 * before showing them.
 */
using UnityEngine;

public class HeroContainer : TownRoomBaseContainer
{
	public GameObject backpackContainer;
	public GameObject inventoryContainer;
	public Transform  realMageSlotsParent;
  public Vector3[]  realMageSlotPoses = new Vector3[3];

  /// <summary>
  /// NonSerialized keeps Unity from saving this flag, so it starts false after each load and the
  /// positions are captured again.
  /// </summary>
  [System.NonSerialized]
  public bool wasInit;

	private ContainerPlayer containerPlayer;  

  private void Awake()
  {
    if( !wasInit )
      InitMageSlots();
		containerPlayer = FindObjectOfType<ContainerPlayer>();
	}

	void Start()
	{
	}

  public void InitMageSlots()
  {
    wasInit = true;
    BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;
    // Positions are read relative to whatever parent the slots have at this moment, then later
    // applied as local positions under realMageSlotsParent.
    realMageSlotPoses[0] = backpackLogic.inventoryMagicSlot_1.transform.localPosition;
    realMageSlotPoses[1] = backpackLogic.inventoryMagicSlot_2.transform.localPosition;
    realMageSlotPoses[2] = backpackLogic.inventoryMagicSlot_3.transform.localPosition;
  }

  [ContextMenu("ResetMageSlots")]
	public void ResetMageSlots()
	{
    if( !wasInit )
      InitMageSlots();
		BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;
		backpackLogic.inventoryMagicSlot_1.transform.SetParent( realMageSlotsParent );
		backpackLogic.inventoryMagicSlot_2.transform.SetParent( realMageSlotsParent );
		backpackLogic.inventoryMagicSlot_3.transform.SetParent( realMageSlotsParent );
	  backpackLogic.inventoryMagicSlot_1.transform.localPosition = realMageSlotPoses[0];
	  backpackLogic.inventoryMagicSlot_2.transform.localPosition = realMageSlotPoses[1];
	  backpackLogic.inventoryMagicSlot_3.transform.localPosition = realMageSlotPoses[2];
	}

  public override void OpenContainer()
  {
		MonoBehaviourSingleton<PlayerLogic>.Instance.SetStatsOnHeroContainerOpen();
		base.OpenContainer();
		ResetMageSlots();
		backpackContainer.GetComponent<AspectPosition>().UpdatePosition();
		inventoryContainer.GetComponent<AspectPosition>().UpdatePosition();
		backpackContainer.SetActive( true );
    inventoryContainer.SetActive( true );

    containerPlayer.UpdateContainerPlayer();
  }
    
  public override void OnShowTalk()
  {
    
  }

  public override void OnHideDialog()
  {
    
  }

  public void OnClose()
  {
    this.gameObject.SetActive( false );
  }
  
  /// <summary>
  /// Because this uses activeSelf, a container hidden only by an inactive parent still counts as
  /// open and gets closed.
  /// </summary>
  public void ToggleContainer()
  {
    if( this.gameObject.activeSelf )
      OnClose();
    else
      OpenContainer();
  }
}
