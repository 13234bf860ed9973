/*
 * Drives the team screens. PaneSelect switches the main panes, and CrewStart loads icons and opens
 * the first tabs. The coroutines post forms to the server and pass the replies to ParseYourCrew or
 * ParseUnfilled, which fill shared fields (YourCrew, ParsedUnfilledCrew, ListedCrews,
 * UnfilledCrews, SearchedCrews) that the row code later reads by index. Failures go through
 * CrewConnectionError or CrewFormatError. CrewStart must run before any parse, because icon
 * numbers are clamped against the loaded icon count.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Hides every pane, re-enables every main button and restores every icon to full opacity. It
	/// then opens only the named pane, disabling its button and dimming its icon to alpha 0.2. An
	/// unknown name leaves only ScoreMenu visible, and UpdatePanes always runs last.
	/// </summary>
	public virtual void PaneSelect(String Name)
	{
		OffenseMenu.SetActive(false); 
		DefenseMenu.SetActive(false);
		SkillsMenu.SetActive(false);
		CrewMenu.SetActive(false);
		StoreMenu.SetActive(false);
		StadiumMenu.SetActive(false);
		ProfileMenu.SetActive(false);
		ScoreMenu.SetActive(true);
		DismissActive = false;
		DismissMenu.SetActive(false);
		PerformanceMenu.SetActive(false);
		MainButtonOffense.interactable = true;
		MainButtonDefense.interactable = true;
		MainButtonSkills.interactable = true;
		MainButtonCrew.interactable = true;
		MainButtonStore.interactable = true;
		MainButtonStadium.interactable = true;
		MainButtonProfile.interactable = true;

		Color OffenseColor = MainButtonOffenseIcon.color;
		OffenseColor.a = (1);
		MainButtonOffenseIcon.color = OffenseColor;
		Color DefenseColor = MainButtonDefenseIcon.color;
		DefenseColor.a = (1);
		MainButtonDefenseIcon.color = DefenseColor;
		Color SkillsColor = MainButtonSkillsIcon.color;
		SkillsColor.a = (1);
		MainButtonSkillsIcon.color = SkillsColor;
		Color CrewColor = MainButtonCrewIcon.color;
		CrewColor.a = 1;
		MainButtonCrewIcon.color = CrewColor;
		Color StoreColor = MainButtonStoreIcon.color;
		StoreColor.a = 1;
		MainButtonStoreIcon.color = StoreColor;
		Color StadiumColor = MainButtonStadiumIcon.color;
		StadiumColor.a = 1;
		MainButtonStadiumIcon.color = StadiumColor;
		Color ProfileColor = MainButtonProfileIcon.color;
		ProfileColor.a = 1;
		MainButtonProfileIcon.color = ProfileColor;

		// This check runs before ActivePane is overwritten because it looks at the pane being
		// left, so the borrowed gold ball row goes back to the store first.
		if (ActivePane == "Stadium" && GoldBallOnStadiumMenu) ReturnStadiumProPack();

		ActivePane = Name;

		// An ad plays only outside a transition, a match and matchmaking, when TimeSinceLastAd
		// exceeds 1000, the target isn't Store and SeasonPractice is at most 4. The counter then
		// restarts at 0.
		if (!SessionTransitioning && !InGame && !OpponentFound && TimeSinceLastAd > 1000 && Name != "Store" && Saver.GetInt("SeasonPractice") <= 4) { TimeSinceLastAd = 0; Menu.MenuReturnAd(); }

		if (Name == "Offense")
		{
			OffenseMenu.SetActive(true);
			MainButtonOffense.interactable = false;
			Color IconColor = MainButtonOffenseIcon.color;
			IconColor.a = (0.2f);
			MainButtonOffenseIcon.color = IconColor;
			DismissMenu.SetActive(true);
		}
		else if (Name == "Defense")
		{
			DefenseMenu.SetActive(true);
			MainButtonDefense.interactable = false;
			Color IconColor = MainButtonDefenseIcon.color;
			IconColor.a = (0.2f);
			MainButtonDefenseIcon.color = IconColor;
			DismissMenu.SetActive(true);
			// Stops a FlashButton coroutine started by that name, forces the button image back to
			// alpha 1 and hides the badge.
			StopCoroutine("FlashButton");
			Color NotificationColor = MainButtonDefense.image.color;
			NotificationColor.a = (1);
			MainButtonDefense.image.color = NotificationColor;
			NotificationDefense.SetActive(false);
		}
		else if (Name == "Skills")
		{
			SkillsMenu.SetActive(true);
			MainButtonSkills.interactable = false;
			Color IconColor = MainButtonSkillsIcon.color;
			IconColor.a = (0.2f);
			MainButtonSkillsIcon.color = IconColor;
			DismissMenu.SetActive(true);
			StopCoroutine("FlashButton");
			Color NotificationColor = MainButtonSkills.image.color;
			NotificationColor.a = (1);
			MainButtonSkills.image.color = NotificationColor;
			NotificationSkills.SetActive(false);
		}
		else if (Name == "Crew")
		{	
			CrewMenu.SetActive(true);
			ScoreMenu.SetActive(false);
			StartCoroutine(CheckCrew());
			MainButtonCrew.interactable = false;
			Color IconColor = MainButtonCrewIcon.color;
			IconColor.a = (0.2f);
			MainButtonCrewIcon.color = IconColor;
			StopCoroutine("FlashButton");
			Color NotificationColor = MainButtonCrew.image.color; 
			NotificationColor.a = (1);
			MainButtonCrew.image.color = NotificationColor;
			if (Saver.GetInt("CrewID") == 0 && !SeenCrewPopupThisSession && Settings.Language == "English") { SeenCrewPopupThisSession = true; Menu.Popup("Form a team to earn more cash! You can join an existing team or become a coach and invite your friends.", 2); }
		}
		else if (Name == "Store")
		{
			StoreMenu.SetActive(true);
			MainButtonStore.interactable = false;
			Color IconColor = MainButtonStoreIcon.color;
			IconColor.a = (0.2f);
			MainButtonStoreIcon.color = IconColor;
			DismissMenu.SetActive(true);
			StopCoroutine("FlashButton");
			Color NotificationColor = MainButtonStore.image.color;
			NotificationColor.a = (1);
			MainButtonStore.image.color = NotificationColor;
			NotificationStore.SetActive(false);
			StoreCashName.text = "+" + StoreCashPayout();
		}
		else if (Name == "Stadium")
		{
			StadiumMenu.SetActive(true);
			MainButtonStadium.interactable = false;
			Color IconColor = MainButtonStadiumIcon.color;
			IconColor.a = (0.2f);
			MainButtonStadiumIcon.color = IconColor;
			DismissMenu.SetActive(true);
			StopCoroutine("FlashButton");
			Color NotificationColor = MainButtonStadium.image.color;
			NotificationColor.a = (1);
			MainButtonStadium.image.color = NotificationColor;
			NotificationStadium.SetActive(false);
			// Without the pro pack, the last child of StoreRowParent moves to the end of
			// StadiumRowParent, with scale reset and z set to 0. This relies on the gold ball row
			// being the store's last child. GoldBallOnStadiumMenu records the move so it can be
			// undone.
			if (!Saver.GetBoolean("ProPack"))
			{
				Transform GoldBall;
				GoldBall = StoreRowParent.GetChild(StoreRowParent.childCount - 1);
				GoldBall.SetParent(StadiumRowParent);
				GoldBall.transform.localScale = Vector3.one;
				GoldBall.transform.localPosition = new Vector3(GoldBall.transform.localPosition.x, GoldBall.transform.localPosition.y, 0);
				GoldBall.transform.SetSiblingIndex(StadiumRowParent.childCount - 1);
				GoldBallOnStadiumMenu = true;
			}
		}
		else if (Name == "Profile")
		{
			ScoreMenu.SetActive(false);			
			MainButtonProfile.interactable = false;
			ProfileFriendCode.text = Loc.L("MY FRIEND CODE").ToUpper() + ": " + Saver.Get("code");
			ProfileMenu.SetActive(true);
		}	
		else if (Name == "None")
		{
			PerformanceMenu.SetActive(true);
		}
		UpdatePanes();
	}

	/// <summary>
	/// Reverses the move made in PaneSelect, and relies on the borrowed row still being the
	/// stadium's last child.
	/// </summary>
	public virtual void ReturnStadiumProPack()
	{
		Transform GoldBall;
		GoldBall = StadiumRowParent.GetChild(StadiumRowParent.childCount - 1);
		GoldBall.SetParent(StoreRowParent);
		GoldBall.transform.localScale = Vector3.one;
		GoldBall.transform.localPosition = new Vector3(GoldBall.transform.localPosition.x, GoldBall.transform.localPosition.y, 0);
		GoldBall.transform.SetSiblingIndex(StoreRowParent.childCount - 1);
		GoldBallOnStadiumMenu = false;
	}

	public virtual void TheTest()
	{
		Super TestA;
		TestA = new Super(1.229617f, 4);
		print(TestA.Text() + " " + TestA.TotalExponent);
		TestA = new Super(5.031973f, 0);
		print(TestA.Text() + " " + TestA.TotalExponent);
		print("");
	}

	/// <summary>
	/// Computes Pow(growth × (Index+1), (Index+1) × 3) × scalar and passes it through Super.Even.
	/// For example, index 0 gives growth^3 × scalar, and index 1 gives (2 × growth)^6 × scalar.
	/// </summary>
	public virtual Super StadiumCost(int Index) { return Super.Even(Super.Pow(Menus.Tune("TuneStadiumCostGrowth") * (Index + 1), (Index + 1) * 3) * Menus.Tune("TuneStadiumCostScalar")); }

	/// <summary>
	/// Squares Index times the scalar and truncates the result, so index 0 always costs 0. With a
	/// scalar of 10, index 3 costs 30² = 900.
	/// </summary>
	public virtual int BallCost(int Index) { return (int)Mathf.Pow(Index * Menus.Tune("BallCostGrowthScalar"), 2); }

	/// <summary>
	/// Loads CrewIcon0 to CrewIcon98 and skips missing sprites, so positions close up over gaps: if
	/// CrewIcon5 is absent, CrewIcon6 becomes entry 5. The heartbeat starts after both tab sets
	/// reach category 0.
	/// </summary>
	public virtual void CrewStart() {
		CrewIcons = new List<Sprite>();
		for (int Index = 0; Index < 99; Index++)
		{
			Sprite IconSprite = Resources.Load("CrewIcon" + Index, typeof(Sprite)) as Sprite;
			if (IconSprite != null) { CrewIcons.Add(IconSprite); };
		}
		CrewMineMessageRect = CrewMineMessage.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
		CrewMineMessageRect2 = CrewMineMessage2.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
		YourCrew = new Crew();
		AddCrewMenus();
		AddCrewKickButtons();
		ChangeNotInCrewCategory(0);
		ChangeInCrewCategory(0);
		StartCoroutine(CrewHeartbeat());
	}

	/// <summary>
	/// Reads a ';'-separated team record: 0 ID, 1 name, 2 and 3 your and the coach's positions, 4
	/// '^'-separated members, 5 invite code, 7 icon, 8 tag, 9 motto, 10 private flag, 11 founding
	/// date, 12 conquest seconds. With fewer than 13 fields it returns false and changes nothing.
	/// Otherwise numeric fields go to int.Parse, which throws on non-numbers.
	/// </summary>
	public virtual bool ParseYourCrew(String Data)
	{
		print(Data);
		string[] DecryptedYourCrewP;
		DecryptedYourCrewP = Regex.Split(Data, ";");
		int YourCrewIndex = 0;
		int YourCrewAdminIndex = 0;
		if (DecryptedYourCrewP.Length >= 13)
		{
		YourCrew.ID = int.Parse(DecryptedYourCrewP[0]);
		Saver.Set("CrewID", YourCrew.ID);
		YourCrew.Name = Menus.NUnEscapeURL(DecryptedYourCrewP[1]);
		YourCrew.IndexYou = int.Parse(DecryptedYourCrewP[2]);
		YourCrew.IndexAdmin = int.Parse(DecryptedYourCrewP[3]);
		// These positions follow the server's member order and are remapped after sorting below.
		if (YourCrew.IndexYou == YourCrew.IndexAdmin) YourCrew.IsAdmin = true; else YourCrew.IsAdmin = false;
		string[] CDecryptedP;
		CDecryptedP = Regex.Split(DecryptedYourCrewP[4], "\\^");
		YourCrew.Career = 0;
		YourCrew.Weekly = 0;
		List<CrewMember> CrewMemberList;
		CrewMemberList = new List<CrewMember>();
		for (int Index = 0; Index < CDecryptedP.Length; Index++)
		{
			string[] CDecrypted;
			CDecrypted = Regex.Split(CDecryptedP[Index], ",");
			CrewMember Member;
			Member = new CrewMember();
			// Each member is 'ID,Name,Weekly,Career'. Missing trailing fields keep their defaults,
			// so '12,Ann' gives weekly and career 0, and extra fields are ignored.
			for (int A = 0; A < CDecrypted.Length; A++) { if (A == 0) Member.ID = int.Parse(CDecrypted[A]); else if (A == 1) Member.Name = Menus.NUnEscapeURL(CDecrypted[A]); else if (A == 2) Member.Weekly = int.Parse(CDecrypted[A]); else if (A == 3) Member.Career = int.Parse(CDecrypted[A]); };
			// Your own entry supplies the saved reward totals and the score texts. Its ID is
			// remembered rather than its position, because sorting will move it.
			if (Index == YourCrew.IndexYou)
			{
				YourCrewIndex = Member.ID;
				Saver.Set("CareerRewards", Member.Career); Saver.Set("WeeklyRewards", Member.Weekly);
				ScoreMedals.text = Member.Weekly.ToString();
				ScoreTrophies.text = Member.Career.ToString();
			};
			if (Index == YourCrew.IndexAdmin)
			{
				YourCrewAdminIndex = Member.ID;
				YourCrew.AdminName = Member.Name;
			};
			CrewMemberList.Add(Member);
			YourCrew.Career += Member.Career; YourCrew.Weekly += Member.Weekly;
		}
		CrewMemberList.Sort((A, B) => CrewSortMembers(A, B));
		YourCrew.Members = new CrewMember[CrewMemberList.Count];
		// Copies the sorted members into new objects and turns the remembered IDs back into
		// positions. For example, [id 7, career 10], [id 9, career 50] with IndexYou 0 becomes [9,
		// 7] with IndexYou 1. If no ID matches, the server position stays.
		for (int Index = 0; Index < CrewMemberList.Count; Index++)
		{
			YourCrew.Members[Index] = new CrewMember();
			YourCrew.Members[Index].ID = CrewMemberList[Index].ID;
			YourCrew.Members[Index].Name = CrewMemberList[Index].Name;
			YourCrew.Members[Index].Career = CrewMemberList[Index].Career;
			YourCrew.Members[Index].Weekly = CrewMemberList[Index].Weekly;
			if (YourCrew.Members[Index].ID == YourCrewIndex) YourCrew.IndexYou = Index;
			if (YourCrew.Members[Index].ID == YourCrewAdminIndex) YourCrew.IndexAdmin = Index;
		}
		CrewMembers = YourCrew.Members.Length;
		if (YourCrew.Members.Length == CrewMembersLimit) Menu.Achievement("fullClan", 100);
		Saver.Set("CrewMembers", CrewMembers);
		YourCrew.InviteCode = DecryptedYourCrewP[5];
		Saver.Set("CrewInviteCode", YourCrew.InviteCode);
		// Clamped into the CrewIcons range so the value can index the list directly.
		YourCrew.Icon = Mathf.Clamp(int.Parse(DecryptedYourCrewP[7]), 0, CrewIcons.Count - 1);
		YourCrew.Tag = Menus.NUnEscapeURL(DecryptedYourCrewP[8]);
		YourCrew.Motto = Menus.NUnEscapeURL(DecryptedYourCrewP[9]);
		Saver.Set("CrewTag", YourCrew.Tag);
		Saver.Set("CrewIcon", YourCrew.Icon);
		Saver.Set("CrewName", YourCrew.Name);
		if (DecryptedYourCrewP[10] == "1") YourCrew.IsPrivate = true; else YourCrew.IsPrivate = false;
		YourCrew.FoundingDate = DecryptedYourCrewP[11];
		ConquestSecondsRemaining = int.Parse(DecryptedYourCrewP[12]);
		Saver.Save();
		return true;
		} else {
		return false;
		}

	}

	/// <summary>
	/// Sorts by career, highest first, then by weekly when careers tie; comparing B to A is what
	/// makes the order descending. For careers 50 and 10 it returns -1, so 50 comes first. Members
	/// equal on both scores return 0 and may end up in either order.
	/// </summary>
	public virtual int CrewSortMembers(CrewMember A, CrewMember B)
	{
		int A1 = A.Career;
		int B1 = B.Career;
		if (A1 == B1)
		{
			A1 = A.Weekly;
			B1 = B.Weekly;
		};
		return B1.CompareTo(A1);
	}

	/// <summary>
	/// Rebuilds ParsedUnfilledCrew from '~'-separated entries. An entry of exactly "0" adds an
	/// empty Crew. Other entries need 9 ';' fields: admin name, name, member count, icon, tag,
	/// motto, ID, private flag and 'weekly,career'. Parsing stops at the first short entry and
	/// keeps the earlier teams. A lone "0" returns true, and an empty string returns false.
	/// </summary>
	public virtual bool ParseUnfilled(String Data)
	{
		ParsedUnfilledCrew = new List<Crew>();
		string[] DecryptedUnfilledCrewP;
		DecryptedUnfilledCrewP = Regex.Split(Data, "~");
		for (int PIndex = 0; PIndex < DecryptedUnfilledCrewP.Length; PIndex++)
		{
			if (DecryptedUnfilledCrewP[PIndex] == "0") { Crew U; U = new Crew(); ParsedUnfilledCrew.Add(U); } else {
			string[] DecryptedUnfilledCrew; DecryptedUnfilledCrew = Regex.Split(DecryptedUnfilledCrewP[PIndex], ";");
			// Only the member count is known here, so Members gets that many empty slots, clamped
			// to 0..CrewMembersLimit, and its Length is what the rows display.
			if (DecryptedUnfilledCrew.Length >= 9) { Crew U; U = new Crew(); U.AdminName = Menus.NUnEscapeURL(DecryptedUnfilledCrew[0]); U.Name = Menus.NUnEscapeURL(DecryptedUnfilledCrew[1]); U.Members = new CrewMember[Mathf.Clamp(int.Parse(DecryptedUnfilledCrew[2]), 0, (int)CrewMembersLimit)]; U.Icon = Mathf.Clamp(int.Parse(DecryptedUnfilledCrew[3]), 0, CrewIcons.Count - 1); U.Tag = Menus.NUnEscapeURL(DecryptedUnfilledCrew[4]); U.Motto = Menus.NUnEscapeURL(DecryptedUnfilledCrew[5]); U.ID = int.Parse(DecryptedUnfilledCrew[6]); if (DecryptedUnfilledCrew[7] == "1") U.IsPrivate = true;
			string[] Scores; Scores = Regex.Split(DecryptedUnfilledCrew[8], ",");
			if (Scores.Length < 2) return ParsedUnfilledCrew.Count > 0;
			U.Weekly = int.Parse(Scores[0]); U.Career = int.Parse(Scores[1]);
			ParsedUnfilledCrew.Add(U); } else { return ParsedUnfilledCrew.Count > 0; };}
		}
		return ParsedUnfilledCrew.Count > 0;
	}

	/// <summary>
	/// Cancels any pending cost deduction, hides the team menus and shows an error. Setting the
	/// board timers to 55 leaves them just under the 60 at which CrewBoardDownload stops reusing
	/// its cached board.
	/// </summary>
	public virtual void CrewConnectionError()
	{
		print("CrewConnectionError()");
		NeedToSubtractCost = false;
		CrewLoadingWheel.SetActive(false);
		CrewOutMenu.SetActive(false);
		CrewInMenu.SetActive(false);
		Menu.Popup(Loc.L("Error") + ". " + Loc.L("TryLater") + ".");
		TimeSinceLastCrewButton = 55;
		LastConquestBoardUpdate = 55;
		LastCareerBoardUpdate = 55;
	}

	/// <summary>
	/// Does the same cleanup for replies that arrived but couldn't be understood, and shows
	/// ErrorCode so each caller can be told apart.
	/// </summary>
	public virtual void CrewFormatError(String ErrorCode)
	{
		NeedToSubtractCost = false;
		CrewLoadingWheel.SetActive(false);
		CrewOutMenu.SetActive(false);
		CrewInMenu.SetActive(false);
		Menu.Popup(Loc.L("Error") + ". " + Loc.L("TryLater") + ". (" + ErrorCode + ")");
		TimeSinceLastCrewButton = 55;
		LastConquestBoardUpdate = 55;
		LastCareerBoardUpdate = 55;
	}

	public virtual void GainedCrewUpgrade() { Saver.Set("UnlockedCrew", true); StartCoroutine(CheckCrew()); }

	/// <summary>
	/// Disables the tab for Cat and enables the rest. 0 shows the join list, 1 resets and shows the
	/// create form, and any other value changes only the tabs.
	/// </summary>
	public virtual void ChangeNotInCrewCategory(int Cat)
	{
		CrewCategory = Cat;
		for (int Index = 0; Index < CrewOutTabs.Length; Index++)
		{
			if (Index == Cat) CrewOutTabs[Index].interactable = false; else CrewOutTabs[Index].interactable = true;
		}
		if (Cat == 0)
		{
			CrewCreateMenu.SetActive(false);
			CrewJoinMenu.SetActive(true);
		}
		else if (Cat == 1)
		{
			CrewCreateReset();
			CrewCreateMenu.SetActive(true);
			CrewJoinMenu.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the mine, boards and chat panels and stops chat refresh, then opens one: 0 mine, 1
	/// CheckChat, and 2 or 3 start CrewBoards with 0 or 1.
	/// </summary>
	public virtual void ChangeInCrewCategory(int Cat)
	{
		InCrewCategory = Cat;
		for (int Index = 0; Index < CrewInTabs.Length; Index++)
		{
			if (Index == Cat) CrewInTabs[Index].interactable = false; else CrewInTabs[Index].interactable = true;
		}
		CrewMineMenu.SetActive(false);
		CrewBoardsMenu.SetActive(false);
		CrewChatMenu.SetActive(false);
		StopCoroutine("ChatRefresh");
		if (Cat == 0) CrewMineMenu.SetActive(true);
		else if (Cat == 1) StartCoroutine(CheckChat());
		else if (Cat == 2) StartCoroutine(CrewBoards(0));
		else if (Cat == 3) StartCoroutine(CrewBoards(1));
	}

	public virtual IEnumerator CheckCrew() { return CrewTick(); }

	/// <summary>
	/// Keeps the amounts for a retry and offers one only if something was earned and the player
	/// hasn't declined this session.
	/// </summary>
	public virtual void CrewAdvanceFailed(int WeeklyEarned, int CareerEarned)
	{
		ReReportWeekly = WeeklyEarned;
		ReReportCareer = CareerEarned;
		if (WeeklyEarned > 0 || CareerEarned > 0) { if (!SeenCrewAdvanceWarningThisSession) { if (Settings.Language == "English") Menu.Popup("Trophies/medals could not be stored because of a connection error. Please check your internet connectivity. Would you like to try again?", CrewReReport, 1); else Menu.Popup(Loc.L("Reward error"), CrewReReport, 1); } }
	}

	/// <summary>
	/// Yes resends the stored amounts through CrewAdvance; no suppresses the prompt for the rest of
	/// the session.
	/// </summary>
	public virtual void CrewReReport(bool Which) { if (Which) StartCoroutine(CrewAdvance(ReReportWeekly, ReReportCareer)); else SeenCrewAdvanceWarningThisSession = true; }

	/// <summary>
	/// An empty reply means there are no open teams, so the search controls are reset. A parsable
	/// reply becomes the normal list, and anything else raises format error "0".
	/// </summary>
	public virtual IEnumerator CrewUnfilled()
	{
		WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewUnfilled.php");
		yield return Call;
		if (String.IsNullOrEmpty(Call.error))
		{
			print("CrewUnfilled(): " + Call.text);
			if (Call.text == string.Empty)
			{
				Menu.Popup("No available teams. Create your own!");
				CrewSearchButton.interactable = false; CrewSearchCancelButton.interactable = false; CrewSearchInput.text = string.Empty; CrewLoadingWheel.SetActive(false); CrewOutMenu.SetActive(true);
			}
			else if (ParseUnfilled(Call.text)) { CrewSearchButton.interactable = false; CrewSearchCancelButton.interactable = false; CrewSearchInput.text = string.Empty; ListJoinableCrews(ParsedUnfilledCrew, false); }
			else { CrewFormatError("0"); }
		}
		else { CrewConnectionError(); }
	}

	/// <summary>
	/// Looks up the invite code in the search box. A reply of "0" falls back to the cached
	/// UnfilledCrews. Otherwise the reply is listed as a search result, or raises format error "2".
	/// The search button stays off until CrewCheckSearchCode sees eight characters.
	/// </summary>
	public virtual IEnumerator SearchCrew()
	{
		CrewOutMenu.SetActive(false);
		CrewLoadingWheel.SetActive(true);
		CrewSearchButton.interactable = false;
		string InviteCode; InviteCode = CrewSearchInput.text;
		print("SearchCrew(): " + InviteCode);
		WWWForm Form; Form = new WWWForm();
		Form.AddField("InviteCode", InviteCode);
		WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewSearch.php", Form);
		yield return Call;
		if (String.IsNullOrEmpty(Call.error))
		{
				if (Call.text == "0")
				{
					Menu.Popup(Loc.L("NoCode"));
					CrewSearchButton.interactable = false;
					ListJoinableCrews(UnfilledCrews, false);
				}
				else if (ParseUnfilled(Call.text)) { CrewSearchButton.interactable = false; ListJoinableCrews(ParsedUnfilledCrew, true); }
				else { CrewFormatError("2"); }
		}
		else CrewConnectionError();
	}

	public virtual void SearchCrewCancel()
	{
		CrewSearchButton.interactable = false;
		CrewSearchCancelButton.interactable = false;
		CrewSearchInput.text = "";
		ListJoinableCrews(UnfilledCrews, false);
	}

	/// <summary>
	/// Filters the input through Menu.KeyboardLetNum. Cancel is enabled while there is text or
	/// search results are shown, and search is enabled only at exactly 8 characters, so 7 or 9 keep
	/// it off.
	/// </summary>
	public virtual void CrewCheckSearchCode()
	{
		CrewSearchInput.text = Menu.KeyboardLetNum(CrewSearchInput.text);
		if (CrewSearchInput.text.Length > 0 || ViewingSearchResults) CrewSearchCancelButton.interactable = true; else CrewSearchCancelButton.interactable = false;
		if (CrewSearchInput.text.Length == 8) CrewSearchButton.interactable = true;
		else CrewSearchButton.interactable = false;
	}

	/// <summary>
	/// Fills the join rows and records the source list, because joining reads ListedCrews by row
	/// index. A null or empty list returns early and leaves the previous rows and lists as they
	/// were. Rows past the end of Crews are hidden.
	/// </summary>
	public virtual void ListJoinableCrews(List<Crew> Crews, bool IsSearchResult)
	{
		CrewLoadingWheel.SetActive(false);
		CrewOutMenu.SetActive(true);
		if (Crews == null || Crews.Count == 0) return;
		ListedCrews = Crews;
		if (IsSearchResult) { ViewingSearchResults = true; SearchedCrews = Crews; }
		else { ViewingSearchResults = false; UnfilledCrews = Crews; }
		for (int Index = 0; Index < JoinCrewRows.Length; Index++)
		{
			if (Index < Crews.Count)
			{
				JoinCrewRows[Index].SetActive(true);
				string MottoDisplay; MottoDisplay = string.Empty;
				string End; End = string.Empty;
				// Quotes are added only around a non-empty motto. With tag ABC, coach Ann and
				// motto Go this gives (ABC) Coach Ann - "Go"; without a motto it gives (ABC) Coach
				// Ann.
				if (Crews[Index].Motto != string.Empty) { MottoDisplay = " - \""; End = "\""; }
				JoinCrewTops[Index].text = "(" + Crews[Index].Tag + ") " + Loc.L("Coach") + " " + Crews[Index].AdminName + MottoDisplay + Crews[Index].Motto + End;
				JoinCrewTops2[Index].text = JoinCrewTops[Index].text;
				JoinCrewNames[Index].text = Crews[Index].Name;
				JoinCrewCareer[Index].text = Crews[Index].Career.ToString();
				JoinCrewWeekly[Index].text = Crews[Index].Weekly.ToString();
				JoinCrewMembers[Index].text = Crews[Index].Members.Length + "/" + CrewMembersLimit;
				JoinCrewIcons[Index].sprite = CrewIcons[Crews[Index].Icon];
				JoinCrewTags[Index].text = Crews[Index].Tag;
			}
			else JoinCrewRows[Index].SetActive(false);
		}
		StopCoroutine("ScrollCrewJoinMottos");
		StartCoroutine("ScrollCrewJoinMottos");
	}

	/// <summary>
	/// Each frame, every row's first text copy moves left 50 units per second. The second copy
	/// moves while the first is right of 750 minus the text width, which is 350 for width 400. When
	/// the second's test passes, both reset to width/2 − 460 and width/2 + 1050, so −260 and 1250
	/// for width 400. A pass with no reset is followed by a 3-second pause.
	/// </summary>
	public virtual IEnumerator ScrollCrewJoinMottos()
	{
		if (RemovedCrewTabs) yield break;
		bool AnyScrolled;
		while (true)
		{
			AnyScrolled = false;
			for (int Index = 0; Index < JoinCrewRows.Length; Index++)
			{

				Text JoinCrewTop = JoinCrewTops[Index];
				// CrewMineMessageRect is reused here as a scratch variable, so afterwards it no
				// longer holds the rect CrewStart stored.
				CrewMineMessageRect = JoinCrewTop.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
				CrewMineMessageRect.localPosition = new Vector3(CrewMineMessageRect.localPosition.x - 50 * Time.deltaTime, CrewMineMessageRect.localPosition.y, CrewMineMessageRect.localPosition.z);
				float TextSize = JoinCrewTop.preferredWidth;
				float PositionChange = (CrewMineMessageRect.localPosition.x + TextSize / 2) * -1;
				if (PositionChange < -650 + TextSize / 2 - 100)
				{
					JoinCrewTop = JoinCrewTops2[Index];
					CrewMineMessageRect = JoinCrewTop.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
					CrewMineMessageRect.localPosition = new Vector3(CrewMineMessageRect.localPosition.x - 50 * Time.deltaTime, CrewMineMessageRect.localPosition.y, CrewMineMessageRect.localPosition.z);
					PositionChange = (CrewMineMessageRect.localPosition.x + TextSize / 2) * -1;
					if (PositionChange < -650 + 1700)
					{
						AnyScrolled = true;
						CrewMineMessageRect = JoinCrewTops[Index].gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
						CrewMineMessageRect.localPosition = new Vector3(-650 + TextSize / 2 + 200 - 10, CrewMineMessageRect.localPosition.y, 0);
						JoinCrewTop = JoinCrewTops2[Index];
						CrewMineMessageRect = JoinCrewTop.gameObject.GetComponent(typeof(RectTransform)) as RectTransform;
						CrewMineMessageRect.localPosition = new Vector3(-650 + TextSize / 2 + 200 + 1500, CrewMineMessageRect.localPosition.y, 0);
					}
				}

			}
			if (!AnyScrolled) yield return new WaitForSeconds(3);
			yield return null;
		}
	}

	/// <summary>
	/// Sends the listed team's invite code, with a scra value that Menus.Hash builds from the
	/// device ID, a fixed string and that code. Replies 0 and 3 show popups, 1 and 2 raise format
	/// errors 0 and 1, and anything else must parse as your team record.
	/// </summary>
	public virtual IEnumerator JoinCrew(int Index)
	{
		print("JoinCrew(): " + ListedCrews[Index].InviteCode);
		CrewOutMenu.SetActive(false);
		CrewLoadingWheel.SetActive(true);
		WWWForm Form; Form = new WWWForm();
		Form.AddField("DeviceID", Settings.DeviceID);
		Form.AddField("InviteCode", ListedCrews[Index].InviteCode);
		string SecureHash; SecureHash = Menus.Hash(Settings.DeviceID + "CREW_JOIN_SALT" + ListedCrews[Index].InviteCode);
		Form.AddField("scra", SecureHash);
		WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewJoin.php", Form);
		yield return Call;
		if (String.IsNullOrEmpty(Call.error))
		{
			if (Call.text == "0") Menu.Popup(Loc.L("NoCode"));//doesnt exist
			else if (Call.text == "1") CrewFormatError("0");
			else if (Call.text == "2") CrewFormatError("1");
			else if (Call.text == "3") Menu.Popup("Unable to join. This team is full.");//full
			else if (ParseYourCrew(Call.text)) { CrewLoadingWheel.SetActive(false); StartCoroutine(CheckCrew()); }
			else { CrewFormatError("3"); }
		}
		else { CrewConnectionError(); }
	}

	/// <summary>
	/// The button starts CrewJoin, which sends the team ID and the search box text instead of the
	/// listed invite code.
	/// </summary>
	public virtual void JoinCrewButton(int Index) { StartCoroutine(CrewJoin(Index)); }

	/// <summary>
	/// ParseYourCrew splits records on ';' and '^', so both characters are stripped from the name
	/// first.
	/// </summary>
	public virtual IEnumerator CrewCreate()
	{
		CrewOutMenu.SetActive(false);
		CrewCreateName.text = CrewCreateName.text.Replace("^", "");
		CrewCreateName.text = CrewCreateName.text.Replace(";", "");

		CrewLoadingWheel.SetActive(true);
		WWWForm Form; Form = new WWWForm();
		Form.AddField("DeviceID", Settings.DeviceID);
		// CrewCreateButton acts as an in-flight lock. A second run while it is off exits here,
		// before reaching the final line that turns it back on.
		if (!CrewCreateButton.interactable) yield break;
		CrewCreateButton.interactable = false;
		Form.AddField("PlayerName", Menus.NEscapeURL(Menus.PlayerName));
		Form.AddField("Name", CrewCreateName.text);
		Form.AddField("Icon", CrewCreateIconIndex.ToString());
		Form.AddField("Tag", CrewCreateTag.text);
		Form.AddField("Motto", CrewCreateMotto.text);
		if (CrewCreatePrivacy.isOn) Form.AddField("Private", "1"); else Form.AddField("Private", "0");
		// The tag is hashed with each run of dots collapsed to one, so A..B is hashed as A.B even
		// though the raw tag is sent.
		string SecureHash; SecureHash = Menus.Hash(Settings.DeviceID + "CREW_CREATE_SALT" + CrewCreateName.text + CrewCreateIconIndex + Regex.Replace(CrewCreateTag.text, "\\.+", "."));
		Form.AddField("scra", SecureHash);
		WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewCreate.php", Form);
		yield return Call;
		if (String.IsNullOrEmpty(Call.error))
		{
			// Each listed number is a rejection with its own popup. Any other reply is taken as
			// the new team record.
			if (Call.text == "2") Menu.Popup("Crew name can't exceed 40 characters.");//Crew Name > 40
			else if (Call.text == "3") Menu.Popup("Icon can’t be more than two digits");//Icon > 100
			else if (Call.text == "4") Menu.Popup("Crew name must contain alphanumeric characters."); //Invalid Crew Name characters
			else if (Call.text == "5") Menu.Popup("Team abbreviation can't exceed 3 letters.");//Crew Tag > 3
			else if (Call.text == "6") Menu.Popup("Quote can't exceed 60 characters.");//Crew Motto > 60
			else if(Call.text == "7") Menu.Popup("Team abbreviation can't match <color=orange>ORG</color> (official). Try another.");
			else if (Call.text == "8") Menu.Popup("Quote can’t contain ^ or ;.");//Forbidden characters in motto
			else if (Call.text == "10") Menu.Popup("Team name not available. Try another.");//Taken name
			else if (Call.text == "11") Menu.Popup("You can only have one team at a time. Please leave your current team first.");//Can't create too many
			else //Success
			{
				YourCrew = new Crew(); 
				ParseYourCrew(Call.text); 
				CrewLoadingWheel.SetActive(false); 
				CrewOutMenu.SetActive(false); 
				CrewInMenu.SetActive(true);
				// Clearing the chat cache makes the next CheckChat start a new list from message
				// ID 0.
				CrewChatPlayers = null;
				CrewChatMessages = null;
				CrewChatLastMessageID = 0;
				if (Settings.Language != "English") Menu.Popup(Loc.L("You are now the coach of @!").Replace("@", CrewCreateName.text)); else Menu.Popup("You are now the coach of " + CrewCreateName.text + "!");
			}
			TimeSinceLastCrewButton = 55;
			LastConquestBoardUpdate = 55;
			LastCareerBoardUpdate = 55;
		}
		else
		{
			CrewLoadingWheel.SetActive(false);
			CrewOutMenu.SetActive(false);
			CrewInMenu.SetActive(false);
			Menu.Popup(Loc.L("Error") + ". " + Loc.L("TryLater") + ".");
			TimeSinceLastCrewButton = 55;
			LastConquestBoardUpdate = 55;
			LastCareerBoardUpdate = 55;
		}
		CrewCreateButton.interactable = true;
	}

	/// <summary>
	/// Any reply without a network error clears the chat cache, zeroes the stored weekly rewards,
	/// crew ID and member count, saves, and rereads the team state.
	/// </summary>
	public virtual IEnumerator CrewLeave()
	{
		print("CrewLeave()");
		CrewLoadingWheel.SetActive(true);
		CrewInMenu.SetActive(false);

		WWWForm Form; Form = new WWWForm();
		Form.AddField("DeviceID", Settings.DeviceID);
		string SecureHash; SecureHash = Menus.Hash(Settings.DeviceID + "CREW_LEAVE_SALT");
		Form.AddField("scra", SecureHash);
		WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewLeave.php", Form);
		yield return Call;
		if (String.IsNullOrEmpty(Call.error))
		{
			CrewChatPlayers = null;
			CrewChatMessages = null;
			CrewChatLastMessageID = 0;
			Saver.Set("WeeklyRewards", 0);
			Saver.Set("CrewID", 0);
			ScoreMedals.text = "0";
			Saver.Set("CrewMembers", 0);
			CrewMembers = 0;
			TimeSinceLastCrewButton = 60;
			Saver.Save();
			StartCoroutine(CheckCrew());
		}
		else { CrewConnectionError(); }
	}

	/// <summary>
	/// Asks for confirmation with either an English sentence or a short localized one, and
	/// CrewLeaveConfirm acts only on yes.
	/// </summary>
	public virtual void CrewLeaveButtonEvent()
	{
		if (Settings.Language != "English") Menu.Popup(Loc.L("Leave") + "?", CrewLeaveConfirm);
		else Menu.Popup("Are you sure you want to leave your team?", CrewLeaveConfirm);
	}

	public virtual void CrewLeaveConfirm(bool Which) { if (Which) StartCoroutine(CrewLeave()); }
}
