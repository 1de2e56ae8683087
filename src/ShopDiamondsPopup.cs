/*
 * A popup sells three diamond packs through in-app purchase and credits the bought diamonds to the
 * saved player stats. Open stores a completion callback, shows the popup, fills the pack amounts
 * and store prices, hooks the hardware back button to OnClose and starts the purchase service.
 * Each buy button subscribes its own one-shot handler to OnBuyFinished and asks for the VIP or
 * regular product, chosen by the subscription flag. On success the handler calls BuyDiamonds,
 * which updates stats, logs analytics, closes the popup and runs the callback; the handler then
 * saves. getProduct turns a pack type and that same flag into a store product for both price
 * display and purchase reporting.
 */
using UnityEngine;
using System;
using DG.Tweening;

using UnionAssets.FLE;

public class ShopDiamondsPopup : MonoBehaviour
{
    #region PUBLIC_FIELDS

    public UILabel labelValue_1;
    public UILabel labelValue_2;
    public UILabel labelValue_3;

    public UILabel labelPrice_1;
    public UILabel labelPrice_2;
    public UILabel labelPrice_3;

    #endregion
    #region FIELDS

    /// <summary>
    /// Set on every Open, including to null, so a callback from an earlier opening never fires for
    /// a later one; it is run only after a successful purchase, not on a plain close.
    /// </summary>
    public Action onCompletedAction;

    #endregion

    [ContextMenu("Open")]
    public void Open(Action action = null)
    {
        this.onCompletedAction = action;

        this.gameObject.SetActive(true);

        this.labelValue_1.text = Declarations.DIAMONDS_1.ToString();
        this.labelValue_2.text = Declarations.DIAMONDS_2.ToString();
        this.labelValue_3.text = Declarations.DIAMONDS_3.ToString();

        this.Refresh();

        // Paired with RemoveListener in OnClose, so the back button closes this popup only while
        // it is open.
        HardwareButtonService.AddListener(this.OnClose);

        IAPurchase.Instance.StartManually();
    }

    #region BUY

    public void OnClickBuy_1()
    {
        MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            MonoBehaviourSingleton<Holder>.Instance.containerPopupMsg.Open("NoInternetConnection");
            return;
        }

        // Removing before adding keeps at most one registration of this handler, even after
        // repeated taps, since removing a delegate that is not subscribed does nothing in C#.
        IAPurchase.Instance.OnBuyFinished -= this.onBuyFinished1;
        IAPurchase.Instance.OnBuyFinished += this.onBuyFinished1;

        // Subscribers are sold the VIP variant of the same pack; getProduct uses the same flag, so
        // the displayed price and the reported price match the product requested.
        bool isSubs = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.IsSubscribe;

