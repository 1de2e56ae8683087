using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chest opening window. OpenWindow shows the closed chest; a tap plays the opening animation,
/// whose event (AnimConector.RewardAfterTap) calls AfterTap: the chest's rewards are rolled for the
/// player's level, shown in the reward slots and granted (items into the backpack, gold and
/// diamonds into the stats), the chest is counted as opened, and the save is written.
/// </summary>
public class ChestRewardWindow : MonoBehaviour {
	public Animator anim;
	public UI2DSprite[] rewardIcons = new UI2DSprite[0];
	public UILabel[] rewardLabels = new UILabel[0];
	public Sprite moneySprite;
	public Sprite diamondSprite;
	public GameObject btnClose;

	[System.NonSerialized]
	public List<ItemReward> rewards = new List<ItemReward>();

	int chestId;
	bool tapped;

	public void OpenWindow(int chestId) {
		this.chestId = chestId;
		tapped = false;
		rewards.Clear();
		gameObject.SetActive(true);
		ShowRewards();
		btnClose.SetActive(false);
		anim.Play("chest_idle", 0, 0);
	}

	public bool IsOpen() {
		return gameObject.activeSelf;
	}

	public void OnChestTap() {
		if (tapped) {
			return;
		}
		tapped = true;
		anim.Play("chest_open", 0, 0);
	}

	public void AfterTap() {
		PersistenceData persistence = MonoBehaviourSingleton<PersistenceData>.Instance;
		PlyStats stats = persistence.SaveData.PlyStats;
		ChestRewardLogic logic = ASingleton<GameManager>.Instance.chestRewardLogic;
		rewards = logic.GetRewardsFromChest(chestId, stats.Level);

		for (int i = 0; i < rewards.Count; i++) {
			ItemReward reward = rewards[i];
			if (reward.IsMoney()) {
				stats.StatsMoney += reward.itemCount;
			} else if (reward.IsDiamond()) {
				stats.StatsDiamonds += reward.itemCount;
				stats.DiamondsGetTotal += reward.itemCount;
				ASingleton<FlurryLogic>.Instance.LogDiamondsGet(DiamondsGetPlaceType.ChestReward, reward.itemCount, stats.DiamondsGetTotal);
			} else {
				BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;
				for (int c = 0; c < reward.itemCount; c++) {
					backpackLogic.AddItemToBackpack(reward.itemId, 0);
				}
			}
		}
		persistence.SaveData.Statistics[(int)GameStatsType.ChestsOpened]++;
		AchievementsManager.TriggerAchievement(AchivementType.Open100Chests);
		ShowRewards();
		btnClose.SetActive(true);
		persistence.Save();
	}

	public void OnClose() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Fills one slot per reward (icon and count, items with their name) and hides the rest.
	/// </summary>
	void ShowRewards() {
		for (int i = 0; i < rewardIcons.Length; i++) {
			bool used = i < rewards.Count;
			rewardIcons[i].gameObject.SetActive(used);
			rewardLabels[i].gameObject.SetActive(used);
			if (!used) {
				continue;
			}
			ItemReward reward = rewards[i];
			if (reward.IsMoney()) {
				rewardIcons[i].sprite2D = moneySprite;
				rewardLabels[i].text = reward.itemCount.ToString();
			} else if (reward.IsDiamond()) {
				rewardIcons[i].sprite2D = diamondSprite;
				rewardLabels[i].text = reward.itemCount.ToString();
			} else {
				ItemPreset preset = ASingleton<GameManager>.Instance.chestRewardLogic.itemPresetManager.GetPreset(reward.itemId);
				rewardIcons[i].sprite2D = preset.icon;
				rewardLabels[i].text = preset.GetLocalizeName() + " x" + reward.itemCount;
			}
		}
	}
}
