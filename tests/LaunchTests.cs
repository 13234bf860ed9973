/*
 * Drives the game through scripted input on a fresh install. The tests cover the first launch,
 * reloading from the save, the pay for time away, tapping, and passive scoring through to match
 * day. Each test calls Launch, edits saved keys through Saver, then calls Relaunch so the game
 * reads those keys on load. Do runs its commands, such as tap, press, type and wait, in order, and
 * Text reads a named text on screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : GameTest
{
	[Fact]
	public void FirstLaunchShowsWeekOneAndTakesTheName()
	{
		var Game = Launch();
		Assert.Equal("TRAINING 1/6", Text("ScorePracticeSession"));
		Assert.Equal(1, Game.civData["kicker"].owned);
		Assert.True(Scene.Find("LoginMenu").activeSelf);
		// The typed text is split at the space into a first and a last name, and submitting writes
		// the save file.
		Do("type LoginInput Jo Smith", "press LoginSubmit");
		Assert.Equal("Jo", Game.civData["kicker"].nameFirst);
		Assert.Equal("Smith", Game.civData["kicker"].nameLast);
		Assert.True(System.IO.File.Exists(SavePath));
	}

	[Fact]
	public void ReopenBringsTheTeamBackAndPaysForTimeAway()
	{
		var Game = Launch();
		Do("type LoginInput Jo Smith", "press LoginSubmit", "tap", "wait 2.5");
		var Kicker = Game.civData["kicker"];
		var Progress = Text("ScorePracticeProgress");
		Assert.NotEqual("20", Progress);

		// Relaunch builds new objects, so NotSame shows that the equal values below were read back
		// from the save.
		Game = Relaunch();
		var Back = Game.civData["kicker"];
		Assert.NotSame(Kicker, Back);
		Assert.Equal(("Jo", "Smith", 1, Kicker.age, Kicker.weight), (Back.nameFirst, Back.nameLast, Back.owned, Back.age, Back.weight));
		Assert.Equal(Kicker.stats.Select(s => s.Value), Back.stats.Select(s => s.Value));
		Assert.Equal(Progress, Text("ScorePracticeProgress"));
		Assert.Equal("TRAINING 1/6", Text("ScorePracticeSession"));
		Assert.False(Scene.Find("LoginMenu").activeSelf);

		// In the background no frame runs; a short absence pays nothing; over 120 s pays for at most 600 s
		var Now = Time.time;
		// While paused, 0.2 s of waiting leaves Time.time where it was.
		Do("pause", "wait 0.2");
		Assert.Equal(Now, Time.time);
		Do("resume");
		Assert.False(Game.ResumeMenu.activeSelf);
		// Moving PrizeTime an hour back makes the next resume count 3600 s away, which is over 120
		// s, so the resume menu pays.
		PlayerPrefs.SetString("PrizeTime", DateTime.Now.AddHours(-1).ToString());
		Do("pause", "resume");
		Assert.True(Game.ResumeMenu.activeSelf);
		// The expected payout uses the 600 s cap, not the 3600 s spent away.
		var Paid = Super.Pow(1.12f, 2) * 600 * 0.2f;
		Assert.Equal("+" + Paid, Text("ResumeCashValue"));
		Assert.Equal(Paid.ToString(), Text("ScoreCash"));
	}

	[Fact]
	public void TapShootsAPuckScoresAndDroppedCashPaysWhenTapped()
	{
		var Game = Launch();
		// Training 2 is written with its full length left before Relaunch, so the tap below makes
		// the first progress of that training.
		Saver.SetInt("SeasonPractice", 2);
		Saver.Set("ProgressRemaining", Game.PracticeLength());
		Game = Relaunch();
		var Length = Game.PracticeLength();
		var Points = Game.civData["kicker"].efficiency();
		Do("tap");
		Assert.Contains(Game.Balls, Ball => Ball.gameObject.activeSelf && Ball.rigidbody.useGravity);
		Assert.Equal(1, Saver.GetInt("Taps"));
		// One tap takes exactly the kicker's efficiency off the remaining progress, and Plus0
		// shows that amount rounded.
		Assert.Equal(Length - Points, Field<Super>("ProgressRemaining"));
		Assert.True(Scene.Find("Plus0").activeSelf);
		Assert.Equal(Super.SuperString(Super.Even(Points)), Text("Plus0"));

		// The first progress of a training drops a cash pickup; tapped as it falls, it pays at once
		Assert.Equal(1, Saver.GetInt("CashDrops"));
		var Live = Array.IndexOf(Field<bool[]>("PickupsLive"), true);
		Assert.Equal("0", Text("ScoreCash"));
		// (this training drops no more, so the tap that takes it drops none beside it)
		Saver.SetInt("CashDrops", 20);
		// The tap goes by the pickup's index among all objects named Cash, found from the one live
		// slot in PickupsLive.
		Do("tap Cash#" + Scene.FindAll("Cash").IndexOf(Field<GameObject[]>("Pickups")[Live]));
		Assert.DoesNotContain(true, Field<bool[]>("PickupsLive"));
		Assert.Equal(new Super(1f), Saver.GetSuper("Cash"));
		Assert.Equal("1", Text("ScoreCash"));
	}

	[Fact]
	public void PassiveScoringEndsTrainingWithACashShowerThenMatchDay()
	{
		var Game = Launch();
		// The quarterback is saved owned at level 1 with all six stats at 60, which with the rest
		// of the team gives 12 points per second.
		Saver.Set("quarterback", "owned,1~nameF,Al~nameL,Bo~age,22~wt,200~ht,70~signed,True~sup,False~stat0,60~stat1,60~stat2,60~stat3,60~stat4,60~stat5,60");
		Saver.SetInt("SeasonPractice", 5);
		Saver.SetInt("CashDrops", 20);
		Saver.Set("ProgressRemaining", new Super(30f));
		Game = Relaunch();
		var PPS = Game.CalculateOffense(true);
		Assert.Equal("12", PPS.Text());
		Do("wait 1.5");
		// After 1.5 s one or two ticks of 12 have landed, so 30 falls to between 6 and 18.
		Assert.InRange(Field<Super>("ProgressRemaining").ToFloat(), 30 - 2 * 12, 30 - 12);

		// At zero the next training starts with a shower of eight cash pickups (each worth 1 here)
		Do("wait 3");
		Assert.Equal(6, Saver.GetInt("SeasonPractice"));
		Assert.Equal("TRAINING 6/6", Text("ScorePracticeSession"));
		Assert.InRange(Field<Super>("ProgressRemaining").ToFloat(), Game.PracticeLength().ToFloat() - 2 * 12, Game.PracticeLength().ToFloat());
		// Cash is at least the eight shower pickups and at most eight plus the 20 drops this
		// training allows.
		Assert.InRange(Saver.GetSuper("Cash").ToFloat(), 8, 8 + Saver.GetInt("CashDrops"));

		// After training 6 comes match day
		SetField("ProgressRemaining", new Super(10f));
		// With 10 left at 12 per second, training 6 ends within the wait.
		Do("wait 2");
		Assert.Equal(7, Saver.GetInt("SeasonPractice"));
		Assert.True(Saver.GetBoolean("SeenThisGame"));
		// The game-day popup is logged, and the versus menu opens on match 1 of 16.
		Dismiss();
		Assert.Contains("POPUP: Today is game day!", Out.ToString());
		Assert.True(Game.VersusMenu.activeSelf);
		Assert.Equal("MATCH 1/16", Text("VersusWeek"));
	}
}