        if (isSubs)
            IAPurchase.Instance.BuyProduct(IAPurchase.IAP_TYPE.IAP_MEDIUMPACK_VIP);
        else
            IAPurchase.Instance.BuyProduct(IAPurchase.IAP_TYPE.IAP_MEDIUMPACK);
    }
    public void OnClickBuy_2()
    {
        MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            MonoBehaviourSingleton<Holder>.Instance.containerPopupMsg.Open("NoInternetConnection");
            return;
        }


        IAPurchase.Instance.OnBuyFinished -= this.onBuyFinished2;
        IAPurchase.Instance.OnBuyFinished += this.onBuyFinished2;

        bool isSubs = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.IsSubscribe;

        if (isSubs)
            IAPurchase.Instance.BuyProduct(IAPurchase.IAP_TYPE.IAP_BIGPACK_VIP);
        else
            IAPurchase.Instance.BuyProduct(IAPurchase.IAP_TYPE.IAP_BIGPACK);
    }
    public void OnClickBuy_3()
    {
        MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();
        if (!UM_InAppPurchaseManager.Client.IsConnected)
        {
            MonoBehaviourSingleton<Holder>.Instance.containerPopupMsg.Open("NoInternetConnection");
            return;
        }


        IAPurchase.Instance.OnBuyFinished -= this.onBuyFinished3;
        IAPurchase.Instance.OnBuyFinished += this.onBuyFinished3;

        bool isSubs = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.IsSubscribe;

        if (isSubs)
            IAPurchase.Instance.BuyProduct(IAPurchase.IAP_TYPE.IAP_XXLPACK_VIP);
        else
            IAPurchase.Instance.BuyProduct(IAPurchase.IAP_TYPE.IAP_XXLPACK);
    }

    private void onBuyFinished1(bool isSuccess)
    {
        // Unsubscribes on both success and failure, so the handler fires once per purchase attempt
        // and a later purchase of another pack does not credit this one.
        IAPurchase.Instance.OnBuyFinished -= this.onBuyFinished1;

        if (isSuccess)
        {
            // Save runs after BuyDiamonds returns, so it also covers the stats changed there.
            this.BuyDiamonds(Helpers.GetDiamondsAmount(Declarations.DiamondsType.Diamonds_1));
            MonoBehaviourSingleton<PersistenceData>.Instance.Save();
        }
    }
    private void onBuyFinished2(bool isSuccess)
    {
        IAPurchase.Instance.OnBuyFinished -= this.onBuyFinished2;

        if (isSuccess)
        {
            this.BuyDiamonds(Helpers.GetDiamondsAmount(Declarations.DiamondsType.Diamonds_2));
            MonoBehaviourSingleton<PersistenceData>.Instance.Save();
        }
    }
    private void onBuyFinished3(bool isSuccess)
    {
        IAPurchase.Instance.OnBuyFinished -= this.onBuyFinished3;

        if (isSuccess)
        {
            this.BuyDiamonds(Helpers.GetDiamondsAmount(Declarations.DiamondsType.Diamonds_3));
            MonoBehaviourSingleton<PersistenceData>.Instance.Save();
        }
    }

    private void BuyDiamonds(int diamondsToBuy)
    {
        // Balance, total obtained and total bought all grow by the same amount, while
        // InAppBuyTotal counts purchases, not diamonds: a pack of 500 adds 500 to the first three
        // and 1 to the last.
        MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.StatsDiamonds += diamondsToBuy;
        MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.DiamondsGetTotal += diamondsToBuy;
        MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.DiamondsBuyTotal += diamondsToBuy;
        MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.InAppBuyTotal += 1;

        FlurryLogic.Instance.LogDiamondsGet(DiamondsGetPlaceType.DiamondBag, diamondsToBuy, MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.DiamondsGetTotal);

        BuyInAppType buyInAppType = BuyInAppType.None;
        IAPurchase.IAP_TYPE iAP_TYPE = IAPurchase.IAP_TYPE.IAP_INVALID;

        bool isSubscribe = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.IsSubscribe;

        // The pack is recovered from the credited amount, so the three Declarations amounts must
        // differ; if two were equal, the first branch would win. If the amount matches none,
        // buyInAppType stays None and iAP_TYPE stays IAP_INVALID, which getProduct has no branch
        // for.
        if (diamondsToBuy == Declarations.DIAMONDS_1)
        {
            buyInAppType = BuyInAppType.MediumPack;
            iAP_TYPE = IAPurchase.IAP_TYPE.IAP_MEDIUMPACK;
        }
        else if (diamondsToBuy == Declarations.DIAMONDS_2)
        {
            buyInAppType = BuyInAppType.BigPack;
            iAP_TYPE = IAPurchase.IAP_TYPE.IAP_BIGPACK;
        }
        else if (diamondsToBuy == Declarations.DIAMONDS_3)
        {
            buyInAppType = BuyInAppType.XXLPack;
            iAP_TYPE = IAPurchase.IAP_TYPE.IAP_XXLPACK;
        }

		Debug.Log("TriggerEvent EVENT ");
        // The regular pack type is passed, but getProduct resolves it to the VIP id when
        // subscribed, so the reported price is that of the product actually bought.
        UM_InAppProduct product = getProduct(iAP_TYPE);

        if (product != null)
        {
			AppsFlyerLogic.Instance.TriggerEvent(product.ActualPrice, "1", product.CurrencyCode);
        }
		else
		{
			Debug.Log("TriggerEvent EVENT  NULL");
		}


        FlurryLogic.Instance.LogBuyInApp(buyInAppType, MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.InAppBuyTotal);

        PersistenceData.saveOnNextFrame = true;

        // OnClose also plays the tap sound and unhooks the back button, so a completed purchase
        // ends exactly as a manual close does, before the callback runs.
        this.OnClose();

        if (onCompletedAction != null)
            onCompletedAction();
    }
    #endregion

    #region CLOSE

    public void OnClose()
    {
        MonoBehaviourSingleton<SndManager>.Instance.PlayTapButton();

        this.gameObject.SetActive(false);

        HardwareButtonService.RemoveListener(this.OnClose);
    }

    #endregion
    public void Refresh()
    {
        // A label is updated only when the store returns a product, so until then it keeps its
        // earlier text.
        UM_InAppProduct product1 = getProduct(IAPurchase.IAP_TYPE.IAP_MEDIUMPACK);

        if (product1 != null)
        {
            this.labelPrice_1.text = product1.LocalizedPrice;
        }

        UM_InAppProduct product2 = getProduct(IAPurchase.IAP_TYPE.IAP_BIGPACK);
        if (product2 != null)
        {
            this.labelPrice_2.text = product2.LocalizedPrice;
        }
        UM_InAppProduct product3 = getProduct(IAPurchase.IAP_TYPE.IAP_XXLPACK);
        if (product3 != null)
        {
            this.labelPrice_3.text = product3.LocalizedPrice;
        }


    }
    /// <summary>
    /// Types without a branch leave id at its initial value, and the result of GetValidProduct may
    /// be null; both callers check for null before reading prices.
    /// </summary>
    private UM_InAppProduct getProduct(IAPurchase.IAP_TYPE ProductType)
    {
        bool isSubscribe = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats.IsSubscribe;

        string id = string.Empty;

        if (ProductType == IAPurchase.IAP_TYPE.IAP_BIGPACK)
        {
            if (isSubscribe)
                id = DeclarationsIAP.IAP_BIGPACK_VIP;
            else
                id = DeclarationsIAP.IAP_BIGPACK;
        }
        else if (ProductType == IAPurchase.IAP_TYPE.IAP_MEDIUMPACK)
        {
            if (isSubscribe)
                id = DeclarationsIAP.IAP_MEDIUMPACK_VIP;
            else
                id = DeclarationsIAP.IAP_MEDIUMPACK;
        }
        else if (ProductType == IAPurchase.IAP_TYPE.IAP_XXLPACK)
        {
            if (isSubscribe)
                id = DeclarationsIAP.IAP_XXLPACK_VIP;
            else
                id = DeclarationsIAP.IAP_XXLPACK;
        }
        else if (ProductType == IAPurchase.IAP_TYPE.IAP_SUBSCRIPTION)
        {
            id = DeclarationsIAP.IAP_SUBSCRIPTION;
        }

        return IAPurchase.Instance.GetValidProduct(id);
    }
}
