/*
 * Checks the store, the bank, achievements and the profile on a save reopened in week 6, mostly by
 * counting diamonds before and after each press. Week6 launches once to make a save, writes the
 * week, the seen tutorials and any extra keys, then relaunches so the game reads all of it on
 * load. In these tests a purchase through Billing pays only after PayNextPurchase; otherwise it
 * shows the error popup and pays nothing. Popups queue: a second one waits until the first is
 * answered, and only Yes runs the first one's callback.
 */
using System;
using Services;
using UnityEngine;
using Xunit;

// The store, achievements, the profile and the Menus rules they rest on
public class StoreTests : GameTest
{
	// The game reopened on a save in week 6, where the store is open, every tutorial seen
	Game Week6(params (string Key, string Value)[] Values)
	{
		Launch();
		Saver.Set("SeasonWeek", 6);
		SeeTutorials();
		// Extra keys are written after the week and the tutorials, so a key passed here overrides
		// either.
		foreach (var Value in Values) Saver.Set(Value.Key, Value.Value);
		return Relaunch();
	}

	/// <summary>
	/// Diamonds are read from the saved key Currency, so every award shows here once it is saved.
	/// </summary>
	static int Diamonds { get { return Saver.GetInt("Currency"); } }
	/// <summary>
	/// Null whenever the popup menu is hidden, so Assert.Null checks that no popup is left open.
	/// </summary>
	string Popup { get { return Menus.PopupMenu.activeSelf ? Text("PopupText") : null; } }

	[Fact]
	public void StoreTradesDiamondsAndLeavesPurchasesUnpaid()
	{
		// SkillUsed0 set to now puts play 0 in cooldown, which gives the refresh something to end.
		var Game = Week6(("Currency", "3000"), ("SkillUsed0", DateTime.Now.ToString()));
		Do("wait 1", "press MainButtonsStore");
		Assert.True(Scene.Find("StoreMenu").activeSelf);
		Assert.Equal("+200", Text("StoreIAPTitles0"));
		Assert.Equal("10", Text("StoreRefreshCost"));
		var Cash = Saver.GetSuper("Cash");
		Do("press StoreCash");
		// Trail: 3000 less 100 for cash is 2900, less 2500 for the doubler is 400, and less 10 for
		// a refresh is 390. A video adds 5 for 395, and the failed purchase adds nothing. Rate,
		// Facebook and Twitter then add 20 each, reaching 455.
		Assert.Equal(2900, Diamonds);
		Assert.Equal(Cash + Game.StoreCashPayout(), Saver.GetSuper("Cash"));
		Do("press StoreDoubler");
		Assert.Equal(400, Diamonds);
		// The doubler can be bought only once, so its button hides.
		Assert.False(Game.StoreDoublerButton.gameObject.activeSelf);
		Do("press StoreRefresh");
		Assert.Equal(390, Diamonds);
		// After a refresh, the cost shown drops to 0.
		Assert.Equal("0", Text("StoreRefreshCost"));
		Do("press StoreVideo");
		Assert.Equal(395, Diamonds);
		Do("press StoreIAP0");
		Assert.Equal("Error. Try again later.", Popup);
		Assert.Equal(395, Diamonds);
		Do("press PopupYes", "press StoreRate", "press StoreFacebook", "press StoreTwitter");
		Assert.Equal(455, Diamonds);
		Assert.Contains("OpenURL: http://twitter.com/", Out.ToString());
		Assert.Equal("455", Text("ScoreDiamonds"));
	}

	[Fact]
	public void StoreButtonsNeedEnoughDiamonds()
	{
		var Game = Week6(("Currency", "99"));
		Do("wait 1", "press MainButtonsStore");
		// 99 diamonds is one short of the 100 that the cash trade costs.
		Assert.False(Game.StoreCashButton.interactable);
		Assert.Equal(0.5f, Game.StoreCashValue.color.a);
		Assert.False(Game.StoreDoublerButton.interactable);
		// Without a play cooling down there is nothing to refresh
		Assert.False(Game.StoreRefreshButton.interactable);
		Do("press StoreCash");
		Assert.Contains("StoreCash is not interactable", Out.ToString());
		Assert.Equal(99, Diamonds);
		Assert.Equal("0", Text("ScoreCash"));
		Saver.Set("Currency", 100);
		// Leaving and reopening the store makes it read the new Currency.
		Do("press MainButtonsOffense", "press MainButtonsStore");
		Assert.True(Game.StoreCashButton.interactable);
		// At 100 the cash trade opens, but the doubler, at 2500, stays locked.
		Assert.False(Game.StoreDoublerButton.interactable);
	}

