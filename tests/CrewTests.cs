// Teams against the server stand-in; a second install is a second save file, so a second DeviceID
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test drives a running game with Do commands, then reads its labels and saved values. The
/// coach plays on CoachSave and the second player on SavePath. Only one game runs at a time, so
/// changing player means quitting and relaunching.
/// </summary>
public class CrewTests : GameTest
{
	/// <summary>
	/// A new path for every test, since xUnit builds a new instance for each one. Dispose deletes
	/// it, and File.Delete does not throw when a test never wrote the file.
	/// </summary>
	readonly string CoachSave = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	/// <summary>
	/// The random suffix keeps team names distinct across tests that share the server, which
	/// refuses a name already in use (the first test checks that popup).
	/// </summary>
	readonly string Team = "Bears " + Guid.NewGuid().ToString("N").Substring(0, 8);

	// An install on its own save: named, past the tutorials, at the week teams open, with the cash to found one
	void Install(string Save, string Name, int Week = 7)
	{
		// A game that is already running is quit first. GAME_SAVE is set before Launch, so the new
		// game opens Save rather than the previous file.
		if (G != null) EngineLoop.Quit();
		Environment.SetEnvironmentVariable("GAME_SAVE", Save);
		Launch();
		Do("type LoginInput " + Name, "press LoginSubmit");
		SeeTutorials();
		Saver.Set("SeasonWeek", Week);
		// Well above the 50 the create form needs, as
		// CreateFormNeedsANameOfFourATagOfThreeAndTheCash shows.
		Saver.Set("Cash", new Super(1000));
		Dismiss();
	}

	/// <summary>
	/// Reopens a save that Install already set up. It types no name and sets nothing, then lands on
	/// the team pane.
	/// </summary>
	void Switch(string Save)
	{
		EngineLoop.Quit();
		Environment.SetEnvironmentVariable("GAME_SAVE", Save);
		Launch();
		Do("press MainButtonsCrew", "wait 1");
		Dismiss();
	}

	// Settle: the seconds waited after, 5 to reach the next check with the server
	void Create(bool Private, int Settle = 5)
	{
		Do("press MainButtonsCrew", "wait 1");
		Dismiss();
		// Tab 1 is the create form. The tag is typed in lower case and read back as BBX.
		Do("press CrewOutTab1", "type CrewCreateName " + Team, "type CrewCreateTag bbx", "wait 1");
		if (Private) Do("click CrewCreatePrivacy");
		Do("press CrewCreateButton", "wait 1");
		Dismiss();
		Do("wait " + Settle);
	}

	// Training 6 nearly done and a center who outscores any rival: match day, won, its result screen closed
	void WinMatch()
	{
		// The practice and progress values are set and saved while the game is quit, so the
		// relaunched game starts from them.
		EngineLoop.Quit();
		Saver.Set("SeasonPractice", 6);
		Saver.Set("ProgressRemaining", new Super(1));
		Saver.Save();
		Launch();
		Game.civData["kicker"].owned = 400;
		// At most 150 taps half a second apart, about 75 seconds of play. Dismiss clears any popup
		// that would block a tap, and the loop ends once the game-over menu shows.
		for (int i = 0; i < 150 && !G.GameOverMenu.activeSelf; i++)
		{
			Dismiss();
			Do("tap", "wait 0.5");
		}
		Assert.Equal("VICTORY", Text("GameOverResult"));
		Assert.Equal("1", Text("GameOverPayoutMedals"));
		LeaveResult();
		Do("wait 1");
	}

	// The texts a person sees in a menu
	string Shown(string Menu)
	{
		// Labels are joined with |, so one Contains check covers the whole menu without words from
		// two labels running together.
		return string.Join("|", Scene.Find(Menu).GetComponentsInChildren(typeof(Text)).Select(T => ((Text)T).text));
	}

	public override void Dispose()
	{
		File.Delete(CoachSave);
		base.Dispose();
	}

