using System.Net.Http;
using UnityEngine;
using Xunit;

public class MatchTests : GameTest
{
	// Training 6 of Week nearly done, with a left wing of Level (0: none); the game reopened on it
	void MatchDay(int Week, int Level, int Age = 22)
	{
		// The save file stays the same across relaunches within one test, so everything set below
		// is read back by the next launch.
		Launch();
		// The final yes answers the popup the login raises; without it, the popup would stay over
		// the screens the tests read.
		Do("type LoginInput Jo Match", "press LoginSubmit", "press PopupYes");
		var Wing = Game.civData["quarterback"];
		// A generated player supplies the name and age that the championship test reads from the
		// retirement screen.
		G.GeneratePlayer(Wing);
		Wing.owned = Level;
		Wing.signed = Level > 0;
		Wing.age = Age;
		// SaveGame writes the wing into the save; the Saver values after it are read by the
		// relaunch at the end.
		G.SaveGame();
		Saver.SetInt("SeasonWeek", Week);
		Saver.SetInt("SeasonPractice", 6);
		Saver.Set("SeenThisGame", false);
		// With one point left, a single tap finishes training 6 and leads into the match.
		Saver.Set("ProgressRemaining", new Super(1f));
		Relaunch();
	}

	// Seconds of play, every popup answered as it shows
	void Play(float Seconds)
	{
		// Steps are half a second, so Play(1.5f) runs three waits and Play(5) runs ten.
		for (float t = 0; t < Seconds; t += 0.5f)
		{
			Do("wait 0.5");
			if (Menus.PopupMenu.activeSelf) Do("press PopupYes");
		}
	}

	// Play until the screen shows what is awaited, at most a minute
	void Until(System.Func<bool> Shown)
	{
		// 240 steps of a quarter second make the minute. The assert after the loop turns a timeout
		// into a failure, not a hang.
		for (int i = 0; i < 240 && !Shown(); i++)
		{
			Do("wait 0.25");
			if (Menus.PopupMenu.activeSelf) Do("press PopupYes");
		}
		Assert.True(Shown());
	}

	// Another player the server knows by name
	static void Rival(string Name)
	{
		// GAME_SERVER is read here, so Online must run first. Wait blocks until the server has
		// recorded the rival, before any matchmaking asks for an opponent.
		using (var Client = new HttpClient())
			Client.PostAsync(System.Environment.GetEnvironmentVariable("GAME_SERVER") + "/System/HockeyClicker/CrewCheck.php",
				new FormUrlEncodedContent(new System.Collections.Generic.Dictionary<string, string> { { "DeviceID", "rival-" + Name }, { "PlayerName", Name } })).Wait();
	}

	/// <summary>
	/// activeSelf reads the object's own flag; a parent that is hidden does not make this false.
	/// </summary>
	bool Active(string Name) { return Scene.Find(Name).activeSelf; }

	[Fact]
	public void MatchDayPlaysARivalAndAWinAdvancesTheWeek()
	{
		Online();
		Rival("Rita Rival");
		MatchDay(1, 300);
		// The seed is applied at once through SetWeather, so the field shows full snow before the
		// match and the last assertion can see the win replace it.
		Saver.SetInt("WeatherSeed", -500);
		G.SetWeather();
		Do("tap");
		Until(() => Active("VersusMenu"));
		Assert.Equal("MATCH 1/16", Text("VersusWeek"));
		Until(() => Active("VersusMenu") && !Active("VersusLoading"));
		Assert.Equal("JO MATCH", Text("VersusNameYou"));
		// Only a real opponent comes with a team name, so the next check shows the rival came from
		// the server.
		Assert.NotEqual("AI PLAYER", Text("VersusNameOpp"));
		Assert.NotEqual("", Text("VersusNameCrewOpp"));
		Until(() => Active("CountdownMenu"));
		Until(() => Game.InGame);
		// Five seconds in, both sides must already have scored.
		Play(5);
		Assert.True(Active("ScoreMatchMenu"));
		Assert.Equal(Text("VersusNameOpp"), Text("ScoreMatchNameOpp"));
		Assert.NotEqual("0", Text("ScoreMatchYou"));
		Assert.NotEqual("0", Text("ScoreMatchOpp"));
		Until(() => Active("GameOverMenu"));
		Assert.Equal("VICTORY", Text("GameOverResult"));
		Assert.Equal(1, Saver.GetInt("totalWins"));
		LeaveResult();
		Until(() => Saver.GetInt("SeasonWeek") == 2);
		Play(1);
		Assert.Equal("MATCH 2, 2016", Text("ScoreHeaderText"));
		Assert.False(Active("ScoreRematch"));
		// The win draws a new weather seed from 0 to 199 and lays it: full snow at 2050 flakes (seed -500) is gone
		Assert.InRange(Saver.GetInt("WeatherSeed"), 0, 199);
		Assert.False(G.Field.renderer.sharedMaterial == G.FieldSnowFull && G.SnowFlakes.emissionRate == 2050);
	}

