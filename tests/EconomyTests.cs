using UnityEngine;
using Xunit;

// The rules the launch, tap and training jobs rest on: the number format, costs and payouts, the
// session advance, and the team's output (CivObj)
public class EconomyTests : GameTest
{
	[Fact]
	public void TheScoreBarShowsTheGameNumberFormatAtUnitBoundaries()
	{
		var Game = Launch();
		foreach (var Value in new[] { 999, 1000, 1005, 999999, 1000000, 123456789, int.MaxValue })
		{
			Saver.Set("Cash", new Super(0f));
			Game.AddCash(Value);
			Assert.Equal(global::Game.ToUnit(Value), Text("ScoreCash"));
		}
		Assert.Equal("999.99K", global::Game.ToUnit(999999));
		// Past a float, and past the end of the unit table where the letter doubles
		Game.AddCash(new Super(4.7224f, 49));
		Assert.Equal("47.22z", Text("ScoreCash"));
		Game.AddCash(new Super(1f, 168));
		Assert.Equal("1.00EE", Text("ScoreCash"));
	}

	[Fact]
	public void CostsAndPayoutsFollowTheGameFormulasAcrossTheExponent()
	{
		var Game = Launch();
		Assert.Equal("20", Text("ScorePracticeProgress"));
		// The store opens in week 6: 500 * 1.12^(35 + 1 + 1)
		Saver.SetInt("SeasonWeek", 6);
		SeeTutorials();
		Game = Relaunch();
		Do("press MainButtonsStore");
		Assert.Equal("+33.11K", Text("StoreCashName"));

		// Stadium row 7 costs 80^24 * 10000: above row 6 though its mantissa is smaller
		Saver.Set("Cash", new Super(6f, 42));
		Do("press MainButtonsStadium", "wait 1");
		Assert.Equal("10.00M", Game.Rows["StadiumRow0"].ReqAmounts[0].text);
		Assert.Equal("47.22z", Game.Rows["StadiumRow7"].ReqAmounts[0].text);
		Assert.True(Game.StadiumCost(7) > Game.StadiumCost(6));
		Assert.True(Game.Rows["StadiumRow6"].PurchaseButton.interactable);
		Assert.False(Game.Rows["StadiumRow7"].PurchaseButton.interactable);

		// Later trainings grow by the effect growth, scaled by the practice curve
		Saver.SetInt("SeasonWeek", 1);
		Saver.SetInt("SeasonPractice", 2);
		Assert.Equal("412", Game.PracticeLength().Text());
		Saver.SetInt("SeasonYear", 10);
		Assert.True(Game.PracticeLength() > new Super(float.MaxValue));
	}

	[Fact]
	public void TheLastMatchDayOfTheYearAdvancesToTheNextYear()
	{
		Launch();
		Saver.SetInt("SeasonWeek", 20);
		Saver.SetInt("SeasonPractice", 7);
		Saver.Set("SeenThisGame", true);
		var Game = Relaunch();
		// Reopened on match day, the screen stays on training 6 with the rematch
		Assert.Equal(6, Saver.GetInt("SeasonPractice"));
		Assert.True(Game.ScoreRematch.gameObject.activeSelf);

		Saver.SetInt("SeasonPractice", 7);
		Game.StartCoroutine(Game.NewSession(true));
		Do("wait 1");
		Assert.Equal((1, 1, 1), (Saver.GetInt("SeasonYear"), Saver.GetInt("SeasonWeek"), Saver.GetInt("SeasonPractice")));
		Assert.False(Saver.GetBoolean("SeenThisGame"));
		Assert.Equal("TRAINING 1/6", Text("ScorePracticeSession"));
		Assert.Equal("MATCH 1, 2017", Text("ScoreHeaderText"));
	}

