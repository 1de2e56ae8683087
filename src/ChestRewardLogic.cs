using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

#endif

[System.Serializable]
public class ItemReward {
	public int itemId;
	public int itemCount = 1;

	public ItemReward () {
	}

	public ItemReward (int itemId, int itemCount) {
		this.itemId = itemId;
		this.itemCount = itemCount;
	}

	public bool IsDiamond() {
		return itemId == (int)RewardType.Diamond;
	}

	public bool IsMoney() {
		return itemId == (int)RewardType.Money;
	}
}

[System.Serializable]
public class MoneyDiamondsReward {
	public int moneyMin;
	public int moneyMax;
	public int diamondsMin;
	public int diamondsMax;

	public MoneyDiamondsReward () {
	}

	public int GetMoney() {
		return Random.Range (moneyMin, moneyMax + 1);
	}

	public int GetDiamonds() {
		return Random.Range (diamondsMin, diamondsMax + 1);
	}
}

[System.Serializable]
public class ChestItemGroup {

	public RewardType rewardType;
	public int minCount = 1;
	public int maxCount = 10;

	public ChestItemGroup () {
	}
}

[CreateAssetMenu]
public class ChestRewardLogic : ScriptableObject {

	public ItemsPresetsManager itemPresetManager;
	[Header("Test losowanie itemow")]
	public int testPlayerLevel;
	public bool test;


	[Header("Item Rewards")]
	public List<ChestItemGroup> itemGroupsChest_1 = new List<ChestItemGroup>();
	public List<ChestItemGroup> itemGroupsChest_2 = new List<ChestItemGroup>();
	public List<ChestItemGroup> itemGroupsChest_3 = new List<ChestItemGroup>();
	public List<ChestItemGroup> itemGroupsChest_4 = new List<ChestItemGroup>();
	public List<ChestItemGroup> itemGroupsChest_5 = new List<ChestItemGroup>();
	public List<ChestItemGroup> itemGroupsChest_Gold = new List<ChestItemGroup>();
	public List<ChestItemGroup> itemGroupsChest_Diamonds = new List<ChestItemGroup>();

	public int testChestId = 70000;

    public List<ItemReward> GetRewardsFromChest(int chestId, int playerLevel, int forcePlusItemLevel = -1) {

        Debug.Log("----------------Chest Player Level: " + playerLevel);

        var result = new List<ItemReward>();
        if (chestId == 70000 || chestId > 70006) {
            result = this.PickRewards(this.itemGroupsChest_1, playerLevel, forcePlusItemLevel);
        } else if (chestId == 70001) {
            result = this.PickRewards(this.itemGroupsChest_2, playerLevel, forcePlusItemLevel);
        } else if (chestId == 70002) {
            result = this.PickRewards(this.itemGroupsChest_3, playerLevel, forcePlusItemLevel);
        } else if (chestId == 70003) {
            result = this.PickRewards(this.itemGroupsChest_4, playerLevel, forcePlusItemLevel);
        } else if (chestId == 70004) {
            result = this.PickRewards(this.itemGroupsChest_Gold, playerLevel, forcePlusItemLevel);
        } else if (chestId == 70005) {
            result = this.PickRewards(this.itemGroupsChest_Diamonds, playerLevel, forcePlusItemLevel);
        } else if (chestId == 70006) {
            result = this.PickRewards(this.itemGroupsChest_5, playerLevel, forcePlusItemLevel, 5, true);
        }

        return result;
    }