	[Fact]
	public void OfflineTheBotPlaysAndADefeatOffersARematch()
	{
		// With GAME_SERVER cleared by the harness and no wing signed, the bot is the opponent and
		// the match ends in a defeat.
		MatchDay(1, 0);
		Do("tap");
		Until(() => Active("VersusMenu") && !Active("VersusLoading"));
		Assert.Equal("AI PLAYER", Text("VersusNameOpp"));
		Assert.Equal("", Text("VersusNameCrewOpp"));
		Until(() => Active("GameOverMenu"));
		Assert.Equal("DEFEAT", Text("GameOverResult"));
		Assert.Equal("0", Text("GameOverPayoutTrophies"));
		Assert.Equal("0", Text("GameOverPayoutMedals"));
		Assert.Equal(1, Saver.GetInt("totalLosses"));
		LeaveResult();
		Until(() => Active("ScoreRematch") && G.ScoreRematch.interactable);
		Assert.Contains("You were defeated!", Out.ToString());
		Assert.Equal(1, Saver.GetInt("SeasonWeek"));
		Do("press ScoreRematch");
		Until(() => Active("VersusMenu"));
		// The rematch sets the practice to 7, the value for match day.
		Assert.Equal(7, Saver.GetInt("SeasonPractice"));
	}

	[Fact]
	public void TheFinalWeeksWinIsAChampionshipWithRetirements()
	{
		// Age 40 in the final week makes the wing retire after the title.
		MatchDay(20, 300, 40);
		var Wing = Game.civData["quarterback"];
		Do("tap");
		Until(() => Active("VersusMenu"));
		Assert.Equal("CHAMPIONSHIP", Text("VersusWeek"));
		Until(() => Active("GameOverMenu"));
		Assert.Equal("VICTORY", Text("GameOverResult"));
		Assert.Equal("1", Text("GameOverPayoutTrophies"));
		LeaveResult();
		Until(() => Active("ChampionMenu"));
		Assert.Equal("2016 WORLD", Text("ChampionTitleFirstLine"));
		Assert.Equal(Wing.nameFirst.ToUpper(), Text("ChampionRetiredNameFirst"));
		Assert.False(Active("ChampionRetiredNone"));
		Assert.False(Wing.signed);
		// The age counts up by one when the year rolls over.
		Assert.Equal(41, Wing.age);
		Assert.Equal(1, Saver.GetInt("TotalChampionships"));
		Play(2);
		Assert.Equal(1, Saver.GetInt("SeasonWeek"));
		Assert.Equal(1, Saver.GetInt("SeasonYear"));
		Assert.Contains("You are the champions!", Out.ToString());
		// Without a team from week 7 on, a win points to the team menu
		Assert.Contains("You aren't earning medals", Out.ToString());
	}

