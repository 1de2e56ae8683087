/*
 * Plays the loaf-use animation, then accepts the no-moves popup, restores input and idles the
 * game.
 */
using UnityEngine;

public class BreadUseAnim : MonoBehaviour
{
	public void PlayBreadUseAnim()
	{
		gameObject.SetActive(true);
	}
	
	public void OnBreadUseAnimEnd()
	{
		Holder.Instance.noMovesLoafsPopup.OnAccept();
		InputController.Instance.enabled = true;
		GameLogic.Instance.State = GameLogic.STATE.ST_DONOTHING;
		
		gameObject.SetActive(false);
	}
	
	
}
