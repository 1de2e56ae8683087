/*
 * Lays out a blacksmith room with a character widget that tweens aside when talk opens. Backpack
 * and inventory panels are shown together with either a storage panel or an upgrade panel, in
 * place of the room buttons. OpenContainer rewinds the tween, detaches the widget's anchors on the
 * first open, and places both panels at aspect-dependent positions. OnUpgrade takes the item in
 * the first slot of the shared upgrade logic, adds a copy one level higher to a free backpack
 * slot, removes the original and saves the backpack.
 */
using UnityEngine;

/// <summary>
/// Blacksmith container.
/// </summary>
public class BlacksmithContainer : TownRoomBaseContainer
{
	public GameObject containerInventory;
	public GameObject containerBackpack;
	public GameObject blacksmithItems;
	public GameObject blacksmithUpgrade;

  public TweenPosition tweenPos;
  private bool anchorsCleaned;

	public override void OpenContainer()
	{
		base.OpenContainer();

    tweenPos.enabled = false;
    // The tween is disabled and its factor zeroed before repositioning, so a tween still running
    // cannot overwrite the reset position.
    tweenPos.tweenFactor = 0f;
    if(!anchorsCleaned)
    {
      var widget = tweenPos.GetComponent<UIWidget>();
      widget.ResetAndUpdateAnchors();
      widget.leftAnchor.target = null;
      widget.rightAnchor.target = null;
      widget.topAnchor.target = null;
      widget.bottomAnchor.target = null;
      anchorsCleaned = true;
    }
    tweenPos.cachedTransform.localPosition = Vector3.zero;

		// Each pair of vectors differs only in x, so only the horizontal placement depends on what
		// LerpVectorByAspects returns.
		Vector3 backpackNewPos = Helpers.LerpVectorByAspects( new Vector3( -26.7f, 19.2f, 0f ), new Vector3( -14f, 19.2f, 0f ) );
		Vector3 inventoryNewPos = Helpers.LerpVectorByAspects( new Vector3( -206f, 17f, 0f ), new Vector3( -187f, 17f, 0f ) );

		containerBackpack.transform.localPosition = backpackNewPos;
		containerInventory.transform.localPosition = inventoryNewPos;
	}

  public override void OnShowTalk()
  {
    base.OnShowTalk();
    containerInventory.SetActive( false );
    containerBackpack.SetActive( false );
    buttonsContainer.SetActive( false );
    float rootLeftX = NGUITools.GetRoot( this.gameObject ).GetComponent<UIPanel>().GetSides( transform.parent )[0].x;
    float dialogLeftX = dialogBox.transform.FindChild( "Frame" ).GetComponent<UIWidget>().GetSides( transform.parent )[0].x;

    Vector3 nextPos = tweenPos.cachedTransform.localPosition;
    // For example, a root left of -500 and a frame left of -100 give -300 + 70 = -230.
    nextPos.x = Mathf.Lerp( rootLeftX, dialogLeftX, 0.5f ) + 70;

    tweenPos.from = Vector3.zero;
    tweenPos.to = nextPos;
    tweenPos.enabled = true;
    tweenPos.PlayForward();
  }

  public override void OnHideDialog()
  {
    base.OnHideDialog();
    tweenPos.PlayReverse();
  }

	public void OnStoprageOpen()
	{
		containerBackpack.SetActive( true );
		containerInventory.SetActive( true );
		blacksmithItems.SetActive( true );
		buttonsContainer.SetActive( false );
	}

	public void OnStoprageHide()
	{
		containerBackpack.SetActive( false );
		containerInventory.SetActive( false );
		blacksmithItems.SetActive( false );
		buttonsContainer.SetActive( true );
    // Closing storage also plays the tween back, which returns the character to its base position.
    tweenPos.PlayReverse();
	}

	public void OnUpgradeOpen()
	{
		containerBackpack.SetActive( true );
		containerInventory.SetActive( true );
		blacksmithUpgrade.SetActive( true );
		buttonsContainer.SetActive( false );
	}

	public void OnUpgradeHide()
	{
		containerBackpack.SetActive( false );
		containerInventory.SetActive( false );
		blacksmithUpgrade.SetActive( false );
		buttonsContainer.SetActive( true );
    tweenPos.PlayReverse();
	}

	public void OnUpgrade()
	{
		BlacksmithUpgradeLogic blacksmithUpgradeLogic = MonoBehaviourSingleton<Holder>.Instance.blacksmithUpgradeLogic;
		BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;

		GameItem gameItem = blacksmithUpgradeLogic.GetGameItem( 0 );

		if( gameItem != null )
		{
			// A negative slot id means there is no free backpack slot. The method then returns
			// before the original item is removed, so the item stays where it was.
			int slotId = backpackLogic.GetBackbackFreeSlotId_Item();

			if( slotId < 0 )
			{
				Debug.Log( "No slot to add item" );
				return;
			}

			Debug.Log( "slotId " + slotId );

			int level = gameItem.itemData.level + 1;

			// The upgraded copy is created before the source is removed, and the save runs last.
			// The level passed is the old level plus one, so a level 2 item becomes level 3.
			backpackLogic.AddItemPrefab( gameItem.itemData.itemId, slotId, level, false );
			gameItem.RemoveItem();
			backpackLogic.SaveBackpack( true );
			Debug.Log( "Success Upgraded Item to Level: " + level );
		}
		else
		{
			Debug.Log( "Slot is empty " );
		}
	}

}