	[Fact]
	public void SaleAddsFivePercentForFourMinutesAndEndsWithAPurchase()
	{
		// A TimeSinceSale of 7200 starts a sale on launch.
		var Game = Week6(("TimeSinceSale", "7200"));
		Do("press MainButtonsStore", "wait 2");
		Assert.Equal("SALE", Text("StoreSaleBanner"));
		Assert.True(Game.StoreIAPNotifications[0].activeSelf);
		// 200 plus five percent is 210, and 20000 plus five percent is 21000.
		Assert.Equal("+210", Text("StoreIAPTitles0"));
		Assert.Equal("+21000", Text("StoreIAPTitles4"));
		Do("wait 10");
		// About 12 s into a four-minute sale, the banner reads between 3:40 and 3:59.
		Assert.Matches("^3:[45][0-9]$", Text("StoreSaleBanner"));
		Billing.PayNextPurchase();
		Do("press StoreIAP1", "wait 1");
		// Pack 1 pays 600, plus five percent for 630; the purchase ends the sale, and the title
		// goes back to +600.
		Assert.Equal(630, Diamonds);
		Assert.False(Scene.Find("StoreSaleBannerPanel").activeSelf);
		Assert.Equal("+600", Text("StoreIAPTitles1"));
	}

	[Fact]
	public void PaidPurchaseGoesByTheButtonsNumberAndPaysOnce()
	{
		var Game = Week6();
		Billing.PayNextPurchase();
		Do("press StoreIAP4");
		// Pack 4 pays 20000, sets ProPack and equips the last puck texture; pressing it again pays
		// nothing and leaves a popup open.
		Assert.Equal(20000, Diamonds);
		Assert.True(Saver.GetBoolean("ProPack"));
		Assert.Equal(Game.BallTextures.Length - 1, Saver.GetInt("BallEquipped"));
		Do("press StoreIAP4");
		Assert.Equal(20000, Diamonds);
		Assert.NotNull(Popup);
	}

	[Fact]
	public void RateAndFollowPayOnceAndStayHidden()
	{
		Week6();
		// Rate pressed twice pays 20 only once, so rate and Facebook together make 40.
		Do("press MainButtonsStore", "press StoreRate", "press StoreRate", "press StoreFacebook", "wait 0.1");
		Assert.Equal(40, Diamonds);
		Assert.False(Scene.Find("StoreRowRate").activeSelf);
		Assert.False(Scene.Find("StoreRowFacebook").activeSelf);
		Assert.True(Scene.Find("StoreRowTwitter").activeSelf);
		// The rows stay hidden after a reload, so which links have paid is saved.
		Relaunch();
		Assert.False(Scene.Find("StoreRowRate").activeSelf);
		Assert.False(Scene.Find("StoreRowFacebook").activeSelf);
		Assert.True(Scene.Find("StoreRowTwitter").activeSelf);
		// Twitter also pays once: 40 plus 20 is 60.
		Do("press MainButtonsStore", "press StoreTwitter", "press StoreTwitter", "wait 0.1");
		Assert.Equal(60, Diamonds);
		Relaunch();
		Assert.False(Scene.Find("StoreRowTwitter").activeSelf);
	}

	[Fact]
	public void PopupAnswersItsCallbackAndTheNextWaitsItsTurn()
	{
		Week6();
		// Both presses raise popups; the leave question shows first, and the purchase error waits
		// behind it.
		Do("press CrewMineLeave", "press StoreIAP2");
		Assert.Equal("Are you sure you want to leave your team?", Popup);
		Assert.True(Scene.Find("PopupNo").activeSelf);
		Do("press PopupNo");
		// No closes the first popup without its callback; the error then shows with only a Yes
		// button.
		Assert.Equal("Error. Try again later.", Popup);
		Assert.False(Scene.Find("PopupNo").activeSelf);
		Do("press PopupYes");
		Assert.Null(Popup);
		Assert.DoesNotContain("CrewLeave()", Out.ToString());
		// Yes answers the callback: the leave is asked of the server, which is not there
		Do("press CrewMineLeave", "press PopupYes", "wait 0.1");
		Assert.Contains("CrewLeave()", Out.ToString());
		Assert.Equal("Error. Try again later.", Popup);
	}

	[Fact]
	public void AchievementMetIsClaimedForDiamonds()
	{
		Week6(("TotalVideos", "0"));
		// TotalVideos at 0 leaves row 7 at its first tier, which asks for one video.
		Do("wait 2", "press MainButtonsProfile", "press ProfileAchievements");
		Assert.True(Scene.Find("AchievementsMenu").activeSelf);
		var Row = G.Rows["AchievementsRow7"];
		Assert.Equal("WATCH 1 VIDEOS", Row.Name.text);
		Assert.Equal("0/1", Row.Description.text);
		// Row 5 is read here only for its formatted target.
		Assert.Equal("TAP 31.62K TIMES", G.Rows["AchievementsRow5"].Name.text);
		// Clicking an achievement that is not met pays nothing.
		Do("click AchievementsRow7");
		Assert.Equal(0, Diamonds);
		Saver.Set("TotalVideos", 1);
		// The badges light only after going back and waiting, once the new count has been read.
		Do("press AchievementsBack", "wait 2");
		Assert.True(G.NotificationAchievements.activeSelf);
		Assert.True(G.NotificationProfile.activeSelf);
		Do("press ProfileAchievements", "click AchievementsRow7");
		Assert.False(G.NotificationAchievements.activeSelf);
		Assert.Equal(1, Diamonds);
		Assert.Equal(G.AchievementsStarFilled, Row.Stars[0].sprite);
		Assert.Equal(G.AchievementsStarUnfilled, Row.Stars[1].sprite);
		// Claiming tier 1 paid 1 and filled one star; tier 2 asks for 12 videos, pays 2, and stays
		// locked until it is met.
		Assert.Equal("WATCH 12 VIDEOS", Row.Name.text);
		Assert.Equal("+2", Row.PurchaseValueText.text);
		Assert.False(Row.PurchaseButton.interactable);
	}

