/*
 * Shows one shop entry with limited stock and a per-unit price that rises with each purchase, and
 * handles buying one unit or all the units left. ItemShopTimeData is the saved record of which
 * preset is offered and how many units were bought. LoadItem(ItemShopTimeData) copies the bought
 * count and looks up the preset, then LoadItem(ItemPreset) re-enables the buttons and calls
 * RefreshItem. RefreshItem works out stock and prices from rarity and level requirement.
 * OnClickItem opens the shared item popup and adds copies of the buy buttons and stock bar to it,
 * and RefreshItem copies its labels into those copies. The buy handlers spend gold, add items to
 * the backpack, write the new count back into the data and flag a save.
 */
using UnityEngine;

[System.Serializable]
public class ItemShopTimeData
{
    public int id;
    public int itemId;
    /// <summary>
    /// Written by the buy handlers just before PersistenceData.saveOnNextFrame is set.
    /// </summary>
    public int boughtCount = 0;

    public ItemShopTimeData(int id, int itemId)
    {
        this.id = id;
        this.itemId = itemId;
    }

    public ItemShopTimeData()
    { }
}

public class ItemShopTime : MonoBehaviour 
{
    public UILabel labelName;
	public UILabel labelRankValue;
	public UILabel labelInStoreValue;
	public UILabel labelBuyOneValue;
	public UILabel labelBuyAllValue;

    public UI2DSprite itemSpr;
    public UISlider sliderRank;

    public UIButton btnBuyOne;
    public UIButton btnBuyAll;

    public GameObject inStoreSlider;
    
    // privates
    ItemPreset preset;
    /// <summary>
    /// Cost of the next unit and of all remaining units; both are recomputed by RefreshItem after
    /// each purchase.
    /// </summary>
    int priceOne;
    int priceAll;
    /// <summary>
    /// Stock size chosen from rarity: 10, 50 or 100.
    /// </summary>
    int itemsToBuyBaseCount;
    /// <summary>
    /// Working copy of ItemShopTimeData.boughtCount, kept in step by the buy handlers.
    /// </summary>
    int boughtCount;
    /// <summary>
    /// Label color captured while the buy-all button is enabled, then reapplied when the buttons
    /// are enabled again.
    /// </summary>
    Color btnFontColor;
    /// <summary>
    /// Set by LoadItem; until then both buy handlers return without doing anything.
    /// </summary>
    bool wasInit;

    
    ItemShopTimeData itemShopTimeData;

    // Test
    public bool test;


    /// <summary>
    /// Buying needs this overload, because the buy handlers refuse to run while itemShopTimeData is
    /// null.
    /// </summary>
    public void LoadItem(ItemShopTimeData itemShopTimeData)
    {
        this.itemShopTimeData = itemShopTimeData;
        boughtCount = itemShopTimeData.boughtCount;

        LoadItem(
            ASingleton<GameManager>.Instance.itemsPresetsManager.GetPreset(itemShopTimeData.itemId)
        );
    }

    public void LoadItem(ItemPreset itemPreset)
    {
        wasInit = true;
        // The color is read only from an enabled button, so a greyed-out color from a disabled
        // state is not kept.
        if (btnBuyAll.isEnabled)
            btnFontColor = labelBuyAllValue.color;

        Helpers.SetButton(btnBuyOne, true);
        labelBuyOneValue.color = btnFontColor;

        Helpers.SetButton(btnBuyAll, true);
        labelBuyAllValue.color = btnFontColor;

        RefreshItem(itemPreset);
    }

