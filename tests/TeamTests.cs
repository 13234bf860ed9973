// Levelling players up, the player card and signing, plays, the stadium
using System;
using System.Linq;
using Xunit;

public class TeamTests : GameTest
{
	// An install in week Week with that cash and those diamonds, the players signed at those levels
	// (stats 50), every tutorial seen; reopened so that the game reads it all from the save
	Game At(int Week, float Cash, int Diamonds, params (string Id, int Level)[] Players)
	{
		Launch();
		foreach (var Player in Players)
		{
			var Obj = Game.civData[Player.Id];
			Obj.owned = Player.Level;
			Obj.signed = true;
			foreach (var Each in Obj.stats) Each.Value = 50;
		}
		// The level, signing and stats are set on the live objects, and this save writes them
		// before the keys below, so Relaunch reads them all.
		G.SaveGame();
		Saver.Set("SeasonWeek", Week);
		Saver.Set("Cash", new Super(Cash));
		Saver.Set("Currency", Diamonds);
		SeeTutorials();
		// Relaunch returns the game built from that save.
		return Relaunch();
	}

	/// <summary>
	/// The cash as shown on screen, in its formatted text.
	/// </summary>
	string Cash() { return Text("ScoreCash"); }

	[Fact]
	public void LevellingUpPaysTheRowCostAndRaisesLevelAndPps()
	{
		At(3, 1000, 0, ("quarterback", 1));
		var Winger = Game.civData["quarterback"];
		// Cost and Pps are read before the click, so the checks below compare against the state
		// before levelling.
		var Cost = Winger.cost();
		var Pps = G.CalculateOffense(true);
		Do("click quarterback");
		Assert.Equal(2, Winger.owned);
		Assert.Equal("2", G.Rows["quarterback"].Level.text);
		// The cash left is 1000 less the cost read before levelling.
		Assert.Equal((new Super(1000) - Cost).ToString(), Cash());
		Assert.True(G.CalculateOffense(true) > Pps);
		Do("wait 1.5");
		// After the wait, the header shows the raised PPS with its unit.
		Assert.Equal(G.CalculateOffense(true) + " PPS", Text("OffenseHeaderValue"));
	}

	[Fact]
	public void RowsNeedTheirCostUnlockByWeekAndAnUnsignedOneDrafts()
	{
		// Three cash in week 3 is too little to level the kicker.
		At(3, 3, 0);
		Do("click kicker");
		Assert.Contains("kicker is not interactable", Out.ToString());
		Assert.Equal(1, Game.civData["kicker"].owned);
		Assert.True(G.Rows["tightend"].Row.activeSelf);
		// Rows unlock by week: tightend is open in week 3, runningback only from week 4, and it
		// appears a second after the week is raised.
		Assert.False(G.Rows["runningback"].Row.activeSelf);
		Saver.Set("SeasonWeek", 4);
		Do("wait 1");
		Assert.True(G.Rows["runningback"].Row.activeSelf);

		// An unsigned position drafts from the sign view: a rookie of grade F for about 20 cash
		Assert.Equal("DRAFT", G.Rows["tightend"].PurchaseValueText.text);
		Saver.Set("Cash", new Super(100));
		Do("click tightend");
		Assert.True(Scene.Find("PlayerSignParent").activeInHierarchy);
		var Cost = int.Parse(G.Rows["SignRow0"].ReqAmounts[0].text);
		// A grade F rookie costs between 16 and 24 cash, and all eight candidates are grade F.
		Assert.InRange(Cost, 16, 24);
		Assert.All(Enumerable.Range(0, 8), i => Assert.Equal("F", G.Rows["SignRow" + i].OverallValue.text));
		var Name = G.Rows["SignRow0"].Name.text;
		Do("click SignRow0");
		var Defender = Game.civData["tightend"];
		Assert.True(Defender.signed);
		Assert.Equal(1, Defender.owned);
		// The row shows the name in upper case, so the signed first name is compared upper cased.
		Assert.Equal(Name, Defender.nameFirst.ToUpper());
		// Cash is 100 less the draft cost.
		Assert.Equal((100 - Cost).ToString(), Cash());
	}

