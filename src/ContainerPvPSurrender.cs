/*
 * Confirmation window for surrendering. It refuses to open once the network game is over, and Yes
 * calls Surrender before hiding the window.
 */
using UnityEngine;

public class ContainerPvPSurrender: MonoBehaviour {

  public void OpenWindow () {
    if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.State == NetworkGameLogic.STATE_GAME.S_GAMEOVER ) {
      return;
    }
    this.gameObject.SetActive ( true );
  }
  public void ClickYes () {
    MonoBehaviourSingleton<GameLogic>.Instance.Surrender ();

    this.gameObject.SetActive ( false );
  }

  public void ClickNo () {
    this.gameObject.SetActive ( false );
  }


}
