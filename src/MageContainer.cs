/*
 * Runs the mage room: a character that tweens toward the dialog when talk opens, and a shop that
 * replaces the room buttons with the mage item list and backpack magic slots. OpenContainer always
 * starts with the shop hidden, detaches the character's anchors on the first open, and resets its
 * position. Each open panel registers its close method with HardwareButtonService and removes it
 * on close. OnDisable removes both listeners.
 */
using UnityEngine;

public class MageContainer : TownRoomBaseContainer
{
	public GameObject btnShopGo;
	public GameObject btnTalkGo;
	public GameObject btnCloseItemsGo;
	public GameObject containerMageItems;

  public BackpackMageSlots backpackMageSlots;

	public TweenPosition tweenPos;

  private Vector3 baseCharPos = Vector3.zero;
  private bool anchorsCleaned;

  public TalkCloud talkCloud;

  public override void OpenContainer()
	{
    base.OpenContainer();
    // MageHideShop plays the tap sound too, so the sound also plays when the room opens.
    MageHideShop();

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
    tweenPos.cachedTransform.localPosition = baseCharPos;
    talkCloud.Open();
	}
    
  public override void OnShowTalk()
  {
    base.OnShowTalk();
    float rootLeftX = NGUITools.GetRoot( this.gameObject ).GetComponent<UIPanel>().GetSides( transform.parent )[0].x;
    float dialogLeftX = dialogBox.transform.FindChild( "Frame" ).GetComponent<UIWidget>().GetSides( transform.parent )[0].x;

    Vector3 nextPos = tweenPos.cachedTransform.localPosition;
    // For example, a root left of -500 and a frame left of -100 give -300 + 20 = -280.
    nextPos.x = Mathf.Lerp( rootLeftX, dialogLeftX, 0.5f ) + 20;

    tweenPos.from = baseCharPos;
    tweenPos.to = nextPos;
    tweenPos.enabled = true;
    tweenPos.PlayForward();

    talkCloud.Close();
    // The back button then closes the dialog, and OnHideDialog removes this listener again.
    HardwareButtonService.AddListener( OnHideDialog );
  }

  public override void OnHideDialog()
  {
    base.OnHideDialog();
    tweenPos.PlayReverse();
    HardwareButtonService.RemoveListener( OnHideDialog );
  }

  public void MageShowShop()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		buttonsContainer.SetActive( false );
    // The slots are activated before OnOpen. On hide, they are deactivated before OnClose.
    backpackMageSlots.gameObject.SetActive( true );
    backpackMageSlots.OnOpen();
    containerMageItems.SetActive( true );
    talkCloud.Close();
    HardwareButtonService.AddListener( MageHideShop );
	}

	public void MageHideShop()
	{
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
		buttonsContainer.SetActive( true );
		containerMageItems.SetActive( false );
    backpackMageSlots.gameObject.SetActive( false );
    backpackMageSlots.OnClose();
    HardwareButtonService.RemoveListener( MageHideShop );
	}

	void OnDisable()
	{
    talkCloud.Close();
		if( Application.isPlaying )
		{
			HardwareButtonService.RemoveListener( MageHideShop );
			HardwareButtonService.RemoveListener( OnHideDialog );
		}
	}

}