	[Fact]
	public void PlayerCardShowsStatsAndAStatUpgradeRaisesIt()
	{
		At(3, 1000, 0, ("quarterback", 1));
		var Winger = Game.civData["quarterback"];
		// The info click opens the player card instead of levelling.
		Do("click quarterback info");
		Assert.True(Scene.Find("PlayerMenu").activeSelf);
		Assert.Equal("1", Text("PlayerLevelValue"));
		Assert.Equal(Winger.efficiency().ToString(), Text("PlayerSubHeaderTotal"));
		Assert.Equal("50", G.Rows["PlayerRow0"].Level.text);
		// Stat rows 0 to 5 are shown; row 6 is hidden.
		Assert.False(G.Rows["PlayerRow6"].Row.activeSelf);
		Do("click PlayerRow0");
		Assert.Equal(51, Winger.stats[0].Value);
		Assert.Equal("51", G.Rows["PlayerRow0"].Level.text);
		// This upgrade takes 1 cash, from 1000 to 999.
		Assert.Equal("999", Cash());
		// Share and tweet only open links, which are logged as OpenURL.
		Do("press PlayerButtonsShare", "press PlayerButtonsTweet");
		Assert.Contains("OpenURL: https://www.facebook.com/sharer/sharer.php?u=", Out.ToString());
		Assert.Contains("OpenURL: https://twitter.com/intent/tweet?text=My%20LW%20in%20", Out.ToString());
	}

	[Fact]
	public void StatUpgradesCostMoreAfterEachAndNeedTheCash()
	{
		At(3, 5000, 0, ("quarterback", 1));
		Saver.Set("TotalStatUpgrades", 10);
		Do("click quarterback info");
		// 2.24 ^ 10 upgrades so far, times 1.1 for a stat at 50
		Assert.Equal("3.49K", G.Rows["PlayerRow0"].ReqAmounts[0].text);
		Do("click PlayerRow0");
		// 5000 less 3.49K leaves 1.50K, rounded.
		Assert.Equal("1.50K", Cash());
		// With 11 upgrades made, the next one costs 2.24 times more, 3.49K to 7.83K. That is above
		// the 1.50K left, so the click does nothing and the stat stays 50.
		Assert.Equal("7.83K", G.Rows["PlayerRow1"].ReqAmounts[0].text);
		Assert.False(G.Rows["PlayerRow1"].PurchaseButton.interactable);
		Do("click PlayerRow1");
		Assert.Equal(50, Game.civData["quarterback"].stats[1].Value);
	}

	[Fact]
	public void SigningReplacesThePlayerAndTheSuperstarCostsDiamonds()
	{
		// Ten million cash covers any normal signing, and 150 diamonds is short of the 200 a
		// superstar costs.
		At(3, 1e7f, 150, ("quarterback", 5));
		var Winger = Game.civData["quarterback"];
		Do("click quarterback info");
		Assert.True(Scene.Find("PlayerButtonsSign").activeSelf);
		Do("press PlayerButtonsSign");
		Assert.True(Scene.Find("PlayerSignParent").activeInHierarchy);
		var Star = Winger.signableSuperstar;
		Assert.Equal("A", G.Rows["SignRow" + Star].OverallValue.text);
		Assert.Equal("200", G.Rows["SignRow" + Star].ReqAmounts[0].text);
		Assert.False(G.Rows["SignRow" + Star].PurchaseButton.interactable);
		// The other seven rows are grade D or F.
		Assert.All(Enumerable.Range(0, 8).Where(i => i != Star), i => Assert.Contains(G.Rows["SignRow" + i].OverallValue.text, new[] { "D", "F" }));
		// The first affordable row that is not the star is picked, so the click goes through.
		var Other = Enumerable.Range(0, 8).First(i => i != Star && G.Rows["SignRow" + i].PurchaseButton.interactable);
		var Name = G.Rows["SignRow" + Other].Name.text;
		Do("click SignRow" + Other);
		Assert.Equal(Name, Winger.nameFirst.ToUpper());
		Assert.Equal(Name, Text("PlayerNameFirst"));
		// The new signing keeps level 5 and is not a superstar; it costs cash here, and the
		// diamonds stay at 150.
		Assert.Equal(5, Winger.owned);
		Assert.False(Winger.superstar);
		Assert.True(Saver.GetSuper("Cash") < new Super(1e7f));
		Assert.Equal(150, Saver.GetInt("Currency"));

		Saver.Set("Currency", 300);
		Do("click quarterback info", "press PlayerButtonsSign");
		// With 300 diamonds the superstar row is affordable; signing it costs 200 and leaves 100.
		Do("click SignRow" + Winger.signableSuperstar);
		Assert.True(Winger.superstar);
		Assert.Equal(100, Saver.GetInt("Currency"));
	}

