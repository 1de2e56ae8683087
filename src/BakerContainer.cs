/*
 * Drives a town room where a character widget slides toward a dialog box, with a bake panel and a
 * one-time FB reward button. OpenContainer puts the widget back at its base spot and shows the
 * talk cloud. OnShowTalk tweens the widget to a point between the screen's left edge and the
 * dialog frame, and OnHideDialog plays that tween back. OnShowBake and OnHideBake swap the bake
 * panel with the room buttons and add or remove the hardware back-button listener, which OnDisable
 * also removes.
 */
using UnityEngine;

/// <summary>
/// Baker container.
/// </summary>
public class BakerContainer : TownRoomBaseContainer
{
  public LoafsContainer loafContainer;
  public GameObject     BtnBake;

  public TweenPosition  tweenPos;
  public UILabel        fbTxt;

  private Vector3       baseCharPos = Vector3.zero;
  private bool          anchorsCleaned;

  public TalkCloud      talkCloud;

  public override void OpenContainer()
  {
    base.OpenContainer();

    // On the first open only, the anchors are reset to the current layout and then detached. After
    // that, localPosition writes and tweens are not pulled back by anchor updates.
    if( !anchorsCleaned )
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
    
    loafContainer.OnClose();
    talkCloud.Open();
    refreshFB();
	  // Subscribed players do not see the bake button.
	  BtnBake.SetActive( !MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.IsSubscribe );
  }

  void refreshFB()
  {
    // The label shows the reward amount followed by the localized free text. The button's parent
    // is hidden once FBPrize is set.
    fbTxt.text = Declarations.FB_PRICE.ToString()+" "+Localization.Get("free");
    fbTxt.transform.parent.gameObject.SetActive( !MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.FBPrize );
  }
  public override void OnShowTalk()
  {
    base.OnShowTalk();
    float rootLeftX = NGUITools.GetRoot( this.gameObject ).GetComponent<UIPanel>().GetSides( transform.parent )[0].x;
    float dialogLeftX = dialogBox.transform.FindChild( "Frame" ).GetComponent<UIWidget>().GetSides( transform.parent )[0].x;

    Vector3 nextPos = tweenPos.cachedTransform.localPosition;
    // The target x is the midpoint between the root panel's left side and the dialog frame's left
    // side, plus 20. For example, a root left of -500 and a frame left of -100 give -300 + 20 =
    // -280.
    nextPos.x = Mathf.Lerp( rootLeftX, dialogLeftX, 0.5f ) + 20;

    tweenPos.from = baseCharPos;
    tweenPos.to = nextPos;
    tweenPos.enabled = true;
    tweenPos.PlayForward();

    talkCloud.Close();
  }

  public override void OnHideDialog()
  {
    base.OnHideDialog();
    tweenPos.PlayReverse();
  }

  
  public void OnShowBake()
  {
    MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
    if( !loafContainer.gameObject.activeSelf )
      loafContainer.Open();
    buttonsContainer.SetActive( false );
    talkCloud.Close();
    HardwareButtonService.AddListener( OnHideBake );
  }

  public void OnFBClick()
  {
    MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
    // Diamonds are added only while FBPrize is false, so repeated clicks grant the reward once,
    // but the page opens on every click.
    if( !MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.FBPrize )
    {
      MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.FBPrize = true;
      MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.StatsDiamonds += Declarations.FB_PRICE;
      MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.DiamondsGetTotal += Declarations.FB_PRICE;
      ASingleton<FlurryLogic>.Instance.LogDiamondsGet( DiamondsGetPlaceType.Facebook, Declarations.FB_PRICE,
        MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.DiamondsGetTotal );
      MonoBehaviourSingleton<PersistenceData>.Instance.Save();
    }
    refreshFB();
    Application.OpenURL( "https://www.facebook.com/samplestudiopage/" );
  }

  public void OnHideBake()
  {
    MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
    if( loafContainer.gameObject.activeSelf )
      loafContainer.OnClose();
    buttonsContainer.SetActive( true );
    HardwareButtonService.RemoveListener( OnHideBake );
  }

	void OnDisable()
  {
    talkCloud.Close();
		if( Application.isPlaying )
		{
			HardwareButtonService.RemoveListener( OnHideBake );
			HardwareButtonService.RemoveListener( OnHideDialog );
		}
	}
}
