/*
 * Shows the end-of-round summary of a networked duel and tracks rematch votes. OpenWindow adds the
 * result to the shared networkGame scores, then maps players to sides. The master client sits on
 * the left and the other client on the right, so avatars, win/lose marks and scores are swapped
 * for the non-master. RefreshPlayAgain marks the local vote on the local side and the opponent's
 * yes or no on the other side, using MePlayAgain, OpponentPlayAgain and MeSide from networkGame.
 */
using UnityEngine;

public class ContainerPvPSummary: MonoBehaviour {

  public UI2DSprite SprLeftAvatar;
  public GameObject LeftWin;
  public GameObject LeftLose;
  public GameObject LeftShine;
  public GameObject LeftOk;
  public GameObject LeftNot;
  public UI2DSprite SprRightAvatar;
  public GameObject RightWin;
  public GameObject RightLose;
  public GameObject RightShine;
  public GameObject RightOk;
  public GameObject RightNot;
  public UILabel RightScore;
  public UILabel LeftScore;

  public void OpenWindow ( bool win ) {
    MonoBehaviourSingleton<GameLogic>.Instance.menuPvP.TourOff ();
    this.gameObject.SetActive ( true );

    // Every mark is cleared first, so a reopened window does not keep marks from the previous
    // round.
    LeftOk.SetActive ( false );
    LeftNot.SetActive ( false );
    RightOk.SetActive ( false );
    RightNot.SetActive ( false );
    LeftWin.SetActive ( false );
    LeftLose.SetActive ( false );
    LeftShine.SetActive ( false );
    RightWin.SetActive ( false );
    RightLose.SetActive ( false );
    RightShine.SetActive ( false );

    PlayerProfileSet PlayerProfileSet = Resources.Load<PlayerProfileSet> ( "SpriteSets/PlayerProfileSet" );

		// Each call adds one point, so calling OpenWindow twice for one round counts the round
		// twice.
		if ( win ) {
			MonoBehaviourSingleton<GameLogic>.Instance.networkGame.ScoreMe ++;
		}
		else {
			MonoBehaviourSingleton<GameLogic>.Instance.networkGame.ScoreOpponent ++;
		}

    // For example, a non-master client that wins gets left(false) and right(true), and its own
    // score goes to the right label.
    if ( PhotonNetwork.isMasterClient ) {
      SprLeftAvatar.sprite2D = PlayerProfileSet.GetSpriteId ( MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId, 2 );
      SprRightAvatar.sprite2D = PlayerProfileSet.GetSpriteId ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentPhotoId, 2 );

      left ( win );
      right ( !win );

      LeftScore.text = MonoBehaviourSingleton<GameLogic>.Instance.networkGame.ScoreMe.ToString ();
      RightScore.text = MonoBehaviourSingleton<GameLogic>.Instance.networkGame.ScoreOpponent.ToString ();
    } else {
      SprLeftAvatar.sprite2D = PlayerProfileSet.GetSpriteId ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentPhotoId, 2 );
      SprRightAvatar.sprite2D = PlayerProfileSet.GetSpriteId ( MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId, 2 );

      left ( !win );
      right ( win );

      LeftScore.text = MonoBehaviourSingleton<GameLogic>.Instance.networkGame.ScoreOpponent.ToString ();
      RightScore.text = MonoBehaviourSingleton<GameLogic>.Instance.networkGame.ScoreMe.ToString ();
    }
    
    RefreshPlayAgain ();
  }

  /// <summary>
  /// When true, this shows win plus shine; otherwise it shows lose. Win and lose are never on
  /// together.
  /// </summary>
  void left ( bool win ) {
    LeftWin.SetActive ( win );
    if ( win ) {
      LeftLose.SetActive ( false );
    } else {
      LeftLose.SetActive ( true );

    }
    LeftShine.SetActive ( win );
  }

  void right ( bool win ) {
    RightWin.SetActive ( win );
    if ( win ) {
      RightLose.SetActive ( false );
    } else {
      RightLose.SetActive ( true );
    }
    RightShine.SetActive ( win );
  }

  public void ClickBackToTown () {
    PhotonNetwork.LeaveRoom ();
  }

  public void ClickPlayAgain () {
    MonoBehaviourSingleton<GameLogic>.Instance.networkGame.MarkPlayAgain ();
  }

  public void RefreshPlayAgain () {
    if ( PhotonNetwork.isMasterClient ) {
      // Only a value of 1 turns the local check on. Nothing in this method hides the local check;
      // only OpenWindow clears it.
      if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.MePlayAgain == 1 ) {
        LeftOk.SetActive ( true );
      }
    } else {
      if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.MePlayAgain == 1 ) {
        RightOk.SetActive ( true );
      }
    }

    // MeSide -1 puts the opponent's mark on the right, and 1 puts it on the left. Any other
    // MeSide, or an OpponentPlayAgain other than 1 or -1, leaves the opponent's marks unchanged.
    if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.MeSide == -1 ) {
      if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentPlayAgain == 1 ) {
        RightOk.SetActive ( true );
        RightNot.SetActive ( false );
      }
      if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentPlayAgain == -1 ) {
        RightOk.SetActive ( false );
        RightNot.SetActive ( true );
      }
    } else if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.MeSide == 1 ) {
      if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentPlayAgain == 1 ) {
        LeftOk.SetActive ( true );
        LeftNot.SetActive ( false );
      }
      if ( MonoBehaviourSingleton<GameLogic>.Instance.networkGame.OpponentPlayAgain == -1 ) {
        LeftOk.SetActive ( false );
        LeftNot.SetActive ( true );
      }
    }
  }
}