	[Fact]
	public void PlayWithServerTimeAutoKicksAndThenLocks()
	{
		// Online makes server time available, which a play needs.
		Online();
		At(5, 0, 0);
		// The short wait lets the server time sync before the skills menu opens.
		Do("wait 0.2", "press MainButtonsSkills");
		Assert.True(Menus.ServerTimeSynced);
		var Progress = Text("ScorePracticeProgress");
		// Play 0 starts at once; within 1.5 s it has moved the training progress and given a
		// nonzero PPS.
		Do("click SkillRows0", "wait 1.5");
		Assert.True(Game.SkillActive[0]);
		Assert.False(G.SkillRows[0].interactable);
		Assert.True(Scene.Find("SkillRowFills0").activeSelf);
		Assert.NotEqual(Progress, Text("ScorePracticeProgress"));
		Assert.NotEqual("0", Text("PerformancePPS"));
		Assert.Equal(1, Saver.GetInt("TotalPlays"));
	}

	[Fact]
	public void WithoutServerTimeAPlayShowsAnErrorAndAnUnmetLevelLocksIt()
	{
		At(5, 0, 0);
		Do("press MainButtonsSkills", "click SkillRows0");
		// Without Online the play fails with the server popup and is not counted.
		Assert.Contains("POPUP: Could not reach the server", Out.ToString());
		Assert.False(Game.SkillActive[0]);
		Assert.Equal(0, Saver.GetInt("TotalPlays"));
		Assert.False(G.SkillRows[1].interactable);
		Assert.True(Scene.Find("SkillRowRequirements1").activeSelf);
		// Play 1 needs grade C at level 50, which this save does not meet.
		Assert.Equal("C - LV 50", Text("SkillRowRequirements1"));
	}

	[Fact]
	public void APlayCoolsDownTheRefreshEndsItAndTheDoublerDoublesTheNext()
	{
		Online();
		At(5, 0, 0, ("kicker", 800));
		// Play 1 was used 120 s ago; 18m0s left means a 20-minute cooldown, and 17m59s allows for
		// the second spent waiting.
		Saver.Set("SkillUsed1", DateTime.Now.AddSeconds(-120).ToString());
		Saver.Set("LastSkill", 1);
		Relaunch();
		Do("wait 0.2", "press MainButtonsSkills", "wait 1");
		Assert.Contains(Text("SkillRowTimers1"), new[] { "18m0s", "17m59s" });
		Assert.False(G.SkillRows[1].interactable);
		Assert.False(Game.SkillActive[1]);
		// Play 7 ends the cooldown of the play named by LastSkill, then locks itself.
		Do("click SkillRows7");
		Assert.True(G.SkillRows[1].interactable);
		Assert.Equal("", Text("SkillRowTimers1"));
		Assert.False(G.SkillRows[7].interactable);
		// Play 6 arms the doubler, and the next play started uses it up.
		Do("click SkillRows6");
		Assert.True(Saver.GetBoolean("SkillDoublerActive"));
		Do("click SkillRows1");
		Assert.True(Game.SkillActive[1]);
		Assert.False(Saver.GetBoolean("SkillDoublerActive"));
		Assert.Equal("1m ", Text("SkillRowDurations1"));
	}