	[Fact]
	public void LevellingAPositionRaisesItsCostAndOutput()
	{
		var Game = Launch();
		var Kicker = Game.civData["kicker"];
		var Cost = Kicker.cost();
		var Points = Kicker.efficiency();
		Assert.Equal(Super.Even(4f * Super.Pow(1.12f, 1)), Cost);
		Assert.Equal(Cost.Text(), Game.Rows["kicker"].ReqAmounts[0].text);
		Game.AddCash(1000);
		Do("wait 1", "click kicker");
		Assert.Equal(2, Kicker.owned);
		Assert.Equal(new Super(1000f) - Cost, Saver.GetSuper("Cash"));
		Assert.Equal(1.08f, (Kicker.efficiency() / Points).ToFloat(), 4);
		Assert.Equal(Super.Even(4f * Super.Pow(1.12f, 2)), Kicker.cost());
		Kicker.owned = 100;
		Cost = Kicker.cost();
		Kicker.owned = 101;
		Assert.Equal(1.12f, (Kicker.cost() / Cost).ToFloat(), 3);
		// costScale scales the cost; nothing is produced at level 0 or unsigned
		var Back = Game.civData["runningback"];
		Assert.Equal(5f * Game.civData["quarterback"].cost(), Back.cost());
		Sign(Back, 0, 60);
		Assert.Equal(new Super(0f), Back.efficiency());
		Back.owned = 1;
		Back.signed = false;
		Assert.Equal(new Super(0f), Back.efficiency());
	}

	[Fact]
	public void StatsSuperstarsAndPlaysScaleOutput()
	{
		var Game = Launch();
		var Kicker = Game.civData["kicker"];
		var Points = Kicker.efficiency();
		var Stat = Kicker.stats[0].Value;
		Game.AddCash(100000);
		Do("wait 1", "click kicker info", "click PlayerRow0");
		Assert.Equal(Stat + 1, Kicker.stats[0].Value);
		Assert.Equal(new Super(100000f) - Game.StatUpgradeCost(0, Stat), Saver.GetSuper("Cash"));
		Assert.Equal((Kicker.baseEfficiency() * 0.01f / Kicker.stats.Length).ToFloat(), (Kicker.efficiency() - Points).ToFloat(), 4);

		// A superstar anywhere in the offense adds 10 %; the defense counts two from the start
		var Quarterback = Game.civData["quarterback"];
		Sign(Quarterback, 1, 60);
		Points = Kicker.efficiency();
		Quarterback.superstar = true;
		Assert.Equal(1.1f, (Kicker.efficiency() / Points).ToFloat(), 4);
		Quarterback.superstar = false;
		var Corner = Game.civData["widecornerback"];
		Sign(Corner, 1, 50);
		Assert.Equal(20 * 0.85f * 0.5f * 1.2f, Corner.efficiency().ToFloat(), 4);

		// An active play raises the offense's PPS by 10 %, the tap play doubles tap points
		var PPS = Quarterback.efficiency();
		Game.SetSkillUseDate(4, System.DateTime.Now.ToString());
		Game.SetSkillUseDate(2, System.DateTime.Now.ToString());
		Game.CheckSkills();
		Assert.Equal(1.1f, (Quarterback.efficiency() / PPS).ToFloat(), 4);
		Assert.Equal(Points, Kicker.efficiency());
		Assert.Equal(2f, (Kicker.effectEfficiency() / Points).ToFloat(), 4);
	}

	[Fact]
	public void InAMatchCoveringDefenseLowersOutputAndHalfTheOverflowIsCharged()
	{
		var Game = Launch();
		var Quarterback = Game.civData["quarterback"];
		var Tackle = Game.civData["offenselefttackle"];
		Sign(Quarterback, 1, 60);
		Sign(Tackle, 1, 60);
		Sign(Game.civData["eslotcornerback"], 1, 50);
		Sign(Game.civData["eextra"], 1, 80);
		Assert.Equal(new Super(0f), Quarterback.negativeEfficiency());
		Assert.Equal(24f, Game.CalculateOffense(true).ToFloat(), 3);

		global::Game.InGame = true;
		Assert.Equal(-10.2f, Quarterback.negativeEfficiency().ToFloat(), 3);
		// 12 - 10.2 for the quarterback; the tackle nets 12 - 16.32, half of which is charged
		Assert.Equal(1.8f + (12 - 16.32f) / 2, Game.CalculateOffense(true).ToFloat(), 3);
	}

	static void Sign(CivObj Player, int Level, int Stat)
	{
		Player.owned = Level;
		Player.signed = true;
		foreach (var Each in Player.stats) Each.Value = Stat;
	}
}