	[Fact]
	public void SecondInstallCreatesTheFirstListsSearchesJoinsChatsAndIsKicked()
	{
		Online();
		Install(CoachSave, "Bob Beta");
		Create(false);
		Assert.Equal(Team, Text("CrewMineName"));
		Assert.Equal("BBX", Text("CrewMineTag"));
		string Code = Text("CrewMineInviteCodeValue");
		// The search below types this code in lower case and still finds the team.
		Assert.Equal(8, Code.Length);

		// Install quits the coach's game, so from here on the second player is on screen.
		Install(SavePath, "Ann Alpha");
		Do("press MainButtonsCrew", "wait 1");
		Dismiss();
		Assert.Contains(Team, Shown("CrewJoinMenu"));
		// Founding a team under the coach's team name must fail with a popup, whatever the tag.
		Do("press CrewOutTab1", "type CrewCreateName " + Team, "type CrewCreateTag ann", "wait 1", "press CrewCreateButton", "wait 1");
		Assert.Equal("Team name not available. Try another.", Text("PopupText"));
		Dismiss();
		Do("wait 5", "press CrewOutTab0", "type CrewJoinSearchInput " + Code.ToLower(), "press CrewJoinSearchButton", "wait 1");
		Assert.Equal(Team, Text("PurchaseCenterValue"));
		Do("click PurchaseButtonPositive", "wait 1");
		// 2/20 means the coach and this player, out of a limit of 20.
		Assert.Equal("2/20", Text("CrewMineMembersValue"));
		Assert.Contains("Bob Beta", Shown("CrewMineMenu"));
		Assert.Equal(Team, Saver.Get("CrewName"));
		// Tabs 1, 2 and 3 of the joined pane are chat, weekly boards and career boards. The career
		// tab also shows its banner.
		Do("press CrewInTab1", "wait 1", "type CrewChatInput Hello, team", "press CrewChatSend", "wait 1");
		Assert.Contains("Hello, team", Shown("CrewChatMenu"));
		Do("press CrewInTab2", "wait 1");
		Assert.Contains(Team, Shown("CrewBoardsMenu"));
		Do("press CrewInTab3", "wait 1");
		Assert.True(G.CrewBoardsCareerBanner.activeSelf);
		Assert.Contains(Team, Shown("CrewBoardsMenu"));

		Switch(CoachSave);
		Assert.Contains("Ann Alpha", Shown("CrewMineMenu"));
		Do("press CrewInTab1", "wait 1");
		// Chat lines show the sender in bold inside rich-text colour tags, followed by the text.
		Assert.Contains("<b>Ann Alpha</b></color> <color=#e7e7e7>Hello, team", Shown("CrewChatMenu"));
		// KickButton1 is the second member row. The coach founded the team and comes first, so row
		// 1 is the second player.
		Do("press CrewInTab0", "press CrewMineKick", "click KickButton1", "wait 1");
		Assert.Equal("1/20", Text("CrewMineMembersValue"));
		Assert.DoesNotContain("Ann Alpha", Shown("CrewMineMenu"));
	}

	[Fact]
	public void EachJoinRowJoinsItsOwnTeam()
	{
		Online();
		var Client = new System.Net.Http.HttpClient();
		// Posts straight to the server, not through the game. Each i is a separate player
		// (DeviceID) founding a team named Team plus i, and Wait blocks until the reply arrives.
		Action<string, int> Post = (Endpoint, i) => Client.PostAsync(Environment.GetEnvironmentVariable("GAME_SERVER") + "/System/HockeyClicker/" + Endpoint, new System.Net.Http.FormUrlEncodedContent(
			new System.Collections.Generic.Dictionary<string, string> { { "DeviceID", Team + i }, { "Name", Team + i }, { "Icon", "1" }, { "Tag", "abc" } })).Wait();
		// Seven open teams of other players, so that every join row lists one
		for (int i = 0; i < 7; i++) Post("CrewCreate.php", i);
		Install(SavePath, "Ann Alpha");
		Do("press MainButtonsCrew", "wait 1");
		Dismiss();
		// The sixth row's name is read before the click, so the join is checked against the row
		// actually pressed; #5 picks the sixth join button.
		string Sixth = Field<Text[]>("JoinCrewNames")[5].text;
		Do("click PurchaseButtonPositive#5", "wait 1");
		Assert.Equal(Sixth, Text("CrewMineName"));
		// Every team made here goes, so the other tests' teams stay on the open list
		Do("press CrewMineLeave", "press PopupYes", "wait 1");
		for (int i = 0; i < 7; i++) Post("CrewLeave.php", i);
	}

