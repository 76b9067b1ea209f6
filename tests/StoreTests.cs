/*
 * Runs the menu's store flow: the parental gate popup before each purchase, the purchase services,
 * and an owned-SKU file in the persistent folder that TestEnv creates fresh for each test. A
 * purchase fails unless the test first calls the plugin's ApproveNextPurchaseForTest, so the test
 * chooses which attempt succeeds. Two frames after a purchase let the answer arrive. Menu helpers
 * read rows, texts and popups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lorrorio.GST;
using Lorrorio.IAP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("engine")]
public class StoreTests
{
	public StoreTests()
	{
		TestEnv.Start();
	}

	[Fact]
	public void BuyingGoesThroughTheGateAndOnlyAnApprovedPurchaseOwnsTheEpisodeForGood()
	{
		// SKUs written to this file are not enough for ownership: after loading, the bundle banner
		// still shows and row 1 still offers Buy.
		System.IO.File.WriteAllText(Menu.Persistent("OwnedSkus.txt"), "eoh.bundle1\neoh.episode2\n");
		TestEnv.Load("Scene_Menu", 20);
		List<string> updates = Menu.RecordConnectionUpdates();
		GameObject buy = Menu.Row(1).transform.Find("Buy").gameObject;
		Assert.True(Host.Find("Canvas/MainMenu/Banner/Bundle").activeSelf);
		Assert.Equal("USD 4.99", Menu.Text("Canvas/MainMenu/Banner/Bundle/Price"));

		Commands.Click(buy);
		for (int question = 0; question < 3; question++)
		{
			Assert.NotNull(Host.Find(Menu.Popups + "ProceedToStorePopup(Clone)"));
			Menu.AnswerGate(false);
		}
		// Three wrong answers close the gate without any connection update.
		Assert.Null(Host.Find(Menu.Popups + "ProceedToStorePopup(Clone)"));
		Assert.Empty(updates);

		Commands.Click(buy);
		Menu.AnswerGate(true);
		Host.Frames(2);
		// With the gate passed but no approval, the store reports Ongoing then Failure, shows a
		// message and leaves the row unchanged.
		Assert.Equal(new[] { "StoreTransaction Ongoing", "StoreTransaction Failure" }, updates);
		Assert.Equal("Purchase failed", Menu.Text(Menu.Indicator + "/Text"));
		Assert.Equal(new[] { "Buy", "Preview" }, Menu.Buttons(1));

		GoogleIAB.ApproveNextPurchaseForTest();
		Commands.Click(buy);
		Menu.AnswerGate(true);
		Host.Frames(2);
		// Once approved, the row offers Download and the bundle banner gives way to the fallback
		// one.
		Assert.Equal(new[] { "Download" }, Menu.Buttons(1));
		Assert.True(Host.Find("Canvas/MainMenu/Banner/Fallback").activeSelf);
		Assert.False(Host.Find("Canvas/MainMenu/Banner/Bundle").activeSelf);

		TestEnv.Load("Scene_Menu", 20);
		Assert.Equal(new[] { "Download" }, Menu.Buttons(1));
		Assert.Equal(new[] { "Buy", "Preview" }, Menu.Buttons(2));

		Commands.Run("click Canvas/MainMenu/Episodes/BuyAllButton");
		// Buy all leaves four gate popups, counting inactive ones.
		Assert.Equal(4, Host.Find("Canvas/Popups").GetComponentsInChildren<UIParentalGatePopup>(true).Length);
	}

	[Fact]
	public void TheGateJudgesAfterTheFourthDigitAndAllowsThreeQuestions()
	{
		TestEnv.Load("Scene_Menu", 1);
		bool? passed = null;
		SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("ProceedToStorePopup", popup => passed = ((UIParentalGatePopup)popup).result);
		string gate = Menu.Popups + "ProceedToStorePopup(Clone)/";
		string first = Menu.Text(gate + "Question");

		Commands.Run("click " + gate + "Button0", "click " + gate + "Button0", "click " + gate + "Button0");
		// Three digits leave the question in place; the fourth makes the gate judge, which changes
		// the question and clears the digits.
		Assert.Equal(new[] { "0", "0", "0", "_" }, Enumerable.Range(1, 4).Select(i => Menu.Text(gate + "Digit" + i)));
		Commands.Run("click " + gate + "Button0");
		Assert.NotEqual(first, Menu.Text(gate + "Question"));
		Assert.Equal("_", Menu.Text(gate + "Digit1"));

		Menu.AnswerGate(false);
		// The result stays null after the second wrong question and becomes false at the third.
		Assert.Null(passed);
		Menu.AnswerGate(false);
		Assert.False(passed);

		SingletonBehaviour<UIPopupManager>.Instance.OpenPopup("ProceedToStorePopup", popup => passed = ((UIParentalGatePopup)popup).result);
		Menu.AnswerGate(true);
		Assert.True(passed);
	}

	[Fact]
	public void TheBundleOwnsEveryEpisode()
	{
		TestEnv.Load("Scene_Menu", 20);
		IAPManager store = SingletonBehaviour<IAPManager>.Instance;
		Assert.False(store.IsContentOwned("ep3"));

		GoogleIAB.ApproveNextPurchaseForTest();
		store.Purchase("bundle1");
		Host.Frames(2);

		// The bundle counts as one owned SKU, yet ep2 and ep4 become owned.
		Assert.Equal(1, store.GetOwnedSkuCount());
		Assert.True(store.IsContentOwned("ep2"));
		Assert.True(store.IsContentOwned("ep4"));
	}

	[Fact]
	public void EachPurchaseServiceMapsItsPluginsAnswersToResultStatus()
	{
		// Google has no cancel hook, so only two statuses are expected.
		Assert.Equal(new[] { ResultStatus.Failure, ResultStatus.Success }, Answers(new GooglePurchaseService(), GoogleIAB.ApproveNextPurchaseForTest, null));
		Assert.Equal(new[] { ResultStatus.Failure, ResultStatus.Success, ResultStatus.UserCancelled },
			Answers(new ApplePurchaseService(), StoreKitBinding.ApproveNextPurchaseForTest, StoreKitBinding.CancelNextPurchaseForTest));
		Assert.Equal(new[] { ResultStatus.Failure, ResultStatus.Success, ResultStatus.UserCancelled },
			Answers(new AmazonPurchaseService(), AmazonIap.ApproveNextPurchaseForTest, AmazonIap.CancelNextPurchaseForTest));
	}

	/// <summary>Buys episode 3 unapproved, then approved (and episode 2 cancelled): the statuses the callback got.</summary>
	static ResultStatus[] Answers(IPurchaseService service, Action approve, Action cancel)
	{
		List<ResultStatus> got = new List<ResultStatus>();
		ResultStatus? ready = null;
		service.Initialize(status => ready = status);
		service.AddPurchaseCallback((status, info) => got.Add(status));
		service.Purchase("eoh.episode3");
		Host.Frames(2);
		approve();
		service.Purchase("eoh.episode3");
		Host.Frames(2);
		if (cancel != null)
		{
			cancel();
			service.Purchase("eoh.episode2");
			Host.Frames(2);
		}
		// Initialize's callback must have reported Success by the end.
		Assert.Equal(ResultStatus.Success, ready);
		return got.ToArray();
	}
}