	[Fact]
	public void AchievementTiersClampProgressPayTheirNumberAndEndAtSixStars()
	{
		Week6(("Taps", "200000"), ("Achievement5", "2"), ("totalWins", "11"), ("Achievement1", "2"), ("Achievement2", "6"));
		Do("wait 2", "press MainButtonsProfile", "press ProfileAchievements");
		var Taps = G.Rows["AchievementsRow5"];
		// The 200000 taps are shown clamped to the tier's target of 164.31K, and the tier can be
		// claimed.
		Assert.Equal("164.31K/164.31K", Taps.Description.text);
		Assert.True(Taps.PurchaseButton.interactable);
		// Tier 2 of wins asks 15^1.5 = 58 and pays 3
		var Wins = G.Rows["AchievementsRow1"];
		Assert.Equal("WIN 58 MATCHES", Wins.Name.text);
		Assert.Equal("11/58", Wins.Description.text);
		Assert.Equal("+3", Wins.PurchaseValueText.text);
		Assert.False(Wins.PurchaseButton.interactable);
		var Championships = G.Rows["AchievementsRow2"];
		// Six claimed tiers is the end: the row shows 100% and hides its button.
		Assert.Equal("100%", Championships.Name.text);
		Assert.False(Championships.PurchaseButton.gameObject.activeSelf);
		Do("click AchievementsRow5");
		// Claiming the tap tier pays 3, and its next target is 252.98K.
		Assert.Equal(3, Diamonds);
		Assert.Equal("TAP 252.98K TIMES", Taps.Name.text);
	}

	[Fact]
	public void ProfileMutesRenamesAndLinks()
	{
		Week6();
		// Shown is kept to check that renaming from the profile shows no ad.
		var Shown = Ads.Shown;
		Do("press MainButtonsProfile");
		Assert.True(Scene.Find("ProfileMenu").activeSelf);
		Assert.Matches("^MY FRIEND CODE: [0-9A-F]{8}$", Text("ProfileFriendCode"));
		Do("press ProfileMusic", "press ProfileSound");
		Assert.True(Scene.Find("ProfileMuteMusic").activeSelf);
		Assert.True(Scene.Find("ProfileMuteSound").activeSelf);
		Assert.False(Scene.Find("MusicSource").activeSelf);
		// With sound muted, no tap sound is left to play.
		Assert.Null(G.GetComponent<Menus>().TapSound);
		Do("press ProfileName");
		Assert.True(Scene.Find("LoginMenu").activeSelf);
		Do("type LoginInput Wade Garner", "press LoginSubmit");
		Assert.Equal("Garner", Game.civData["kicker"].nameLast);
		Assert.Equal(Shown, Ads.Shown);
		Do("press ProfileHelp", "press ProfileMoreCivMiner");
		Assert.Contains("/puckclicker/support/", Out.ToString());
		Assert.Contains("OpenURL: http://apps.example/more/?link=More5", Out.ToString());
		// The rate link's 20 diamonds are reported to the diamonds board
		Do("press MainButtonsStore", "press StoreRate", "wait 0.1", "press MainButtonsProfile", "press ProfileLeaderboards");
		Assert.Contains("LEADERBOARD totalDiamonds: 20", Out.ToString());
		// Muting lasts: the next launch starts muted, and a second press unmutes
		Relaunch();
		Assert.True(Scene.Find("ProfileMuteMusic").activeSelf);
		Assert.False(Scene.Find("MusicSource").activeSelf);
		Assert.False(Scene.Find("KickSource").activeSelf);
		Do("press ProfileMusic");
		Assert.True(Scene.Find("MusicSource").activeSelf);
		Assert.False(Scene.Find("ProfileMuteMusic").activeSelf);
	}

	[Fact]
	public void BankBorrowsTheStoreRowsAndGivesThemBackInOrder()
	{
		var Game = Week6();
		Do("press MainButtonsProfile", "press ProfileBank");
		Assert.True(Scene.Find("BankMenu").activeSelf);
		// Opening the bank moves the five store IAP rows under the bank's parent, in order.
		for (int i = 0; i < 5; i++) Assert.Equal("StoreIAPRow" + i, Game.BankRowParent.GetChild(i).name);
		Do("press BankBack");
		Assert.True(Scene.Find("ProfileMenu").activeSelf);
		var Store = Game.StoreRowParent;
		// Going back puts the rows at the end of the store's parent, still in order 0 to 4, and
		// the bank keeps none.
		for (int i = 0; i < 5; i++) Assert.Equal("StoreIAPRow" + i, Store.GetChild(Store.childCount - 5 + i).name);
		Assert.Equal(0, Game.BankRowParent.childCount);
	}
}