    public void RefreshItem(ItemPreset preset)
    {
        this.preset = preset;
        itemSpr.sprite2D = preset.icon;
        labelName.text = preset.GetLocalizeName();

        // set rank and slider
        int itemCount = 0;
        int level = 0;
        // The rank is the owned count against leveling[level]. For example, 3 owned at level 1
        // with leveling[1] = 10 shows "3/10" with the slider at 0.3. With no item data, the rank
        // label and slider keep their previous values.
        ItemData itemdata = MonoBehaviourSingleton<PersistenceData>.Instance.GetItemData(preset.id);

        if (itemdata != null)
        {
            itemCount = itemdata.itemCount;
            level = itemdata.level;
            int itemmax = ASingleton<GameManager>.Instance.itemsPresetsManager.leveling[level];
            labelRankValue.text = itemCount + "/" + itemmax;
            sliderRank.value = (float) itemCount / (float) itemmax;
            if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.labelRankValue != null)
            {                
                MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.labelRankValue.text = itemCount + "/" + itemmax;
            }
            if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.slider != null)
            {
                MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.slider.value = (float)itemCount / (float)itemmax;
            }
        }
        
        itemsToBuyBaseCount = 0;

        int rarity = Helpers.GetItemRarity(preset);
        int basePrice = Helpers.GetItemBaseShopPrice(preset.levelReq);

        // Only the stock size depends on rarity: 2 or more gives 10, 1 gives 50 and lower gives
        // 100. The price formulas are the same in every branch.
        if (rarity >= 2)
        {
            itemsToBuyBaseCount = 10;
            
            priceOne = GetPriceOne(basePrice, boughtCount);
            priceAll = GetPriceAll(basePrice, boughtCount, itemsToBuyBaseCount);            
        }
        else if (rarity >= 1)
        {
            itemsToBuyBaseCount = 50;

            priceOne = GetPriceOne(basePrice, boughtCount);
            priceAll = GetPriceAll(basePrice, boughtCount, itemsToBuyBaseCount);            
        }
        else
        {
            itemsToBuyBaseCount = 100;

            priceOne = GetPriceOne(basePrice, boughtCount);
            priceAll = GetPriceAll(basePrice, boughtCount, itemsToBuyBaseCount);            
        }

        // Remaining stock, so a stock of 50 with 12 bought shows 38.
        labelInStoreValue.text = (itemsToBuyBaseCount - boughtCount).ToString();
        labelBuyOneValue.text = priceOne + " GOLD";
        labelBuyAllValue.text = priceAll + " GOLD";


        // Copies the labels into the popup copies made by OnClickItem. Each copy is updated only
        // when it has a child named "LabelValue" carrying a UILabel.
        if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.inStoreSlider != null)
        {

            var labelInStoreObj = MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.inStoreSlider.transform.FindChild("LabelValue");
            if (labelInStoreObj)
            {
                var labelInStores = labelInStoreObj.gameObject;
                if (labelInStores)
                {
                    var ll = labelInStores.GetComponent<UILabel>();
                    if (ll)
                    {
                        ll.text = labelInStoreValue.text;
                    }
                }

            }
        }

        if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo != null)
        {

            var labelInBuyOne = MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo.transform.FindChild("LabelValue");
            if (labelInBuyOne)
            {
                var labelInBuyOnes = labelInBuyOne.gameObject;
                if (labelInBuyOnes)
                {
                    var ll = labelInBuyOnes.GetComponent<UILabel>();
                    if (ll)
                    {
                        ll.text = labelBuyOneValue.text;
                    }
                }

            }
        }

        if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo != null)
        {

            var labelInBuyAll = MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo.transform.FindChild("LabelValue");
            if (labelInBuyAll)
            {
                var labelInBuyAlls = labelInBuyAll.gameObject;
                if (labelInBuyAlls)
                {
                    var ll = labelInBuyAlls.GetComponent<UILabel>();
                    if (ll)
                    {
                        ll.text = labelBuyAllValue.text;
                    }
                }

            }
        }




        // Check
        if(itemsToBuyBaseCount - boughtCount <= 0)
        {
            // When no stock is left, both buttons are disabled, along with the popup copies if the
            // popup is open. Only LoadItem enables them again.
            Debug.Log("Not more to buy");
            if (btnBuyAll.isEnabled)
                btnFontColor = labelBuyAllValue.color;

            Helpers.SetButton(btnBuyOne, false);
            Helpers.SetButton(btnBuyAll, false);

            if(MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.gameObject.activeSelf)
            {
                if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo)
                {
                    Helpers.SetButton(MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo.GetComponent<UIButton>(), false);
                }

                if (MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo)
                {
                    Helpers.SetButton(MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo.GetComponent<UIButton>(), false);
                }
            }
        }

    }

    public void OnClickItem()
    {
        // Clicks do nothing until a preset has been loaded.
        if (preset == null)
        {
            return;
        }

        MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
        // An item the player already owns opens the popup on that item; otherwise the popup shows
        // the preset by id.
        GameItem gameItem = MonoBehaviourSingleton<Holder>.Instance.backpackLogic.GetItemById(preset.id);
        if (gameItem != null)
        {
            MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.Show(gameItem, false);
        }
        else //*** Show as potential item...
        {
            MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.Show(preset.id, false);
        }

        // Each click adds new copies of the buy buttons and stock bar under the popup and stores
        // them in the popup's fields. These copies are what RefreshItem updates later.
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo = NGUITools.AddChild(MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.gameObject, btnBuyOne.gameObject);
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo.SetActive(true);
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyOneGo.transform.localPosition = new Vector3(-48, -113, 0);

        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo = NGUITools.AddChild(MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.gameObject, btnBuyAll.gameObject);
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo.SetActive(true);
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.btnBuyAllGo.transform.localPosition = new Vector3(48, -113, 0);

        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.inStoreSlider = NGUITools.AddChild(MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.gameObject, inStoreSlider);
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.inStoreSlider.SetActive(true);
        MonoBehaviourSingleton<ContainerMapMenuLogic>.Instance.popupItem.inStoreSlider.transform.localPosition = new Vector3(0, -86, 0);
    }

    public void OnBuyOne()
    {
        if (!wasInit)
        { return; }

        if (itemShopTimeData == null)
        {
            Debug.LogError("itemShopTimeData == null");
            return;
        }

        int playerMoney = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.StatsMoney;
        // Buying needs both enough gold for the next unit and at least one unit left in stock.
        if (playerMoney >= priceOne && boughtCount < itemsToBuyBaseCount)
        {
            // paid
            MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.StatsMoney -= priceOne;
            // Incremented before RefreshItem, so the next priceOne rises by basePrice.
            boughtCount++;

            // add
            BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;
            backpackLogic.AddItemToBackpack(preset.id, 0);

            // record
            itemShopTimeData.boughtCount = boughtCount;
            // The save is flagged to happen on the next frame rather than written now.
            PersistenceData.saveOnNextFrame = true;

            // refresh
            RefreshItem(preset);

            // snd
            MonoBehaviourSingleton<SndManager>.Instance.PlayMoneySnd();
        }
        else
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
            Debug.Log("Cant buy no money or bought all");
            // On failure, the no-money popup gets the shortfall and this method as its callback.
            // When the failure was due to sold-out stock rather than gold, the shortfall can be
            // zero or negative.
            int missMoney = priceOne - playerMoney;
            MonoBehaviourSingleton<Holder>.Instance.noMoneyPopup.OpenFill(missMoney, OnBuyOne, "ItemBuyOne");
        }
    }

    public void OnBuyAll()
    {
        if (!wasInit)
        { return; }

        if (itemShopTimeData == null)
        {
            Debug.LogError("itemShopTimeData == null");
            return;
        }

        int playerMoney = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.StatsMoney;
        if (playerMoney >= priceAll && boughtCount < itemsToBuyBaseCount)
        {
            // paid
            MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.StatsMoney -= priceAll;
            // Buys every remaining unit at once; priceAll is the sum of their individual prices.
            int leftTobuy = itemsToBuyBaseCount - boughtCount;
            boughtCount += leftTobuy;

            // add
            BackpackLogic backpackLogic = MonoBehaviourSingleton<Holder>.Instance.backpackLogic;
            for (int i = 0; i < leftTobuy; i++)
            {
                backpackLogic.AddItemToBackpack(preset.id, 0);
            }
            Debug.Log("Bought: " + leftTobuy);

            // record
            itemShopTimeData.boughtCount = boughtCount;
            PersistenceData.saveOnNextFrame = true;

            // refresh
            RefreshItem(preset);

            // snd
            MonoBehaviourSingleton<SndManager>.Instance.PlayMoneySnd();
        }
        else
        {
            MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
            Debug.Log("Cant buy no money or bought all");
            int missMoney = priceAll - playerMoney;
            MonoBehaviourSingleton<Holder>.Instance.noMoneyPopup.OpenFill(missMoney, OnBuyAll, "ItemBuyAll");
        }
    }

    public static int GetPriceOne(int basePrice, int boughtCount)
    {
        // The price rises by basePrice with each unit bought: with basePrice 2 and 11 already
        // bought, the next unit costs 2 + 22 = 24.
        return basePrice + (basePrice * boughtCount);
    }

    /// <summary>
    /// Adds the prices of units 0 to itemsToBuyBaseCount-1, then subtracts those of units 0 to
    /// boughtCount-1, leaving only the unbought units. For base 2, 11 bought and 100 in stock, this
    /// gives 2*5050 - 2*66 = 9968.
    /// </summary>
    public static int GetPriceAll(int basePrice, int boughtCount, int itemsToBuyBaseCount)
    {
        // Anadir los que quedan
        int totalPrice = 0;
        for (int i = 0; i < itemsToBuyBaseCount; i++)
        {
            totalPrice += basePrice + (basePrice * i);
            
        }
        // Quitar los ya comprados
        for (int i = 0; i < boughtCount; i++)
        {
            totalPrice -= basePrice + (basePrice * i);
        }

        return totalPrice;
    }

    private void OnValidate()
    {
        // Editor check: ticking test logs 24 and 9968 from the examples above and then unticks
        // itself.
        if(test)
        {
            test = false;
            Debug.Log("Price one: " + GetPriceOne(2, 11));
            Debug.Log("Price All: " + GetPriceAll(2, 11, 100));
        }
    }
}
