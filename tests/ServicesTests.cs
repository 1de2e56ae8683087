/*
 * Exercises the game's store, achievement, ad and local push code against service clients driven
 * through their ForTest calls and a host that is stepped by hand. Each group first builds only the
 * scene objects its code looks up, such as save data, the tap sound, the Holder with its popup and
 * the shop widgets, through small static helpers. Each test then checks the save, the widgets, the
 * recorded requests and the host's log lines. Store tests rely on ConnectStore listing products
 * whose localized price is their own id, so a price label shows which product the code picked.
 * Push tests check the saved entries and the phone's schedule together through AssertPushes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using static TownScene;

public class ServicesTests : GameTest
{
	/// <summary>
	/// Every store test reads and drives the same billing client through this property, so listed
	/// products, queued payments and request counts are all seen here.
	/// </summary>
	static UM_BillingClient Store { get { return UM_InAppPurchaseManager.Client; } }

	/// <summary>Save, tap sound and Holder (with a popup-message) as the Town scene has them.</summary>
	static PersistenceData Core(out Holder holder)
	{
		PersistenceData data = Make<PersistenceData>();
		SndManager snd = Make<SndManager>();
		// The tap sound gets an AudioSource so that button handlers that play it find one on the
		// sound manager.
		snd.tapButton = snd.gameObject.AddComponent<AudioSource>();
		holder = Make<Holder>();
		holder.containerPopupMsg = Child(holder.gameObject, "PopupMsg").AddComponent<ContainerPopupMsg>();
		holder.containerPopupMsg.labelMsg = holder.containerPopupMsg.gameObject.AddComponent<UILabel>();
		// The popup starts hidden, so a later activeSelf check proves that the code under test
		// opened it.
		holder.containerPopupMsg.gameObject.SetActive(false);
		return data;
	}

	/// <summary>The store lists every product with its id as the localized price.</summary>
	static void ConnectStore(params string[] ids)
	{
		// LocalizedPrice copies the id, so a price label that reads a product id shows which
		// product was chosen. ActualPrice 2 and USD come back in the af_purchase log line that the
		// paid-purchase test looks for. Called with no ids, it connects the store with nothing
		// listed.
		Store.ConnectForTest(ids.Select(id => new UM_InAppProduct { id = id, LocalizedPrice = id, ActualPrice = 2f, CurrencyCode = "USD" }).ToArray());
	}

	/// <summary>
	/// Builds the diamond shop and uses reflection to give every public UILabel field its own child
	/// label, so a new label field needs no change here. labelPrice_2 is preset to "?" so a test
	/// can tell whether the store overwrote it. Open gets a callback that appends "done" to the
	/// caller's list, which shows whether a purchase completed.
	/// </summary>
	static ShopDiamondsPopup Shop(List<string> done)
	{
		ShopDiamondsPopup shop = Make<ShopDiamondsPopup>();
		foreach (FieldInfo f in typeof(ShopDiamondsPopup).GetFields().Where(f => f.FieldType == typeof(UILabel)))
			f.SetValue(shop, Child(shop.gameObject, f.Name).AddComponent<UILabel>());
		shop.labelPrice_2.text = "?";
		shop.gameObject.SetActive(false);
		shop.Open(() => done.Add("done"));
		return shop;
	}

	[Theory]
	[InlineData(false, false, "?")]
	[InlineData(true, false, DeclarationsIAP.IAP_BIGPACK)]
	[InlineData(true, true, DeclarationsIAP.IAP_BIGPACK_VIP)]
	public void ShopOpenShowsAmountsAndPricesRegistersBackAndStartsTheStore(bool listed, bool subscribed, string price2)
	{
		// The subscription flag is set before the shop opens, so Open can choose between the VIP
		// and the plain second-pack product. When the store is not listed, the label keeps its
		// "?".
		Core(out _).SaveData.PlyStats.IsSubscribe = subscribed;
		if (listed)
			ConnectStore(DeclarationsIAP.IAP_BIGPACK, DeclarationsIAP.IAP_BIGPACK_VIP);

		ShopDiamondsPopup shop = Shop(new List<string>());

		Assert.True(shop.gameObject.activeSelf);
		Assert.Equal(new[] { "100", "550", "1200" }, new[] { shop.labelValue_1.text, shop.labelValue_2.text, shop.labelValue_3.text });
		Assert.Equal(price2, shop.labelPrice_2.text);
		// An already connected store needs no connect request. Otherwise Open asks for one, so the
		// count is 0 or 1.
		Assert.Equal(listed ? 0 : 1, Store.ConnectRequests);
		// Pressing back on the next step closes the shop, which shows that Open registered a back
		// handler.
		Host.SetKey(KeyCode.Escape, true);
		Host.Step();
		Assert.False(shop.gameObject.activeSelf);
	}

	[Fact]
	public void DiamondPageShowsStorePricesOrDashes()
	{
		Core(out _);
		// Only the medium pack is listed, so the XXL pack has no store price and is expected to
		// show "--".
		ConnectStore(DeclarationsIAP.IAP_MEDIUMPACK);
		ShopDiamondContainer page = Make<ShopDiamondContainer>();
		BuyDiamonds[] packs = new BuyDiamonds[2];
		for (int i = 0; i < 2; i++) {
			packs[i] = Child(page.gameObject, "Pack" + i).AddComponent<BuyDiamonds>();
			packs[i].labelDiamonds = packs[i].gameObject.AddComponent<UILabel>();
			packs[i].labelPrice = Child(packs[i].gameObject, "Price").AddComponent<UILabel>();
		}
		packs[0].ProductType = IAPurchase.IAP_TYPE.IAP_MEDIUMPACK;
		packs[1].ProductType = IAPurchase.IAP_TYPE.IAP_XXLPACK;
		// Only the second pack gets a diamonds type, and its amount label is expected to read
		// 1200.
		packs[1].diamondsType = Declarations.DiamondsType.Diamonds_3;

		page.Open();

		Assert.Equal(DeclarationsIAP.IAP_MEDIUMPACK, packs[0].labelPrice.text);
		Assert.Equal("--", packs[1].labelPrice.text);
		Assert.Equal("1200", packs[1].labelDiamonds.text);
	}

	[Fact]
	public void BuyWithoutStoreShowsNoInternetPopup()
	{
		// There is no ConnectStore call here, so a buy must stop at the no-internet popup without
		// sending any purchase request.
		Core(out Holder holder);
		ShopDiamondsPopup shop = Shop(new List<string>());

		shop.OnClickBuy_1();

		Assert.True(holder.containerPopupMsg.gameObject.activeSelf);
		Assert.Equal(Localization.Get("NoInternetConnection"), holder.containerPopupMsg.labelMsg.text);
		Assert.Empty(Store.PurchaseRequests);
	}

	[Theory]
	[InlineData(false, DeclarationsIAP.IAP_BIGPACK)]
	[InlineData(true, DeclarationsIAP.IAP_BIGPACK_VIP)]
	public void UnpaidPurchaseGrantsNothing(bool subscribed, string productId)
	{
		PersistenceData data = Core(out _);
		data.SaveData.PlyStats.IsSubscribe = subscribed;
		// The store is connected with no products and no paid purchase queued, so the request goes
		// out but never succeeds.
		ConnectStore();
		List<string> done = new List<string>();
		ShopDiamondsPopup shop = Shop(done);

		shop.OnClickBuy_2();

		// A subscriber's request carries the VIP product id, so the subscription changes which
		// product the same button buys.
		Assert.Equal(new[] { productId }, Store.PurchaseRequests);
		Assert.Equal(0, data.SaveData.PlyStats.StatsDiamonds);
		Assert.True(shop.gameObject.activeSelf);
		Assert.Empty(done);
		// Nothing was granted, so nothing may have been saved and the save file must not exist.
		Assert.False(File.Exists(PersistenceData.FilePath));
	}

	[Theory]
	[InlineData(1, 100, "MediumPack")]
	[InlineData(2, 550, "BigPack")]
	[InlineData(3, 1200, "XXLPack")]
	public void PaidPurchaseAddsDiamondsLogsSavesClosesAndCallsBack(int pack, int diamonds, string type)
	{
		PersistenceData data = Core(out _);
		ConnectStore(DeclarationsIAP.IAP_MEDIUMPACK, DeclarationsIAP.IAP_BIGPACK, DeclarationsIAP.IAP_XXLPACK);
		List<string> done = new List<string>();
		ShopDiamondsPopup shop = Shop(done);
		// Queues the next purchase as paid, so the buy completes within the click call below.
		Store.SetNextPurchasePaidForTest();

		// SendMessage selects OnClickBuy_1, _2 or _3 by name, so one theory covers all three
		// buttons. For example, pack 2 yields 550 diamonds and a BuyInApp log line with type
		// BigPack.
		shop.gameObject.SendMessage("OnClickBuy_" + pack);

		PlyStats stats = data.SaveData.PlyStats;
		// Starting from zero, the balance, the total gained and the total bought each rise by the
		// pack's amount, and exactly one in-app purchase is counted.
		Assert.Equal(new[] { diamonds, diamonds, diamonds, 1 }, new[] { stats.StatsDiamonds, stats.DiamondsGetTotal, stats.DiamondsBuyTotal, stats.InAppBuyTotal });
		Assert.Contains(Host.Logs, l => l.Contains("DiamondsGet place=DiamondBag amount=" + diamonds));
		Assert.Contains(Host.Logs, l => l.Contains("af_purchase revenue=2 quantity=1 currency=USD"));
		Assert.Contains(Host.Logs, l => l.Contains("BuyInApp type=" + type + " total=1"));
		Assert.Contains("\"StatsDiamonds\":" + diamonds, File.ReadAllText(PersistenceData.FilePath));
		Assert.False(shop.gameObject.activeSelf);
		Assert.Equal(new[] { "done" }, done);
	}

	[Fact]
	public void PaidSubscriptionSetsVipAndRefreshesShopAndBread()
	{
		PersistenceData data = Core(out _);
		// Both products are listed, so that after subscribing the medium pack can switch to its
		// VIP id and show that id as its price.
		ConnectStore(DeclarationsIAP.IAP_SUBSCRIPTION, DeclarationsIAP.IAP_MEDIUMPACK_VIP);
		ShopDiamondContainer page = Make<ShopDiamondContainer>();
		BuyDiamonds sub = Child(page.gameObject, "Sub").AddComponent<BuyDiamonds>();
		BuyDiamonds medium = Child(page.gameObject, "Medium").AddComponent<BuyDiamonds>();
		foreach (BuyDiamonds b in new[] { sub, medium })
			b.labelPrice = b.gameObject.AddComponent<UILabel>();
		sub.ProductType = IAPurchase.IAP_TYPE.IAP_SUBSCRIPTION;
		sub.SubToggle = Child(sub.gameObject, "Vip");
		sub.SubToggle.SetActive(false);
		// The subscription button is given the page, and the test expects the sibling medium pack
		// on that page to be refreshed after the purchase.
		sub.DiamondContainer = page;
		medium.ProductType = IAPurchase.IAP_TYPE.IAP_MEDIUMPACK;
		// A DisplayBread in the scene is expected to show the infinity sign once the player is
		// VIP.
		DisplayBread bread = Make<DisplayBread>();
		bread.label = bread.gameObject.AddComponent<UILabel>();
		Store.SetNextPurchasePaidForTest();

		sub.OnClickBuy();

		Assert.True(data.SaveData.PlyStats.IsSubscribe);
		Assert.Equal(2, data.SaveData.PlyStats.InAppBuyTotal);
		Assert.True(sub.SubToggle.activeSelf);
		Assert.Equal(DeclarationsIAP.IAP_MEDIUMPACK_VIP, medium.labelPrice.text);
		Assert.Equal(IAPurchase.IAP_TYPE.IAP_MEDIUMPACK_VIP, medium.ProductType);
		Assert.Equal("\u221E", bread.label.text);
		Assert.Contains(Host.Logs, l => l.Contains("BuyInApp type=Subscription total=2"));
	}

	[Fact]
	public void RestoreBringsTheSubscriptionFromTheStore()
	{
		PersistenceData data = Core(out _);
		ConnectStore(DeclarationsIAP.IAP_SUBSCRIPTION);
		Store.SetNextPurchasePaidForTest();
		// A paid subscription is bought straight through the client, so RestoreIAP has something
		// in the store to restore from.
		Store.Purchase(DeclarationsIAP.IAP_SUBSCRIPTION);

		IAPurchase.Instance.RestoreIAP();

		Assert.True(data.SaveData.PlyStats.IsSubscribe);
		Assert.Contains("\"IsSubscribe\":true", File.ReadAllText(PersistenceData.FilePath));
	}

	// ACHIEVEMENTS

	static UM_GameServiceManager GameService { get { return SA.Common.Pattern.Singleton<UM_GameServiceManager>.Instance; } }

	[Fact]
	public void AchievementsInitialiseOnFirstUseAndSignInCopiesThePlayerName()
	{
		PersistenceData data = Make<PersistenceData>();

		// Triggering before sign-in starts exactly one connect request and unlocks nothing.
		AchievementsManager.TriggerAchievement(AchivementType.TryMultiplayer);
		Assert.Equal(1, GameService.ConnectRequests);
		Assert.Empty(GameService.UnlockedAchievements);

		// Once sign-in completes, the next trigger unlocks the achievement and copies the
		// signed-in name into the save, and no second connect request is made.
		GameService.ConnectForTest("Ranger");
		AchievementsManager.TriggerAchievement(AchivementType.TryMultiplayer);

		Assert.Equal("Ranger", data.SaveData.PlayerName);
		Assert.Equal(new[] { "TryMultiplayer" }, GameService.UnlockedAchievements);
		Assert.Equal(1, GameService.ConnectRequests);
	}

	[Theory]
	[InlineData(AchivementType.CollectAllStars, 320, false)]
	[InlineData(AchivementType.CollectAllStars, 321, true)]
	[InlineData(AchivementType.CollectAllStars, 322, false)]
	[InlineData(AchivementType.Open100Chests, 99, false)]
	[InlineData(AchivementType.Open100Chests, 100, true)]
	[InlineData(AchivementType.Open100Chests, 101, false)]
	[InlineData(AchivementType.CollectAllNotes, 14, false)]
	[InlineData(AchivementType.CollectAllNotes, 15, true)]
	[InlineData(AchivementType.UnlockHero, 1, false)]
	[InlineData(AchivementType.UnlockHero, 2, true)]
	[InlineData(AchivementType.UnlockHero, 3, false)]
	public void CountAchievementsUnlockOnlyAtTheirCounts(AchivementType type, int count, bool unlocked)
	{
		// One loop feeds the star count. i % 3 opens a new dungeon every third step and marks
		// quest i % 3 of the newest one. So count 321 gives 107 dungeons with all 321 quests done,
		// while 320 leaves the last dungeon with only two.
		SaveData save = Make<PersistenceData>().SaveData;
		for (int i = 0; i < count; i++) {
			if (i % 3 == 0)
				save.Dungeons.Add(new DungeonProgress { id = i });
			save.Dungeons[^1].quests[i % 3] = true;
		}
		// Chests, notes and heroes all get the same count, so only the triggered type decides
		// which number matters.
		save.Statistics[(int)GameStatsType.ChestsOpened] = count;
		save.UnlockedNotes = Enumerable.Range(0, count).ToList();
		save.UnlockedHeroes = Enumerable.Range(0, count).ToList();
		GameService.ConnectForTest("Ranger");

		// Each achievement is expected to unlock only at its exact count: one above (322, 101, 3)
		// fails just as one below does.
		AchievementsManager.TriggerAchievement(type);

		Assert.Equal(unlocked, GameService.UnlockedAchievements.Contains(type.ToString()));
	}

	[Fact]
	public void AchievementsOpenShowsTheListAndResetAllClearsIt()
	{
		Make<PersistenceData>();
		GameService.ConnectForTest("Ranger");
		// One unlocked achievement gives ResetAll something to clear.
		AchievementsManager.TriggerAchievement(AchivementType.KillFirstBoss);

		AchievementsManager.Instance.Open();
		AchievementsManager.Instance.ResetAll();

		Assert.Equal(1, GameService.AchievementsUIShown);
		Assert.Empty(GameService.UnlockedAchievements);
	}

	// ADS

	static AdsManager Ads(out BrinenexAd panel, List<string> watched)
	{
		// Reachability is set before anything is built, so the ad code below sees a network.
		Host.SetInternetReachability(NetworkReachability.ReachableViaLocalAreaNetwork);
		Core(out Holder holder);
		// The Holder carries one tutorial with id 4, and the interstitial test marks that id
		// through SetTutorial.
		TutorialBase tutorial = Child(holder.gameObject, "Tutorial_GameplayPlay").AddComponent<TutorialBase>();
		tutorial.tutorialId = 4;
		holder.tutorials = new[] { tutorial };
		// The promo panel has an image sprite and stays inactive until a cross-promo is shown.
		panel = Child(holder.gameObject, "BrinenexGamesPanel").AddComponent<BrinenexAd>();
		panel.adImage = panel.gameObject.AddComponent<UI2DSprite>();
		panel.gameObject.SetActive(false);
		AdsManager ads = null;
		// The manager is created inside Host.Build next to a UnityAds component and stepped once,
		// so its startup has run before its callbacks are replaced.
		Host.Build(() => {
			GameObject go = new GameObject("AdsManager");
			go.AddComponent<UnityAds>();
			ads = go.AddComponent<AdsManager>();
		});
		Host.Step();
		// Each public Action field is replaced by a recorder that appends the field's name, so
		// tests can see by name which reward callback fired. This happens after the step, so
		// startup code cannot overwrite the recorders.
		foreach (FieldInfo f in typeof(AdsManager).GetFields().Where(f => f.FieldType == typeof(Action)))
			f.SetValue(ads, (Action)(() => watched.Add(f.Name)));
		return ads;
	}

	[Theory]
	[InlineData(AdsManager.ADS_TYPE.AT_LOAFS_BAKER, "OnAdWatchedLoafs")]
	[InlineData(AdsManager.ADS_TYPE.AT_LOAFS_NOMORE, "OnAdWatchedLoafsNoMore")]
	[InlineData(AdsManager.ADS_TYPE.AT_CHEST_UPGRADE, "OnAdWatchedChestUpgrade")]
	[InlineData(AdsManager.ADS_TYPE.AT_REFRESH_OFFER, "OnAdWatchedRefreshOffer")]
	[InlineData(AdsManager.ADS_TYPE.AT_CHEST_OPEN, "OnAdWatchedChestOpen")]
	public void FinishedVideoCallsBackForItsTypeCountsLogsAndSaves(AdsManager.ADS_TYPE type, string callback)
	{
		List<string> watched = new List<string>();
		AdsManager ads = Ads(out _, watched);
		// Marking a video ready lets Show play it and finish it within the call.
		Advertisement.SetReadyForTest(true);

		Assert.True(ads.Show(type));

		Assert.Equal(new[] { callback }, watched);
		Assert.Contains(Host.Logs, l => l.Contains("WatchAdsReward type=" + type));
		// A finished video also counts the watch and writes the save file.
		Assert.True(GameManager.Instance.watchRewardAdsCount > 0);
		Assert.True(File.Exists(PersistenceData.FilePath));
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void CrossPromoComesFirstInOrderAndTapRewardsAndOpensTheLink()
	{
		List<string> watched = new List<string>();
		AdsManager ads = Ads(out BrinenexAd panel, watched);
		Advertisement.SetReadyForTest(true);
		// The cross-promo is switched on with its picture ready, so this Show takes the promo
		// route.
		ads.USE_BRINENEX = ads.IsReadyDownload = true;
		ads.AdSprite = Host.CreateSprite("promo");
		// as a finished promo picture download leaves it
		typeof(AdsManager).GetField("downloadAd", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(ads, true);

		Assert.True(ads.Show(AdsManager.ADS_TYPE.AT_REFRESH_OFFER));
		Assert.True(panel.gameObject.activeSelf);
		Assert.Same(ads.AdSprite, panel.adImage.sprite2D);
		// The promo panel takes the video's place, and no reward is paid until the player taps it.
		Assert.Empty(watched);

		// The tap hides the panel, pays the same callback a video of this type would, and opens a
		// link through the host.
		panel.OnClickAd();

		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal(new[] { "OnAdWatchedRefreshOffer" }, watched);
		Assert.NotNull(Host.LastOpenedUrl);
	}

	[Fact]
	public void NoReadyAdShowsNothingAndPromoLoadFailsQuietly()
	{
		List<string> watched = new List<string>();
		AdsManager ads = Ads(out BrinenexAd panel, watched);

		// Advertisement is never marked ready, so Show returns false. Running half a second lets
		// the promo picture load finish without a sprite or an exception.
		Assert.False(ads.Show(AdsManager.ADS_TYPE.AT_LOAFS_BAKER));
		Host.Run(0.5f);

		Assert.Empty(watched);
		Assert.False(panel.gameObject.activeSelf);
		Assert.Equal("EUC", ads.AdOrder);
		Assert.Null(ads.AdSprite);
		Assert.Empty(Host.Exceptions);
	}

	[Theory]
	[InlineData(false, false, 0, false)]
	[InlineData(true, true, 0, false)]
	[InlineData(true, false, 300, false)]
	[InlineData(true, false, 0, true)]
	public void InterstitialNeedsTutorialNoSubscriptionAndInterval(bool tutorialDone, bool subscribed, int interval, bool shown)
	{
		AdsManager ads = Ads(out _, new List<string>());
		if (tutorialDone)
			PersistenceData.Instance.SetTutorial(4, false);
		PersistenceData.Instance.SaveData.PlyStats.IsSubscribe = subscribed;
		// Each of the first three rows breaks one condition: tutorial 4 not done, an active
		// subscription, or an interval of 300. Only the last row meets all three and expects one
		// more interstitial shown.
		ads.SecInterAds = interval;
		GoogleMobileAd.SetInterstitialReadyForTest();
		int before = GoogleMobileAd.InterstitialsShown;

		ads.ShowInterstisial();

		Assert.Equal(shown ? before + 1 : before, GoogleMobileAd.InterstitialsShown);
		GoogleMobileAd.ShowInterstitialAd();
	}

	// LOCAL PUSH

	static UM_NotificationController Phone { get { return UM_NotificationController.Instance; } }

	/// <summary>
	/// Always reads the current save's list, so it reflects whichever PersistenceData the test
	/// made.
	/// </summary>
	static List<PushNotificationEntry> Pushes { get { return PersistenceData.Instance.SaveData.RegisteredPushes; } }

	/// <summary>Save with tutorial 2 done and pushes allowed, holding entries for these tags scheduled on the phone.</summary>
	static void PushSave(params string[] tags)
	{
		// Reuses an existing save, such as the one the free-chest test's Town scene makes, or
		// makes a new one. It adds tutorial 2 and sets PushQuestion to 1, the two conditions
		// scheduling needs. Each tag is scheduled on the phone first, so its entry holds a real
		// phone id.
		SaveData save = (PersistenceData.Instance ?? Make<PersistenceData>()).SaveData;
		save.Tutorials.Add(2);
		save.PlyStats.PushQuestion = 1;
		foreach (string tag in tags)
			save.RegisteredPushes.Add(new PushNotificationEntry { ID = tag, PushID = Phone.ScheduleLocalNotification("t", tag, 60, "") });
	}

	static void AssertPushes(params string[] tags)
	{
		// Saved tags must match in order, and the phone's scheduled ids must equal the saved
		// PushIDs in the same order. An entry without a phone notification, or a phone
		// notification without an entry, fails.
		Assert.Equal(tags, Pushes.Select(p => p.ID));
		Assert.Equal(Pushes.Select(p => p.PushID), Phone.Scheduled.Select(n => n.Id));
	}

	[Fact]
	public void ScheduleReplacesTheSameTagAndSaves()
	{
		PushSave();
		LocalPushNotify push = Make<LocalPushNotify>();

		push.ScheduleChestReadyToOpen(60);
		push.ScheduleMagicSpellReady(30);
		// Rescheduling C drops its old entry and appends a new one. The order ends as M then C,
		// and Scheduled[1] carries the chest message.
		push.ScheduleChestReadyToOpen(120);

		AssertPushes("M", "C");
		Assert.Equal(Localization.Get("notification1"), Phone.Scheduled[1].Message);
		// The new chest time is 120 s ahead. The lower bound of 100 leaves room for time that
		// passes during the test.
		Assert.InRange((Pushes[1].FireTime - DateTime.Now).TotalSeconds, 100, 120);
		Assert.Contains("\"ID\":\"C\"", File.ReadAllText(PersistenceData.FilePath));
	}

	[Theory]
	[InlineData(false, 1)]
	[InlineData(true, 2)]
	public void ScheduleNeedsTutorial2AndPushesAllowed(bool tutorial2, int question)
	{
		SaveData save = Make<PersistenceData>().SaveData;
		if (tutorial2)
			save.Tutorials.Add(2);
		save.PlyStats.PushQuestion = question;

		Make<LocalPushNotify>().ScheduleBakerMax(60);

		AssertPushes();
	}

	[Fact]
	public void CancelRemovesOnlyItsTag()
	{
		PushSave("C", "M", "B");

		Make<LocalPushNotify>().CancelMagicSpellReady();

		AssertPushes("C", "B");
	}

	[Fact]
	public void InitDropsEntriesWithUnknownTags()
	{
		// Of the three saved tags, only FC is expected to survive the component's startup.
		PushSave("TT", "FC", "X");

		Make<LocalPushNotify>();

		AssertPushes("FC");
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void LaunchFromANotificationRemovesItsEntry(bool match)
	{
		PushSave("C", "M");
		// Pushes[1] is M. A launch id of 999 matches no entry, so nothing is removed in that case.
		AndroidNotificationManager.SetAppLaunchNotificationId(match ? Pushes[1].PushID : 999);

		Make<LocalPushNotify>();
		// The launch id is reset so that later code and tests see no notification launch.
		AndroidNotificationManager.SetAppLaunchNotificationId(-1);

		Assert.Equal(match ? new[] { "C" } : new[] { "C", "M" }, Pushes.Select(p => p.ID));
	}

	[Fact]
	public void LaunchFromTheFreeChestPushStartsTheDailyChest()
	{
		PushChestPopup popup = null;
		// The Town scene is loaded before PushSave, so PushSave reuses that scene's save rather
		// than making another.
		Host.RegisterScene("Town", () => {
			Make<PersistenceData>();
			Make<IntroScenesManager>();
			popup = Child(Make<Holder>().gameObject, "OpenChestPushPopup").AddComponent<PushChestPopup>();
			popup.gameObject.SetActive(false);
		});
		SceneManager.LoadScene("Town");
		PushSave("FC");
		// The test adds tutorial 3 on top of the tutorial 2 that PushSave adds.
		PersistenceData.Instance.SaveData.Tutorials.Add(3);
		int launchId = Pushes[0].PushID;
		AndroidNotificationManager.SetAppLaunchNotificationId(launchId);

		Make<LocalPushNotify>();
		AndroidNotificationManager.SetAppLaunchNotificationId(-1);
		// Running 1.5 s lets the delayed daily-chest start happen.
		Host.Run(1.5f);

		Assert.True(popup.gameObject.activeSelf);
		// LastDayReward is keyed as the year times 1000 plus the day of the year.
		Assert.Equal(DateTime.Now.Year * 1000 + DateTime.Now.DayOfYear, PersistenceData.Instance.SaveData.PlyStats.LastDayReward);
		Assert.Equal("FC", Assert.Single(Pushes).ID);
		// The FC entry is replaced by a freshly scheduled one with a new phone id.
		Assert.NotEqual(launchId, Pushes[0].PushID);
		Assert.Empty(Host.Exceptions);
	}

	[Fact]
	public void PauseAndResumeRescheduleTheDayReminders()
	{
		PushSave("C");
		Make<LocalPushNotify>();

		// Pausing keeps C and appends BS, F and FC, which fire in about 3, 5 and 1 days.
		Host.Pause(true);
		AssertPushes("C", "BS", "F", "FC");
		Assert.Equal(new[] { 3, 5, 1 }, Pushes.Skip(1).Select(p => (int)Math.Round((p.FireTime - DateTime.Now).TotalDays)));
		int[] ids = Pushes.Select(p => p.PushID).ToArray();

		// Resuming schedules those three reminders again with new ids, while C keeps its original
		// id.
		Host.Pause(false);
		AssertPushes("C", "BS", "F", "FC");
		Assert.Equal(ids[0], Pushes[0].PushID);
		Assert.Empty(ids.Skip(1).Intersect(Pushes.Select(p => p.PushID)));
	}
}