	[Fact]
	public void PrivateTeamIsFoundOnlyByCodeAndTheCoachSetsTheMottoThenLeavingAsksFirst()
	{
		Online();
		Install(CoachSave, "Bob Beta");
		// The motto dialog shows the new team as created, before the next check with the server
		Create(true, 0);
		Do("press CrewMineMotto");
		// The privacy toggle reflects the private team just created.
		Assert.True(G.CrewMottoPrivacy.isOn);
		Do("type CrewMottoSubmitBox Hard work", "press CrewMottoSubmit", "wait 5");
		Assert.EndsWith("- \"Hard work\"", Text("CrewMineMessage"));
		string Code = Text("CrewMineInviteCodeValue");
		// The invite text opens an sms: link whose URL-encoded body ends with the code. The test
		// reads it from the captured output Out.
		Do("press CrewMineInviteText");
		Assert.Contains("sms:?body=Join%20my%20team%20in%20Puck%20Clicker%20with%20invite%20code%20" + Code, Out.ToString());

		Install(SavePath, "Ann Alpha");
		Do("press MainButtonsCrew", "wait 1");
		Dismiss();
		// A private team stays off the join list, yet searching by its code finds and joins it.
		Assert.DoesNotContain(Team, Shown("CrewJoinMenu"));
		Do("type CrewJoinSearchInput " + Code, "press CrewJoinSearchButton", "wait 1", "click PurchaseButtonPositive", "wait 1");
		Assert.Equal("2/20", Text("CrewMineMembersValue"));
		Assert.EndsWith("- \"Hard work\"", Text("CrewMineMessage"));
		// Only the coach gets the motto button.
		Assert.False(G.CrewMineMottoButton.gameObject.activeSelf);

		Do("press CrewMineLeave");
		Assert.Equal("Are you sure you want to leave your team?", Text("PopupText"));
		Do("press PopupNo", "wait 1");
		Assert.True(G.CrewInMenu.activeSelf);
		// Yes returns to the out-of-team pane and clears the saved CrewID to 0.
		Do("press CrewMineLeave", "press PopupYes", "wait 1");
		Assert.True(G.CrewOutMenu.activeSelf);
		Assert.Equal(0, Saver.GetInt("CrewID"));
	}

	[Fact]
	public void WonMatchReportsMedalsToTheTeam()
	{
		Online();
		Install(SavePath, "Ann Alpha");
		Create(false);
		WinMatch();
		// The won medal shows in the player's own count at once.
		Assert.Equal(Text("GameOverPayoutMedals"), Text("ScoreMedals"));
		// The next team check brings the team's medals from the server
		Do("wait 60");
		Assert.Equal(Text("GameOverPayoutMedals"), Text("CrewMineWeekly"));
	}

	[Fact]
	public void CreateFormNeedsANameOfFourATagOfThreeAndTheCash()
	{
		// Only the form's checks are under test, with no Online call and no login.
		Launch();
		// 49 is one short of the 50 the create button needs, as the later step to 50 shows.
		Saver.Set("Cash", new Super(49));
		// The ! is stripped as it is typed, leaving Ab. Two characters are too few, so the name
		// error shows and the tag stays locked.
		Do("press CrewOutTab1", "type CrewCreateName Ab!");
		Assert.Equal("Ab", G.CrewCreateName.text);
		Assert.True(G.CrewCreateNameError.gameObject.activeSelf);
		Assert.False(G.CrewCreateTag.interactable);
		// The double space collapses to one. A two-letter tag shows the tag error and keeps the
		// motto locked.
		Do("type CrewCreateName Ice  Kings", "type CrewCreateTag ik");
		Assert.Equal("Ice Kings", G.CrewCreateName.text);
		Assert.False(G.CrewCreateNameError.gameObject.activeSelf);
		Assert.True(G.CrewCreateTagError.gameObject.activeSelf);
		Assert.False(G.CrewCreateMotto.interactable);
		// The extra letter is cut off at three and the tag is upper-cased, on the icon preview
		// too.
		Do("type CrewCreateTag ikxz");
		Assert.Equal("IKX", G.CrewCreateTag.text);
		Assert.Equal("IKX", Text("CrewCreateIconTag"));
		Assert.True(G.CrewCreateMotto.interactable);
		Assert.False(G.CrewCreateButton.interactable);
		Saver.Set("Cash", new Super(50));
		// The button turns on only after a wait, once the form rechecks the cash.
		Do("wait 1");
		Assert.True(G.CrewCreateButton.interactable);
		// Ice has only three characters, so the button and motto lock again.
		Do("type CrewCreateName Ice");
		Assert.False(G.CrewCreateButton.interactable);
		Assert.False(G.CrewCreateMotto.interactable);
	}