	[Fact]
	public void PayoutsFollowTheWeekTheTeamAndTheScore()
	{
		// With a team, a playoff win pays two medals and no trophy
		MatchDay(17, 300);
		// Setting CrewID after the relaunch gives the player a team for the payout rules.
		Saver.SetInt("CrewID", 9);
		Do("tap");
		Until(() => Active("VersusMenu"));
		Assert.Equal("ROUND 1/4", Text("VersusWeek"));
		Until(() => Active("GameOverMenu"));
		Assert.Equal("VICTORY", Text("GameOverResult"));
		Assert.Equal("2", Text("GameOverPayoutMedals"));
		Assert.Equal("0", Text("GameOverPayoutTrophies"));
		LeaveResult();
		Play(2);

		// A draw pays nothing, counts no loss and offers the rematch, which a win then turns into one medal
		MatchDay(15, 300);
		Saver.SetInt("CrewID", 9);
		Do("tap");
		Until(() => Game.InGame);
		Play(2);
		// The scores are written into private fields and the clock is set to zero, so the match
		// ends level on the next frame.
		SetField("ScoreYou", new Super(5f));
		SetField("ScoreOpp", new Super(5f));
		SetField("MatchTimeRemaining", 0f);
		Until(() => Active("GameOverMenu"));
		Assert.Equal("DRAW", Text("GameOverResult"));
		Assert.Equal("0", Text("GameOverPayoutMedals"));
		Assert.Equal(0, Saver.GetInt("totalLosses"));
		LeaveResult();
		Until(() => Active("ScoreRematch") && G.ScoreRematch.interactable);
		Assert.Equal(15, Saver.GetInt("SeasonWeek"));
		Do("press ScoreRematch");
		Until(() => Active("VersusMenu"));
		Until(() => Active("GameOverMenu"));
		Assert.Equal("VICTORY", Text("GameOverResult"));
		Assert.Equal("1", Text("GameOverPayoutMedals"));
	}

	[Fact]
	public void AChallengeIsScheduledAndStartsOnALaterLaunch()
	{
		Online();
		Rival("Carl Challenger");
		MatchDay(2, 0);
		Until(() => Saver.Get("NextRaidData") != "");
		Assert.StartsWith("1`", Saver.Get("NextRaidData"));
		// The time is more than 23 hours ahead, so this launch cannot start the challenge yet.
		Assert.True(Saver.GetDate("NextRaidTime") > System.DateTime.Now.AddHours(23));
		// Its time has come, in the final week, with a strong wing and training far from done
		var Wing = Game.civData["quarterback"];
		Wing.owned = 300;
		Wing.signed = true;
		G.SaveGame();
		Saver.SetInt("SeasonWeek", 20);
		// A huge training remainder keeps the ordinary match from starting, so only the due
		// challenge can open the versus screen.
		Saver.Set("ProgressRemaining", new Super(1e30f));
		Saver.Set("NextRaidTime", System.DateTime.Now.AddSeconds(-60).ToString());
		Relaunch();
		Assert.True(Active("VersusMenu"));
		Assert.Equal("CHALLENGE", Text("VersusWeek"));
		// The record is cleared as soon as the challenge starts, so it cannot run a second time.
		Assert.Equal("", Saver.Get("NextRaidData"));
		Until(() => Game.InGame);
		Assert.NotEqual("AI PLAYER", Text("ScoreMatchNameOpp"));
		// A challenge won in the final week is no championship: no trophy, the week stays
		Until(() => Active("GameOverMenu"));
		Assert.Equal("VICTORY", Text("GameOverResult"));
		Assert.Equal("0", Text("GameOverPayoutTrophies"));
		LeaveResult();
		Play(3);
		Assert.False(Active("ChampionMenu"));
		Assert.Equal(20, Saver.GetInt("SeasonWeek"));
		Assert.Equal(0, Saver.GetInt("TotalChampionships"));
	}