	public List<ItemReward> PickRewards (List<ChestItemGroup> itemGroupsChest, int playerLevel, int forcePlusItemLevel = 0, int minItemLevel = 0, bool isLastFromSet = false) {

		List<ItemReward> rewards = new List<ItemReward> ();

		if (itemPresetManager == null) {
			itemPresetManager = Resources.Load<ItemsPresetsManager> ("ItemsPresetsManager");
		}

		List<ItemPreset> itemPresetsWeapon = itemPresetManager.weaponPresets;
		List<ItemPreset> itemPresetsArmor = itemPresetManager.armorPresets;

        int maxItemLevel = Mathf.Max(Mathf.RoundToInt(PersistenceData.Instance.GetStatisticValue(GameStatsType.ChestsOpened) / 3.0f), playerLevel);
				
		if (forcePlusItemLevel > 0) {
			maxItemLevel += forcePlusItemLevel;
		}

		List<ItemPreset> matchingItemPresets = new List<ItemPreset> ();

		for (int i = 0; i < itemGroupsChest.Count; ++i) {

			ChestItemGroup chestItemGroup = itemGroupsChest [i];

			RewardType rewardType = chestItemGroup.rewardType;
			int randCount = Random.Range (chestItemGroup.minCount, chestItemGroup.maxCount);

			if (randCount <= 0) {
				continue;
			}

			if (rewardType == RewardType.Item) {

				if (isLastFromSet && i == itemGroupsChest.Count - 1) {
					matchingItemPresets = itemPresetsWeapon.FindAll (it => it.groupId >= 0 && it.setId > 0 && rewards.Find (rew => rew.itemId == it.id) == null);
					matchingItemPresets.AddRange (itemPresetsArmor.FindAll (it => it.groupId >= 0 && it.setId > 0 && rewards.Find (rew => rew.itemId == it.id) == null));
				} else {

					matchingItemPresets = itemPresetsWeapon.FindAll (it => it.groupId >= 0 && it.levelReq <= maxItemLevel
#if UNITY_EDITOR
					&& it.id != 101010001
						&& it.id != 101010002
						&& it.id != 101010003
						&& it.id != 101010004
						&& it.id != 101010005
						&& it.id != 101010006
						&& it.id != 101010007
						&& it.id != 101010008
						&& it.id != 101010009
						&& it.id != 101010010
						&& it.id != 101010011
						&& it.id != 101010012
						&& it.id != 101010013
						&& it.id != 101010014
						&& it.id != 101010015
						&& it.id != 101010016
						&& it.id != 101010017
						&& it.id != 101010018
						&& it.id != 101010019
						&& it.id != 101010020
						&& it.id != 101010021
						&& it.id != 101010022
						&& it.id != 101010023
						&& it.id != 101010024
#endif
					&& rewards.Find (rew => rew.itemId == it.id) == null);
					matchingItemPresets.AddRange (itemPresetsArmor.FindAll (it => it.groupId >= 0 && it.levelReq <= maxItemLevel
#if UNITY_EDITOR
					&& it.id != 202010001
						&& it.id != 202010002
						&& it.id != 202010003
						&& it.id != 202010004
						&& it.id != 202010005
						&& it.id != 202010006
						&& it.id != 202010007
						&& it.id != 202010008
						&& it.id != 202010009
						&& it.id != 202010010
						&& it.id != 202010011
						&& it.id != 202010012
						&& it.id != 202010013
						&& it.id != 202010014
						&& it.id != 202010015
						&& it.id != 202010016
						&& it.id != 202010017
						&& it.id != 202010018
						&& it.id != 202010019
						&& it.id != 202010020
						&& it.id != 202010021
						&& it.id != 202010022
						&& it.id != 202010023
						&& it.id != 202010024
#endif
					&& rewards.Find (rew => rew.itemId == it.id) == null));

					if (minItemLevel > 0  && minItemLevel >= maxItemLevel + 5) {
						for (int j = matchingItemPresets.Count - 1; j >= 0; --j) {
							if (matchingItemPresets.Count > 1 && matchingItemPresets[j].levelReq < minItemLevel) {
								matchingItemPresets.RemoveAt(j);
							}
						}
					}
				}

				if (matchingItemPresets.Count > 0) {
					ItemPreset randItemPreset = matchingItemPresets [Random.Range (0, matchingItemPresets.Count)];
					ItemReward itemReward = new ItemReward ();
					itemReward.itemId = randItemPreset.id;
					itemReward.itemCount = randCount;
					rewards.Add (itemReward);
				}

			} else if (rewardType == RewardType.Money || rewardType == RewardType.Diamond) {
				ItemReward itemReward = new ItemReward ();
				itemReward.itemId = (int)rewardType;
				itemReward.itemCount = randCount;
				rewards.Add (itemReward);
			}
		}

		return rewards;
	}

	void OnValidate () {
		if (test) {
			test = false;

            if (!Helpers.IsChest(this.testChestId)) return;

            List<ItemReward> rewards = this.GetRewardsFromChest(this.testChestId, this.testPlayerLevel);

			Debug.Log ("\n =====chest " + this.testChestId + " ======= playerLvl: " + this.testPlayerLevel);

			for (int i = 0; i < rewards.Count; ++i) {
				if (rewards [i].itemId < 0) {
					continue;
				}
				ItemPreset itemPreset = itemPresetManager.GetPreset(rewards [i].itemId);
				Debug.Log ("item: " + itemPreset.name + " count: " + rewards [i].itemCount + " req lvl: " + itemPreset.levelReq);

			}
		}
	}
}
