/*
 * Shop button that buys a diamond pack or subscription through the store and, once the purchase
 * succeeds, credits diamonds to the saved player stats and logs analytics. OnClickBuy checks the
 * store connection, hooks onBuyFinished to IAPurchase.OnBuyFinished and starts the purchase.
 * onBuyFinished unhooks itself, then runs BuyAction; a subscription purchase also sets the
 * subscriber flag and reopens the diamond container. Refresh picks the store product id from
 * ProductType and subscriber status, switching ProductType to the VIP variant for subscribers, and
 * shows its localized price, while getProduct repeats that id choice without changing ProductType.
 */
using UnityEngine;

public class BuyDiamonds
    : MonoBehaviour
{
    public UILabel labelDiamonds;
    public UILabel labelPrice;
    /// <summary>
    /// Shown or hidden to match the subscriber flag.
    /// </summary>
    public GameObject SubToggle;

    /// <summary>
    /// Product that OnClickBuy buys; Refresh may rewrite it to the VIP variant.
    /// </summary>
    public IAPurchase.IAP_TYPE ProductType;
    /// <summary>
    /// Drives both the displayed diamond amount and the amount credited after a purchase.
    /// </summary>
    public Declarations.DiamondsType diamondsType;

	/// <summary>
	/// Reopened after a successful subscription purchase.
	/// </summary>
	public ShopDiamondContainer DiamondContainer;

    void Start()
    {
        // Start only sets the diamond label; the price label is filled by Refresh through Open.
        if (labelDiamonds)
        {
            labelDiamonds.text = Helpers.GetDiamondsAmount(diamondsType).ToString();
        }
    }

    public void OnClickBuy()
    {
        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            //Show no internet connection!
            Holder.Instance.containerPopupMsg.Open("NoInternetConnection");
            return;
        }

        SndManager.Instance.PlayTapButton();
        // Removing before adding keeps one handler from this component even after repeated taps,
        // so one purchase result does not credit diamonds twice.
        IAPurchase.Instance.OnBuyFinished -= onBuyFinished;
        IAPurchase.Instance.OnBuyFinished += onBuyFinished;
        IAPurchase.Instance.BuyProduct(ProductType);
    }

    private void BuyAction(int diamondsToBuy)
    {
        // All four counters are updated in memory here and written later through saveOnNextFrame.
        PersistenceData.Instance.SaveData.PlyStats.StatsDiamonds += diamondsToBuy;
        PersistenceData.Instance.SaveData.PlyStats.DiamondsGetTotal += diamondsToBuy;
        PersistenceData.Instance.SaveData.PlyStats.DiamondsBuyTotal += diamondsToBuy;
        PersistenceData.Instance.SaveData.PlyStats.InAppBuyTotal += 1;
        
        FlurryLogic.Instance.LogDiamondsGet (DiamondsGetPlaceType.DiamondBag, diamondsToBuy, PersistenceData.Instance.SaveData.PlyStats.DiamondsGetTotal);
        
        //Log in flurry
        BuyInAppType buyInAppflurry= BuyInAppType.None;
        IAPurchase.IAP_TYPE buyInAppProduct= IAPurchase.IAP_TYPE.IAP_INVALID;
        
        // The credited amount is mapped back to a pack by matching the three constants; an amount
        // matching none leaves None and IAP_INVALID, for which getProduct picks no product id.
        if (diamondsToBuy == Declarations.DIAMONDS_1) {
            buyInAppflurry = BuyInAppType.MediumPack;
            buyInAppProduct= IAPurchase.IAP_TYPE.IAP_MEDIUMPACK;
        }
        else if (diamondsToBuy == Declarations.DIAMONDS_2) {
            buyInAppflurry = BuyInAppType.BigPack;
            buyInAppProduct = IAPurchase.IAP_TYPE.IAP_BIGPACK;
        }
        else if (diamondsToBuy == Declarations.DIAMONDS_3) {
            buyInAppflurry = BuyInAppType.XXLPack;
            buyInAppProduct = IAPurchase.IAP_TYPE.IAP_XXLPACK;
        }


        Debug.Log ("TriggerEvent EVENT ");
        // The product is looked up only for its actual price and currency code for AppsFlyer; with
        // no product the event is skipped but the Flurry log still runs.
        UM_InAppProduct Product = getProduct (buyInAppProduct);
        if (Product != null) {
            AppsFlyerLogic.Instance.TriggerEvent (Product.ActualPrice, "1", Product.CurrencyCode);
        } else {
            Debug.Log ("TriggerEvent EVENT  NULL");
        }
        FlurryLogic.Instance.LogBuyInApp (buyInAppflurry, PersistenceData.Instance.SaveData.PlyStats.InAppBuyTotal);

        // Defers the save instead of writing at once.
        PersistenceData.saveOnNextFrame = true;
        SndManager.Instance.PlayTapButton();
    }

    private void onBuyFinished(bool isSuccess)
    {
        // Unhooking first means a purchase later started by another button does not run this
        // component's handler.
        IAPurchase.Instance.OnBuyFinished -= onBuyFinished;

        if (isSuccess)
        {
            BuyAction(Helpers.GetDiamondsAmount(diamondsType));
            // BuyAction has already credited the diamondsType amount and counted one purchase;
            // this branch adds the subscription state, a second InAppBuyTotal increment and an
            // immediate save.
            if (ProductType == IAPurchase.IAP_TYPE.IAP_SUBSCRIPTION)
            {
                PersistenceData.Instance.SaveData.PlyStats.IsSubscribe = true;
                PersistenceData.Instance.SaveData.PlyStats.InAppBuyTotal += 1;
                PersistenceData.Instance.Save();
                
                UM_InAppProduct Product= IAPurchase.Instance.GetValidProduct(DeclarationsIAP.IAP_SUBSCRIPTION);
                AppsFlyerLogic.Instance.TriggerEvent (Product.ActualPrice, "1", Product.CurrencyCode);
                
                FlurryLogic.Instance.LogBuyInApp (BuyInAppType.Subscription, PersistenceData.Instance.SaveData.PlyStats.InAppBuyTotal);

                if (SubToggle)
                {
                    SubToggle.SetActive(PersistenceData.Instance.SaveData.PlyStats.IsSubscribe);
                }

                DiamondContainer.Open();
                // Refreshes any DisplayBread in the scene so it reflects the new subscriber state.
                DisplayBread db = FindObjectOfType<DisplayBread>();
                if (db != null)
                {
                    db.ForceRefresh();
                }
            }
        }
    }


    public void Refresh()
    {
        bool _isSubscriber = (bool)PersistenceData.Instance.SaveData.PlyStats.IsSubscribe;

        if (labelDiamonds)
        {
            labelDiamonds.text = Helpers.GetDiamondsAmount(diamondsType).ToString();
        }

        string _searchProduct = string.Empty;
        // VIP types are accepted because an earlier Refresh may have switched ProductType; for a
        // non-subscriber only the search id returns to the base pack, while ProductType stays as
        // it is.
        if (this.ProductType == IAPurchase.IAP_TYPE.IAP_BIGPACK || this.ProductType == IAPurchase.IAP_TYPE.IAP_BIGPACK_VIP)
        {
            if (_isSubscriber)
            {
                _searchProduct = DeclarationsIAP.IAP_BIGPACK_VIP;
                // From now on OnClickBuy buys the VIP product for this button.
                this.ProductType = IAPurchase.IAP_TYPE.IAP_BIGPACK_VIP;
            }
            else
            {
                _searchProduct = DeclarationsIAP.IAP_BIGPACK;
            }
        }
        else if (this.ProductType == IAPurchase.IAP_TYPE.IAP_MEDIUMPACK || this.ProductType == IAPurchase.IAP_TYPE.IAP_MEDIUMPACK_VIP)
        {
            if (_isSubscriber)
            {
                _searchProduct = DeclarationsIAP.IAP_MEDIUMPACK_VIP;
                this.ProductType = IAPurchase.IAP_TYPE.IAP_MEDIUMPACK_VIP;
            }
            else
            {
                _searchProduct = DeclarationsIAP.IAP_MEDIUMPACK;
            }
        }
        else if (this.ProductType == IAPurchase.IAP_TYPE.IAP_XXLPACK || this.ProductType == IAPurchase.IAP_TYPE.IAP_XXLPACK_VIP)
        {
            if (_isSubscriber)
            {
                _searchProduct = DeclarationsIAP.IAP_XXLPACK_VIP;
                this.ProductType = IAPurchase.IAP_TYPE.IAP_XXLPACK_VIP;
            }
            else
            {
                _searchProduct = DeclarationsIAP.IAP_XXLPACK;
            }
        }
        else if (this.ProductType == IAPurchase.IAP_TYPE.IAP_SUBSCRIPTION)
        {
            _searchProduct = DeclarationsIAP.IAP_SUBSCRIPTION;
            SubToggle.SetActive(_isSubscriber);
        }

        // A type matching none of these branches leaves the search id unset.
        var product = IAPurchase.Instance.GetValidProduct(_searchProduct);
        if (product != null)
        {
            labelPrice.text = product.LocalizedPrice;
            if (this.ProductType == IAPurchase.IAP_TYPE.IAP_SUBSCRIPTION)
            {
                labelPrice.text = product.LocalizedPrice;
            }
        }
        else
        {
            // Shown when the store returns no valid product for the chosen id.
            labelPrice.text = "--";
        }
    }

    /// <summary>
    /// Unlike Refresh, matches only base pack types and never changes ProductType; a VIP type
    /// reaches no branch.
    /// </summary>
    private UM_InAppProduct getProduct(IAPurchase.IAP_TYPE ProductType)
    {
        bool _isSubscriber = (bool)PersistenceData.Instance.SaveData.PlyStats.IsSubscribe;

        string _searchProduct = string.Empty;
        if (ProductType == IAPurchase.IAP_TYPE.IAP_BIGPACK)
        {
            if (_isSubscriber)
            {
                _searchProduct = DeclarationsIAP.IAP_BIGPACK_VIP;
            }
            else
            {
                _searchProduct = DeclarationsIAP.IAP_BIGPACK;
            }
        }
        else if (ProductType == IAPurchase.IAP_TYPE.IAP_MEDIUMPACK)
        {
            if (_isSubscriber)
            {
                _searchProduct = DeclarationsIAP.IAP_MEDIUMPACK_VIP;
            }
            else
            {
                _searchProduct = DeclarationsIAP.IAP_MEDIUMPACK;
            }
        }
        else if (ProductType == IAPurchase.IAP_TYPE.IAP_XXLPACK)
        {
            if (_isSubscriber)
            {
                _searchProduct = DeclarationsIAP.IAP_XXLPACK_VIP;
            }
            else
            {
                _searchProduct = DeclarationsIAP.IAP_XXLPACK;
            }
        }
        else if (ProductType == IAPurchase.IAP_TYPE.IAP_SUBSCRIPTION)
        {
            _searchProduct = DeclarationsIAP.IAP_SUBSCRIPTION;
        }

        var product = IAPurchase.Instance.GetValidProduct(_searchProduct);
        return product;
    }

	public void Open()
	{
		// Opening only refreshes the labels and the chosen product.
		Refresh ();
	}

}