	[Fact]
	public void AChallengeRecordIsMissedLateKeptEarlyAndDroppedMalformed()
	{
		Launch();
		// More than 600 s late in English: missed, with a popup
		Saver.Set("NextRaidData", "1`Late Larry```0");
		Saver.Set("NextRaidTime", System.DateTime.Now.AddSeconds(-700).ToString());
		Relaunch();
		Play(1);
		Assert.Contains("POPUP: You arrived late and missed the challenge!", Out.ToString());
		Assert.False(Active("VersusMenu"));
		Assert.Equal("", Saver.Get("NextRaidData"));
		// Not yet due: kept for a later launch
		Saver.Set("NextRaidData", "1`Early Eve```0");
		Saver.Set("NextRaidTime", System.DateTime.Now.AddHours(1).ToString());
		Relaunch();
		Assert.False(Active("VersusMenu"));
		Assert.Equal("1`Early Eve```0", Saver.Get("NextRaidData"));
		// Not five fields: dropped at once
		Saver.Set("NextRaidData", "1`Broken");
		Relaunch();
		Assert.False(Active("VersusMenu"));
		Assert.Equal("", Saver.Get("NextRaidData"));
		// Other languages play it however late
		System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
		Saver.Set("NextRaidData", "1`Late Larry```0");
		Saver.Set("NextRaidTime", System.DateTime.Now.AddSeconds(-700).ToString());
		Relaunch();
		Assert.True(Active("VersusMenu"));
		Assert.Equal("LATE LARRY", Text("VersusNameOpp"));
	}

	[Fact]
	public void WeeksUnlockThePanesWithTheirTutorialsOnce()
	{
		Launch();
		Do("type LoginInput Jo Match", "press LoginSubmit", "press PopupYes");
		Saver.SetInt("SeasonWeek", 2);
		Relaunch();
		Play(1.5f);
		Assert.False(Active("MainButtonDefense"));
		Assert.True(Active("CrewRow"));
		// The crew row stays locked, showing week 7 as its unlock.
		Assert.Equal("7", Text("CrewLockedValue"));
		// Tutorials are in English only
		System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", "German");
		Saver.SetInt("SeasonWeek", 3);
		Relaunch();
		Play(1.5f);
		Assert.True(Active("MainButtonDefense"));
		// Tutorial 9 is the defense tutorial, which in German is neither shown nor marked seen.
		// The first English launch of the loop, still in week 3, then shows it.
		Assert.False(Saver.GetBoolean("SeenTutorial9"));
		System.Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
		var Unlocks = new[] { "MainButtonDefense", "MainButtonSkills", "MainButtonStadium", "MainButtonStore" };
		var Tutorials = new[] { "Defense wins championships.", "you'll need a strong Playbook", "new pucks and upgrades for your stadium", "Visit the Shop any time" };
		for (int Week = 3; Week <= 6; Week++)
		{
			Relaunch();
			Play(1.5f);
			for (int i = 0; i < Unlocks.Length; i++)
			{
				// Out keeps growing across relaunches, so a tutorial shown in an earlier week
				// still counts. In week 3 only index 0 is true; in week 6 all four are.
				Assert.Equal(i <= Week - 3, Active(Unlocks[i]));
				Assert.Equal(i <= Week - 3, Out.ToString().Contains(Tutorials[i]));
			}
			Saver.SetInt("SeasonWeek", Week + 1);
		}
		Relaunch();
		Play(1.5f);
		// By week 7 the crew row is no longer locked.
		Assert.False(Active("CrewRow"));
		// Each tutorial showed once over all these launches
		Assert.Single(System.Text.RegularExpressions.Regex.Matches(Out.ToString(), "Defense wins championships."));
	}

	[Fact]
	public void WeatherFollowsTheSeed()
	{
		Launch();
		// Seed → field, and rain drops or snow flakes a second
		var Cases = new (int Seed, Material Field, float Drops, float Flakes)[] {
			(180, G.FieldRain, 320, 0), (175, G.FieldDefault, 275, 0), (150, G.FieldSnowFull, 0, 300),
			(125, G.FieldSnowMedium, 0, 175), (-160, G.FieldSnowFull, 0, 350), (100, G.FieldDefault, 0, 0) };
		foreach (var Case in Cases)
		{
			Saver.SetInt("WeatherSeed", Case.Seed);
			Relaunch();
			// Each relaunch reads the seed from the save and lays the weather during startup.
			Assert.Equal(Case.Field.name, G.Field.renderer.sharedMaterial.name);
			Assert.Equal(Case.Drops, G.RainDrops.emissionRate, 3);
			Assert.Equal(Case.Flakes, G.SnowFlakes.emissionRate, 3);
		}
	}
}
