// Stands in for Ultimate Mobile's in-app billing (Google Play / App Store); no store is reached and nothing is ever charged.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A product as the store lists it.</summary>
public class UM_InAppProduct
{
	public string id;
	public string LocalizedPrice;
	public float ActualPrice;
	public string CurrencyCode;
}

public class UM_BaseResult
{
	public bool IsSucceeded;
}

/// <summary>Outcome of one purchase: isSuccess only when it was paid.</summary>
public class UM_PurchaseResult : UM_BaseResult
{
	public bool isSuccess { get { return IsSucceeded; } }
}

/// <summary>Entry point of the billing plug-in.</summary>
public static class UM_InAppPurchaseManager
{
	public static readonly UM_BillingClient Client = new UM_BillingClient();
}

/// <summary>
/// No store: Connect leaves it disconnected and every purchase finishes unpaid. Only a test's own
/// calls connect it (ConnectForTest) and let the next purchase be paid (SetNextPurchasePaidForTest).
/// </summary>
public class UM_BillingClient
{
	public event Action<UM_PurchaseResult> OnPurchaseFinished;
	public event Action<UM_BaseResult> OnRestoreFinished;

	public bool IsConnected { get; private set; }
	public int ConnectRequests;
	/// <summary>Every product id asked for, in order.</summary>
	public readonly List<string> PurchaseRequests = new List<string>();

	readonly List<UM_InAppProduct> mProducts = new List<UM_InAppProduct>();
	readonly List<string> mOwned = new List<string>();
	bool mNextPaid;

	public void Connect()
	{
		ConnectRequests++;
		if (!IsConnected) Debug.Log("Billing: no store, not connected");
	}

	public UM_InAppProduct GetProductById(string productId)
	{
		return mProducts.Find(p => p.id == productId);
	}

	public bool IsProductPurchased(string productId)
	{
		return mOwned.Contains(productId);
	}

	/// <summary>Finishes at once: paid only while connected and after SetNextPurchasePaidForTest.</summary>
	public void Purchase(string productId)
	{
		PurchaseRequests.Add(productId);
		UM_PurchaseResult result = new UM_PurchaseResult();
		result.IsSucceeded = IsConnected && mNextPaid;
		mNextPaid = false;
		if (result.IsSucceeded && !mOwned.Contains(productId)) mOwned.Add(productId);
		Debug.Log("Billing: purchase " + productId + (result.IsSucceeded ? " paid" : " not paid"));
		if (OnPurchaseFinished != null) OnPurchaseFinished(result);
	}

	/// <summary>Succeeds only while connected.</summary>
	public void RestorePurchases()
	{
		UM_BaseResult result = new UM_BaseResult();
		result.IsSucceeded = IsConnected;
		if (OnRestoreFinished != null) OnRestoreFinished(result);
	}

	/// <summary>Test hook: the store connects and lists these products.</summary>
	public void ConnectForTest(params UM_InAppProduct[] products)
	{
		IsConnected = true;
		mProducts.Clear();
		mProducts.AddRange(products);
	}

	/// <summary>Test hook: the next purchase (while connected) is paid.</summary>
	public void SetNextPurchasePaidForTest()
	{
		mNextPaid = true;
	}

	/// <summary>Test hook: back to disconnected, with no products, purchases or requests.</summary>
	public void ResetForTest()
	{
		IsConnected = mNextPaid = false;
		ConnectRequests = 0;
		PurchaseRequests.Clear();
		mProducts.Clear();
		mOwned.Clear();
	}
}
