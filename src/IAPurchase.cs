using UnityEngine;
using System;

/// <summary>
/// In-app purchases on top of the billing client: maps a product type to its store id, starts the
/// purchase and reports the outcome through OnBuyFinished; also restores the VIP subscription.
/// </summary>
public class IAPurchase : ASingleton<IAPurchase>
{
	public enum IAP_TYPE
	{
		IAP_INVALID = 0,

		IAP_MEDIUMPACK,
		IAP_BIGPACK,
		IAP_XXLPACK,

		IAP_MEDIUMPACK_VIP,
		IAP_BIGPACK_VIP,
		IAP_XXLPACK_VIP,

		IAP_SUBSCRIPTION
	}

	/// <summary>
	/// Raised once per finished purchase with true only when it was paid.
	/// </summary>
	public event Action<bool> OnBuyFinished;

	void OnEnable()
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished += OnPurchaseFinished;
		UM_InAppPurchaseManager.Client.OnRestoreFinished += OnRestoreFinished;
	}

	void OnDisable()
	{
		UM_InAppPurchaseManager.Client.OnPurchaseFinished -= OnPurchaseFinished;
		UM_InAppPurchaseManager.Client.OnRestoreFinished -= OnRestoreFinished;
	}

	/// <summary>
	/// Connects the store when it is not connected yet (the shop calls this on open).
	/// </summary>
	public void StartManually()
	{
		if (!UM_InAppPurchaseManager.Client.IsConnected)
		{
			UM_InAppPurchaseManager.Client.Connect();
		}
	}

	/// <summary>
	/// Store id for a product type; null for IAP_INVALID.
	/// </summary>
	public static string GetProductId(IAP_TYPE type)
	{
		switch (type)
		{
		case IAP_TYPE.IAP_MEDIUMPACK:     return DeclarationsIAP.IAP_MEDIUMPACK;
		case IAP_TYPE.IAP_BIGPACK:        return DeclarationsIAP.IAP_BIGPACK;
		case IAP_TYPE.IAP_XXLPACK:        return DeclarationsIAP.IAP_XXLPACK;
		case IAP_TYPE.IAP_MEDIUMPACK_VIP: return DeclarationsIAP.IAP_MEDIUMPACK_VIP;
		case IAP_TYPE.IAP_BIGPACK_VIP:    return DeclarationsIAP.IAP_BIGPACK_VIP;
		case IAP_TYPE.IAP_XXLPACK_VIP:    return DeclarationsIAP.IAP_XXLPACK_VIP;
		case IAP_TYPE.IAP_SUBSCRIPTION:   return DeclarationsIAP.IAP_SUBSCRIPTION;
		}

		return null;
	}

	/// <summary>
	/// An invalid type finishes at once as unpaid.
	/// </summary>
	public void BuyProduct(IAP_TYPE type)
	{
		string id = GetProductId(type);
		if (id == null)
		{
			Debug.LogError("IAPurchase: no product for " + type);
			if (OnBuyFinished != null) OnBuyFinished(false);
			return;
		}

		Debug.Log("IAPurchase: buy " + id);
		UM_InAppPurchaseManager.Client.Purchase(id);
	}

	void OnPurchaseFinished(UM_PurchaseResult result)
	{
		Debug.Log("IAPurchase: purchase finished, paid: " + result.isSuccess);

		if (OnBuyFinished != null) OnBuyFinished(result.isSuccess);
	}

	/// <summary>
	/// The store's product for the id while the store is connected and lists it with a price;
	/// otherwise null, so callers show no price.
	/// </summary>
	public UM_InAppProduct GetValidProduct(string id)
	{
		if (!UM_InAppPurchaseManager.Client.IsConnected)
		{
			return null;
		}

		UM_InAppProduct product = UM_InAppPurchaseManager.Client.GetProductById(id);
		if (product == null || string.IsNullOrEmpty(product.LocalizedPrice))
		{
			return null;
		}

		return product;
	}

	/// <summary>
	/// True while the store reports the VIP subscription as owned.
	/// </summary>
	public bool IsSubscribe
	{
		get { return UM_InAppPurchaseManager.Client.IsProductPurchased(DeclarationsIAP.IAP_SUBSCRIPTION); }
	}

	public void RestoreIAP()
	{
		UM_InAppPurchaseManager.Client.RestorePurchases();
	}

	/// <summary>
	/// A successful restore brings the saved VIP flag in line with the store's subscription.
	/// </summary>
	void OnRestoreFinished(UM_BaseResult result)
	{
		if (!result.IsSucceeded)
		{
			return;
		}

		PlyStats stats = MonoBehaviourSingleton<PersistenceData>.Instance.SaveData.PlyStats;
		if (stats.IsSubscribe != IsSubscribe)
		{
			stats.IsSubscribe = IsSubscribe;
			MonoBehaviourSingleton<PersistenceData>.Instance.Save();
		}
	}
}