	[Fact]
	public void ParsersReadTheServerFormatsAndRefuseShortReplies()
	{
		Launch();
		// Follows the server's CrewText layout. IndexYou 1 picks the row 4,Me,1,4, whose weekly 1
		// and career 4 become the shown medals and trophies, and %20 in the name is decoded.
		Assert.True(G.ParseYourCrew("5;Ice%20Kings;1;0;3,Coach,2,9^4,Me,1,4;CODE1234;2;7;IKX;Go;1;2026-01-01;100"));
		Assert.Equal(5, Saver.GetInt("CrewID"));
		Assert.Equal("Ice Kings", Saver.Get("CrewName"));
		Assert.Equal("CODE1234", Saver.Get("CrewInviteCode"));
		Assert.Equal(2, Saver.GetInt("CrewMembers"));
		Assert.Equal("1", Text("ScoreMedals"));
		Assert.Equal("4", Text("ScoreTrophies"));
		Do("wait 1");
		// The last field, 100 seconds, reads as 0d 0h 1m, then the remaining seconds.
		Assert.StartsWith("0d 0h 1m ", Text("CrewBoardsConquestEnds"));
		// Four fields are too few, and the refused reply leaves the saved CrewID at 5.
		Assert.False(G.ParseYourCrew("6;Short;0;0"));
		Assert.Equal(5, Saver.GetInt("CrewID"));

		// Rows split on ~, and a lone 0 stands for an empty row, as the server sends for missing
		// board rows. An empty reply, three fields, or a Weekly without its Career are all
		// refused.
		Assert.True(G.ParseUnfilled("Coach;Ice Kings;3;0;IKX;Go;5;1;4,9~0"));
		Assert.True(G.ParseUnfilled("0"));
		Assert.False(G.ParseUnfilled(""));
		Assert.False(G.ParseUnfilled("Coach;Ice Kings;3"));
		Assert.False(G.ParseUnfilled("Coach;Ice Kings;3;0;IKX;Go;5;1;4"));
	}

	[Fact]
	public void TeamPaneIsLockedBeforeWeekSevenThenOfflineShowsTheErrorRetriesAndKeepsNoMedals()
	{
		// No Online call here, so once the pane opens it cannot reach a server.
		Install(SavePath, "Ann Alpha", 1);
		Do("press MainButtonsCrew", "wait 1");
		Dismiss();
		// Before week 7 the pane shows only the locked row, naming week 7.
		Assert.True(G.CrewRow.activeSelf);
		Assert.Equal("7", Text("CrewLockedValue"));
		Saver.Set("SeasonWeek", 7);
		Do("wait 1");
		// Reaching week 7 makes the pane try the server. The failure shows the error popup and
		// hides every team pane and the loading wheel.
		Assert.Equal("Error. Try again later.", Text("PopupText"));
		Assert.False(G.CrewRow.activeSelf || G.CrewOutMenu.activeSelf || G.CrewInMenu.activeSelf || G.CrewLoadingWheel.activeSelf);
		Do("wait 7");
		// Two errors are in the output: the first attempt and one retry within the seven seconds.
		Assert.Equal(2, Regex.Matches(Out.ToString(), "CrewConnectionError").Count);
		// A team saved from before: the won medals cannot be stored, and are not counted
		Saver.Set("CrewID", 3);
		WinMatch();
		Dismiss();
		// The medal is refused with a popup, and the count stays 0.
		Assert.Contains("POPUP: Trophies/medals could not be stored", Out.ToString());
		Assert.Equal("0", Text("ScoreMedals"));
	}
}
