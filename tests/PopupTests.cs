/*
 * xUnit checks of popup behaviour on the stubbed engine. A test opens a popup, plays game time
 * with Time.Play and sends button messages with SendMessage. It then checks texts, layout, flags,
 * stub logs, saved data and what the close callback received. Engine time, objects, coroutines,
 * tweens, the shared data and the stub logs are all static, so tests must not run side by side.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;
using UnityEngine;
using PriveLio;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from the shipped data in a save folder of its own, and opens popups through Scene as the game does.
public class PopupTests
{
	/// <summary>
	/// A sentinel that the close callback overwrites; if it still reads "still open", the popup
	/// never called back, and otherwise it holds the value the popup closed with.
	/// </summary>
	object result = "still open";
	Data.Root root;

	public PopupTests()
	{
		// Load looks for a save file first; the new folder has none, so the shipped file is read.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		DataContainer<Data.Root>.Load();
		root = DataContainer<Data.Root>.Data;
		root.currentPackage = root.packages[0];
	}

	/// <summary>
	/// Find returns the newest active root of that name, so reopening a popup within one test
	/// reaches the new copy even if the old one is still open.
	/// </summary>
	T Open<T>(string name, object param) where T : Component
	{
		Scene.OpenPopup(name, param, r => result = r);
		return GameObject.Find(name).GetComponent<T>();
	}

	static T Field<T>(object handler, string name)
	{
		return (T)handler.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(handler);
	}

	Data.Quest Quest(string title)
	{
		return Array.Find(root.quests, q => q.title == title);
	}

	/// <summary>
	/// Reads the save file back, so it checks what was written; it also replaces the shared data,
	/// so root no longer matches it afterwards.
	/// </summary>
	static Data.Root Reloaded()
	{
		DataContainer<Data.Root>.Load();
		return DataContainer<Data.Root>.Data;
	}

	static ControlCenter.Msg Gift(string amount, string url)
	{
		return new ControlCenter.Msg { idx = "7", item = "hint", amount = amount, desc = "Thanks%20for%20playing", url = url };
	}

	[Fact]
	public void PlayExitOkLeavesAndCloseOrEscapeStays()
	{
		// OnClickOk closes with true and the other two close with false; only OnEscape plays no
		// click sound.
		foreach (var (message, leave) in new[] { ("OnClickOk", true), ("OnClickClose", false), ("OnEscape", false) })
		{
			PlayExitPopupHandler popup = Open<PlayExitPopupHandler>("PlayExitPopup", null);
			BMSoundHelper.played.Clear();
			popup.gameObject.SendMessage(message);
			Assert.Equal(leave, result);
			Assert.Equal(message != "OnEscape", BMSoundHelper.played.Contains("se_btnclick"));
			Assert.False(popup.gameObject.activeSelf);
		}
	}

	[Fact]
	public void IapUnlockShowsThePackageAndUnlocksItWhenPaid()
	{
		root.currentPackage = root.packages[1];
		IapUnLockPackagePopupHandler popup = Open<IapUnLockPackagePopupHandler>("IapUnLockPackagePopup", null);
		Assert.Equal("Deep Forest", popup.nameText.text);
		Assert.Equal("15", popup.starCount.text);
		Assert.Equal("US$ 1.99", popup.itemPrice.text);
		// The 8 characters of "US$ 1.99" at scale 7/8 match TextScaleExt shrinking the text to a
		// width of 7 characters.
		Assert.Equal(7f / 8f, popup.itemPrice.transform.localScale.x);

		StoreService.answerPaid = true;
		popup.gameObject.SendMessage("OnClick_buy");
		// Reset at once, before the asserts, so a failing assert cannot leave later tests answered
		// as paid.
		StoreService.answerPaid = false;
		Assert.Equal(true, result);
		Assert.Null(Scene.lockText);
		Assert.False(Reloaded().packages[1].record.isLocked);
		Assert.True(Reloaded().packages[1].record.isNewUnlock);
	}

	[Fact]
	public void IapUnlockUnpaidLeavesThePackageLockedAndThePopupOpen()
	{
		root.currentPackage = root.packages[1];
		Open<IapUnLockPackagePopupHandler>("IapUnLockPackagePopup", null).gameObject.SendMessage("OnClick_buy");
		Assert.Equal("still open", result);
		Assert.Null(Scene.lockText);
		Assert.True(Reloaded().packages[1].record.isLocked);
	}

	[Fact]
	public void NoticeShowsOkAfterTheFirstPassAndStopsLoopingOnClose()
	{
		NoticePopupHandler popup = Open<NoticePopupHandler>("NoticePopup", null);
		GameObject okBtn = Field<GameObject>(popup, "okBtn");
		Transform themeUI = Field<Transform>(popup, "themeUI");
		okBtn.SetActive(false);
		// 2.9 s is 145 frames and 0.2 s is 10 more, so the first pass ends between 2.9 and 3.1 s,
		// when okBtn shows and themeUI has moved from y 3.55 to 0.
		Time.Play(2.9f);
		Assert.False(okBtn.activeSelf);
		Assert.Equal(new Vector3(0f, 3.55f, -1f), themeUI.localPosition);
		Time.Play(0.2f);
		Assert.True(okBtn.activeSelf);
		Assert.Equal(0f, themeUI.localPosition.y);

		Time.Play(1.6f);
		popup.gameObject.SendMessage("Close");
		Assert.Null(result);
		Vector3 closedAt = themeUI.localPosition;
		Time.Play(3f);
		Assert.Equal(closedAt, themeUI.localPosition);
	}

	[Fact]
	public void PackageClearRevealsAndClosesWithOkOrReplay()
	{
		foreach (var (message, closeMessage) in new[] { ("OnClick_ok", "Ok"), ("OnClickReplay", "Replay") })
		{
			// Passes an empty unlock text; the buttons start at scale zero and have popped to one
			// within 2 s.
			PackageClearPopupHandler popup = Open<PackageClearPopupHandler>("PackageClearPopup", "");
			Assert.Equal(Vector3.zero, popup.btnRoot.transform.localScale);
			Time.Play(2f);
			Assert.Equal("\"Basic\" Package!", popup.message2.text);
			Assert.Equal(Vector3.one, popup.messageRoot.transform.localScale);
			Assert.Equal(Vector3.one, popup.btnRoot.transform.localScale);
			float alpha = popup.clearstarbg.color.a;
			// The star background's alpha changes while its fade loops and stops changing after
			// the popup closes.
			Time.Play(0.3f);
			Assert.NotEqual(alpha, popup.clearstarbg.color.a);

			popup.gameObject.SendMessage(message);
			Assert.Equal(true, result);
			Assert.Equal(closeMessage, PackageClearPopupHandler.closeMessage);
			alpha = popup.clearstarbg.color.a;
			Time.Play(0.3f);
			Assert.Equal(alpha, popup.clearstarbg.color.a);
		}
	}

	[Fact]
	public void PackageClearLaysOutWithAndWithoutUnlockText()
	{
		PackageClearPopupHandler popup = Open<PackageClearPopupHandler>("PackageClearPopup", "Forest unlocked");
		Assert.True(popup.messageRoot2.activeSelf);
		Assert.Equal(-6.34f, popup.btnRoot.transform.localPosition.y);
		float textRight = popup.unlockMessage.GetEstimatedMeshBoundsForString("Forest unlocked").max.x;
		// With the stub bounds, "Forest unlocked" (15 characters) ends at x 7.5 and the shine
		// starts at -0.5, so unlockParent sits at -(7.5 - 0.5) / 2 = -3.5.
		Assert.Equal(-(textRight + popup.shine.GetUntrimmedBounds().min.x) * 0.5f, popup.unlockParent.localPosition.x);

		popup = Open<PackageClearPopupHandler>("PackageClearPopup", null);
		Assert.False(popup.messageRoot2.activeSelf);
		Assert.Equal(-4.1f, popup.btnRoot.transform.localPosition.y);
		Assert.Equal(-0.76f, popup.messageRoot1.transform.localPosition.y);
	}

	[Fact]
	public void PushGiftWithHintsAndUrlPaysOpensTheUrlAndCloses()
	{
		PushGiftPopupHandler popup = Open<PushGiftPopupHandler>("PushGiftPopup", Gift("3", "https://example.org/event"));
		// The description is URL-decoded, with %20 becoming spaces, and ends with a newline; an
		// amount of 3 takes the plural "Hints".
		Assert.Equal("Thanks for playing\n", popup.description.text);
		Assert.Equal("x3 Hints", popup.rewardInfo.text);
		Assert.Equal("JOIN NOW", popup.btnText.text);
		Assert.False(popup.btnClose.activeSelf);

		popup.gameObject.SendMessage("OnClickOK");
		Assert.Equal("Loading", Scene.lockText);
		// The gift is paid and saved within 1.2 s (5 + 3 = 8 hints), but the popup only closes
		// between 1.2 and 1.6 s; by then it has also opened the URL and cleared the lock.
		Time.Play(1.2f);
		Assert.Equal(8, Reloaded().userdata.record.items["hint"]);
		Assert.Equal("still open", result);
		Time.Play(0.4f);
		Assert.Null(result);
		Assert.Equal("https://example.org/event", Application.openedURL);
		Assert.Equal("PushPopup", Platform.recoverPoint);
		Assert.Null(Scene.lockText);
	}

	[Fact]
	public void PushGiftWithoutUrlBadAmountOrNothingToShow()
	{
		PushGiftPopupHandler popup = Open<PushGiftPopupHandler>("PushGiftPopup", Gift("1", null));
		Assert.Equal("x1 Hint", popup.rewardInfo.text);
		Assert.Equal("OK", popup.btnText.text);
		// Without a URL there is no loading lock, and the popup closes on its own within 2 s with
		// 5 + 1 = 6 hints.
		popup.gameObject.SendMessage("OnClickOK");
		Assert.Null(Scene.lockText);
		Time.Play(2f);
		Assert.Null(result);
		Assert.Equal(6, Wallet.GetItemCount("hint"));

		// An amount that does not parse hides the reward and shows the close button; a message
		// with only idx leaves the button text null.
		popup = Open<PushGiftPopupHandler>("PushGiftPopup", Gift("abc", null));
		Assert.False(popup.rewardObject.activeSelf);
		Assert.True(popup.btnClose.activeSelf);

		popup = Open<PushGiftPopupHandler>("PushGiftPopup", new ControlCenter.Msg { idx = "9" });
		Assert.Null(popup.btnText.text);
	}

	[Fact]
	public void QuestCompleteGrantsSavesRollsTheCounterAndSyncsOnClose()
	{
		// The sync log is static and fills across tests, so it is cleared first.
		FacebookSync.requests.Clear();
		QuestCompletePopupHandler popup = Open<QuestCompletePopupHandler>("QuestCompletePopup", new object[] { "self", Quest("Clear Forest") });
		Assert.Equal("Completed the \"Clear Forest\" Quest", popup.message1.text);
		Assert.Equal("3 Hints", popup.message3.text);
		Assert.True(Reloaded().quests[1].record.isRecive);
		// Granting happens while the popup enters: the quest is marked and saved, and hints go
		// from 5 to 8 before any frame is played.
		Assert.Equal(8, Wallet.GetItemCount("hint"));

		List<string> counts = new List<string> { popup.hintAnimationText.text };
		// 150 frames of 0.02 s make 3 s, and each new counter text is recorded once, so the
		// counter must step x5, x6, x7, x8 with no other value between.
		for (int i = 0; i < 150; i++)
		{
			Time.Play(0.02f);
			if (counts.Last() != popup.hintAnimationText.text)
				counts.Add(popup.hintAnimationText.text);
		}
		Assert.Equal(new[] { "x5", "x6", "x7", "x8" }, counts);

		popup.gameObject.SendMessage("OnClickOk");
		Assert.Null(result);
		Assert.Equal(new[] { SYNC_KIND.SYNC_LOAD_QUESTALL, SYNC_KIND.SYNC_SAVE_QUESTALL }, FacebookSync.requests);
	}

	[Fact]
	public void QuestCompleteAllGrantsTheSumOnceAndSavesEveryQuest()
	{
		QuestCompleteWidgetHandler[] widgets = new[] { "Clear Basic", "Spin Around" }.Select(title =>
		{
			QuestCompleteWidgetHandler widget = new GameObject("widget").AddComponent<QuestCompleteWidgetHandler>();
			widget.data = Quest(title);
			return widget;
		}).ToArray();
		QuestCompletePopupHandler popup = Open<QuestCompletePopupHandler>("QuestCompletePopup", new object[] { "all", widgets });
		Assert.Equal("Completed the 2 Quests", popup.message1.text);
		Assert.Equal("3 Hints", popup.message3.text);
		Data.Root saved = Reloaded();
		// The two quests' rewards together make 3 hints, granted once as 5 + 3 = 8, and quests 0
		// and 2 are both marked received.
		Assert.Equal(8, saved.userdata.record.items["hint"]);
		Assert.True(saved.quests[0].record.isRecive && saved.quests[2].record.isRecive);
	}

	[Fact]
	public void QuestNonCompleteGoNowClosesWithTrue()
	{
		QuestNonCompletePopupHandler popup = Open<QuestNonCompletePopupHandler>("QuestNonCompletePopup", Quest("Clear Forest"));
		Assert.Equal("Clear Forest", popup.title.text);
		Assert.Equal("3 hints!", popup.desc.text);
		popup.gameObject.SendMessage("OnClickGoNow");
		Assert.Equal(true, result);
	}

	[Fact]
	public void QuestNonCompleteShowsTheButtonThatItsActionAllows()
	{
		foreach (var (title, rotateLocked, shown) in new[] {
			("Daily Login", true, "btnOk"),
			("Clear Forest", false, "btnDisableGoNow"),
			("Spin Around", true, "btnDisableGoNow"),
			("Spin Around", false, "btnGoNow"),
			("Clear Basic", true, "btnGoNow"),
			("Read Notice", true, "btnGoNow") })
		{
			// Set on root, which is still the shared data because nothing reloads in this test, so
			// the popup sees the flag.
			root.userdata.record.isRotateLocked = rotateLocked;
			QuestNonCompletePopupHandler popup = Open<QuestNonCompletePopupHandler>("QuestNonCompletePopup", Quest(title));
			foreach (string button in new[] { "btnOk", "btnGoNow", "btnDisableGoNow" })
				Assert.Equal(button == shown, Field<GameObject>(popup, button).activeSelf);
		}
	}
}