	[Fact]
	public void TapPpsAndCashPlaysRaiseTheirShare()
	{
		Online();
		At(5, 0, 0, ("kicker", 200), ("quarterback", 400));
		// A training day too long to end, so no cash shower takes the pluses
		Saver.Set("ProgressRemaining", new Super(1, 40));
		Relaunch();
		Do("wait 0.2", "press MainButtonsSkills");
		var Tap = Game.civData["kicker"].efficiency();
		var Pps = G.CalculateOffense(true);
		// Play 2 doubles the tap, and play 4 adds a tenth to PPS; both start before the tap.
		Do("click SkillRows2", "click SkillRows4", "tap", "wait 1");
		var Pluses = Enumerable.Range(0, 10).Select(i => Text("Plus" + i)).ToList();
		Assert.Contains((Tap * 2f).ToString(), Pluses);
		// The tap shows twice the kicker's efficiency, and no plus shows the plain value.
		Assert.DoesNotContain(Tap.ToString(), Pluses);
		Assert.Equal((Pps * 1.1f).ToString(), G.CalculateOffense(true).ToString());

		// The cash play: a pickup that lands pays three times its value, give or take a fifth
		var Value = Super.Pow(1.12f, G.TotalPractice()) * Menus.Tune("TuneCashScalar") * G.ExtraPlayerMultiplier();
		// Value is one pickup's plain worth; cash starts at 0, so the cash afterwards divided by
		// Value is the pickup's pay as a multiple of that worth.
		Do("click SkillRows1");
		// One pickup is dropped by hand after play 1 starts, and the four-second wait lets it
		// land.
		G.StartCoroutine(G.DropCash(0));
		Do("wait 4");
		Assert.InRange((Saver.GetSuper("Cash") / Value).ToFloat(), 2.2f, 3.8f);
	}

	[Fact]
	public void StadiumUpgradeAddsPpsAndAPuckIsBoughtWithDiamondsAndEquipped()
	{
		// Week 6 opens the stadium, and 1e7 cash buys exactly the 10.00M row, leaving 0.
		At(6, 1e7f, 30, ("quarterback", 50));
		var Pps = G.CalculateOffense(true);
		Do("press MainButtonsStadium");
		Assert.Equal("+1% PPS", G.Rows["StadiumRow0"].Description.text);
		Assert.Equal("10.00M", G.Rows["StadiumRow0"].ReqAmounts[0].text);
		Do("click StadiumRow0");
		Assert.Equal("0", Cash());
		Assert.False(G.Rows["StadiumRow0"].PurchaseButton.gameObject.activeSelf);
		Assert.Equal((Pps * 1.01f).ToString(), G.CalculateOffense(true).ToString());
		Do("click StadiumRow9");
		// The puck in row 9 costs 25 diamonds, taking 30 to 5; buying it also equips ball 1 and
		// sets its texture.
		Assert.Equal("5", Text("ScoreDiamonds"));
		Assert.Equal(1, Saver.GetInt("BallEquipped"));
		Assert.Same(G.BallTextures[1], G.BallMat.mainTexture);
		Assert.Equal("USE", G.Rows["StadiumRow9"].PurchaseValueText.text);
	}

	[Fact]
	public void StadiumRowsNeedTheirPriceAndTheirPercentsAddUp()
	{
		At(6, 1e7f, 30, ("quarterback", 50));
		var Pps = G.CalculateOffense(true);
		Saver.Set("StadiumStadiumRow0", true);
		Saver.Set("StadiumStadiumRow2", true);
		Saver.Set("BallOwned1", true);
		Do("press MainButtonsStadium");
		// Rows 0 and 2 owned give 1.06, so row 2 adds 5% to row 0's 1%; the percents are summed
		// into one factor.
		Assert.Equal((Pps * 1.06f).ToString(), G.CalculateOffense(true).ToString());
		Assert.Equal("640.00B", G.Rows["StadiumRow1"].ReqAmounts[0].text);
		Assert.False(G.Rows["StadiumRow1"].PurchaseButton.interactable);
		Assert.Equal("100", G.Rows["StadiumRow10"].ReqAmounts[0].text);
		// Row 9 is owned, so it can be used without diamonds, while row 10 asks for 100, more than
		// the 30 held.
		Assert.True(G.Rows["StadiumRow9"].PurchaseButton.interactable);
		Assert.False(G.Rows["StadiumRow10"].PurchaseButton.interactable);
		// Row 19 is hidden at this point.
		Assert.False(G.Rows["StadiumRow19"].Row.activeSelf);
		// An owned puck is worn again for nothing
		Do("click StadiumRow9", "click StadiumRow8");
		Assert.Equal(0, Saver.GetInt("BallEquipped"));
		Assert.False(Saver.GetBoolean("BallOwned0"));
		Assert.Equal(30, Saver.GetInt("Currency"));
	}
}
