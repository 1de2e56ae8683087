using UnityEngine;

/// <summary>
/// One hero portrait in the tavern shop: shows its face and its picked, selected and locked marks;
/// a click selects it in the tavern, PickHero makes it the player's hero.
/// </summary>
public class SelectHeroTavern : MonoBehaviour {

	public int heroID;
	public int price;
	public UI2DSprite face;
	public GameObject pickedGo;
	public GameObject selectedGo;
	public GameObject lockedGo;

	private TavernContainer tavern;

	public void Initialize (TavernContainer tavern, PlayerProfileSet profileSet) {
		this.tavern = tavern;
		face.sprite2D = profileSet.GetSpriteId (heroID, 1);
	}

	public void SetPicked (bool value) {
		pickedGo.SetActive (value);
	}

	public void SetSelected (bool value) {
		selectedGo.SetActive (value);
	}

	public void SetUnlocked (bool value) {
		lockedGo.SetActive (!value);
	}

	/// <summary>
	/// NGUI click: shows this hero in the tavern.
	/// </summary>
	void OnClick () {
		MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton ();
		tavern.UpdatePlayerFace (heroID);
		tavern.RefreshCharacterItems ();
	}

	/// <summary>
	/// Makes this hero the player's portrait, saves and refreshes the tavern.
	/// </summary>
	public void PickHero () {
		MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlayerPortraitId = heroID;
		MonoBehaviourSingleton<PersistenceData>.Instance.Save ();
		tavern.UpdatePlayerFace (heroID);
		tavern.RefreshCharacterItems ();
	}
}
