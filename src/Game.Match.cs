/*
 * Runs one match as a chain of coroutines. ExecuteStartMatch reads the opponent string and fills
 * the versus and score screens for both sides. It then builds the opponent's roster depths and
 * ball, plays a countdown, resets the scores and timer, and starts RunMatch. RunMatch kicks balls
 * on a random cadence while the timer runs down, then shows the game-over screen and payouts,
 * waits for that screen to close, updates season and champion state, and starts the next session.
 * The coroutines share state through class fields such as InGame, StartingGame, ScoreYou, ScoreOpp
 * and MatchTimeRemaining.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public partial class Game : MonoBehaviour {
	/// <summary>
	/// Needs MatchTimeRemaining to be set before it starts. Runs one frame per loop pass until the
	/// timer reaches zero, then moves through the result screens in order. Each later stage waits
	/// on the one before it.
	/// </summary>
	IEnumerator RunMatch(bool IsRaid) {
		// Starts high so the first kick is not held back by the cadence check. For example, 99 >=
		// 0 passes, and the kick then waits only on the two pause conditions.
		float LastFiveCount = 99;
		float HikeSoon = 0;
		
		// Scales the gap between kicks. At 1.0 to 1.3 the gap is 0.10 to 0.195 seconds.
		float offensemod = UnityEngine.Random.Range(1.0f, 1.3f);
		if (TotalWeek() == 0 || Debug.isDebugBuild) offensemod = 1.0f; // Early tutorial stuff.
		if (Debug.isDebugBuild) offensemod = 1.0f;
		
		float KickPauseTo = 0;
		
		// In about 2% of non-bot matches, kicks stop once the remaining time falls to this value
		// or below. The value is 0 to 5 seconds.
		if (UnityEngine.Random.value > 0.98f && !UseBot && !Debug.isDebugBuild) KickPauseTo = UnityEngine.Random.Range(0, 5f); // Critical pause for challenges.
		
		float OppPauseTo = 0;
		
		// In about 2% of non-bot matches, kicks are held until BonusTimer passes this value, a
		// delay of up to 4 seconds. When it is 0, the first kick still waits one frame, because 0
		// > 0 is false.
		if (UnityEngine.Random.value > 0.98f && !UseBot && !Debug.isDebugBuild) OppPauseTo = UnityEngine.Random.Range(0, 4f); // Critical pause for challenges.
		
		float BonusTimer = 0;
		
		StartCoroutine("ExecutePointsOpp");
		while (MatchTimeRemaining > 0) {
			// A kick needs three things: the randomized gap has elapsed, the match is outside the
			// closing pause, and the opening pause is over.
			if (LastFiveCount >= HikeSoon && MatchTimeRemaining > KickPauseTo && BonusTimer > OppPauseTo) {
				HikeSoon = UnityEngine.Random.Range(0.10f, 0.15f) * offensemod;
				
				LastFiveCount = 0;
				KickBall(false);
			}
			
			// The clamp keeps the timer from going negative, so the loop ends exactly at zero and
			// the label never shows a negative time.
			MatchTimeRemaining = Mathf.Clamp(MatchTimeRemaining - Time.deltaTime, 0,Mathf.Infinity);
			ScoreMatchTimer.text = (MatchTimeRemaining).ToString("F1");
			
			LastFiveCount += Time.deltaTime;
			BonusTimer += Time.deltaTime;
			// Waiting zero seconds resumes on the next frame, so each pass adds exactly one
			// frame's deltaTime.
			yield return new WaitForSeconds(0);
		}
		
		// Stop scoring
			StopCoroutine("ExecutePointsOpp");
		InGame = false;
		GongSource.Play();
		// Turn off football for opponent.
			if (OppBalOnTee) BallsOpp[BallIndexOpp].gameObject.SetActive(false);
		StopCoroutine("FlashDot");
		StartingGame = true;
		GameOverMenu.SetActive(true);
		GameOverIconYou.sprite = VersusIconYou.sprite;
		GameOverExitButton.interactable = false;
		GameOverNameYou.text = VersusNameYou.text;
		GameOverCrewYou.text = VersusNameCrewYou.text;
		GameOverScoreYou.text = ScoreMatchYou.text;
		GameOverIconOpp.sprite = VersusIconOpp.sprite;
		GameOverNameOpp.text = VersusNameOpp.text;
		GameOverCrewOpp.text =  VersusNameCrewOpp.text;
		GameOverScoreOpp.text = ScoreMatchOpp.text;
		WatchingVideo = false;
		GameOverBonusMenu.SetActive(false);
		// Determine if player was removed from Crew.
			if (Saver.GetInt("CrewID") == 0) {
				if ((TotalWeek() + 1 >= CrewAllowedWeek) && ScoreYou > ScoreOpp) Tutorial(13); // Left Crew.
				GameOverMedalInfo.SetActive(true);
			} else GameOverMedalInfo.SetActive(false);
		// Determins win or loss
			if (ScoreYou == ScoreOpp) {
				GameOverResult.text = Loc.L("Draw").ToUpper();
				GameOverResult.gameObject.SendMessage("GradientColor", new Color(0.77f, 0.77f, 0.77f));
				GameOverPayoutDiamondsValue = 0;
				GameOverPayoutTrophiesValue = 0;
				GameOverPayoutMedalsValue = 0;
				LoseSound.Play();
			} else if (ScoreYou < ScoreOpp) {
				Menus.Score("totalLosses");
				GameOverResult.text = Loc.L("Defeat").ToUpper();
				GameOverResult.gameObject.SendMessage("GradientColor", new Color(1, 0.33f, 0.33f));
				GameOverPayoutDiamondsValue = 0;
				GameOverPayoutTrophiesValue = 0;
				GameOverPayoutMedalsValue = 0;
				LoseSound.Play();
			} else {
				Menus.Score("totalWins");
				GameOverResult.text = Loc.L("Victory").ToUpper();
				GameOverResult.gameObject.SendMessage("GradientColor", new Color(0.47f, 0.96f, 0.52f));
				// 0 Diamonds (Use for Trial/First 4 Player)
				GameOverPayoutDiamondsValue = 0;
				
				// 1 Trophy if Victory during the final week
				if (Saver.GetInt("SeasonWeek") == WeeksInYear && !IsRaid) GameOverPayoutTrophiesValue = 1; else GameOverPayoutTrophiesValue = 0; // (Use for Season/Playoffs/Super Bowl)
				// 1 Medal if Victory during Playoffs, 2 Medals if Victory during Super Bowl, 0 Medals if no Crew
				if (Saver.GetInt("CrewID") != 0 && !IsRaid)
					if (Saver.GetInt("SeasonWeek") >= (WeeksInYear - PlayoffWeeks)) GameOverPayoutMedalsValue = 2; else GameOverPayoutMedalsValue = 1;
				else GameOverPayoutMedalsValue = 0;
				
				// The video bonus is offered on half of eligible wins. A win is eligible when a
				// video is cached, it is not a raid, it is not week zero, and it is not the final
				// week.
				if (Menu.CachedVideo() && !IsRaid && TotalWeek() != 0 && UnityEngine.Random.value > 0.50f && Saver.GetInt("SeasonWeek") != WeeksInYear) { // (Use for Video Rewards)
					Tutorial(12);
					GameOverBonusMenu.SetActive(true);
				}
				
				CompleteSound.Play();
				if (IsRaid) Menu.Achievement("winChallenge", 100.0f);
			}
		GameOverPayoutDiamonds.text = GameOverPayoutDiamondsValue.ToString();
		GameOverPayoutTrophies.text = GameOverPayoutTrophiesValue.ToString();
		GameOverPayoutMedals.text = GameOverPayoutMedalsValue.ToString();
		// The bonus row shows the tuned diamond amount, the same trophies, and double the medals,
		// so 2 medals show as 4.
		GameOverPayoutBonusDiamonds.text = Mathf.Round(Menus.Tune("TuneVideoDiamonds")).ToString();
		GameOverPayoutBonusTrophies.text = GameOverPayoutTrophiesValue.ToString();
		GameOverPayoutBonusMedals.text = (GameOverPayoutMedalsValue * 2).ToString();
		// Fade in menu.
			float pct = 0;
			// At 2.5 per second the fade takes about 0.4 seconds.
			while (pct < 1) {
				GameOverCanvas.alpha = Mathf.Lerp(0.0f, 1.0f, pct);
				yield return new WaitForSeconds(0);
				pct += Time.deltaTime * 2.5f;
			}
			GameOverCanvas.alpha = 1;
		// The exit button unlocks after two seconds only when no video bonus is offered.
		if (!GameOverBonusMenu.activeSelf) {
			yield return new WaitForSeconds(2.0f);
			GameOverExitButton.interactable = true;
		}
		// Animate Score
			float wave = 0;
			// Loops until something else deactivates GameOverMenu. All the career updates below
			// wait for that. The pulse keeps alpha between 0.5 and 1 and repeats about every 0.45
			// seconds.
			while (GameOverMenu.activeSelf) {
				wave += Time.deltaTime * 7;
				float a = 0.5f + Mathf.Abs(Mathf.Sin(wave)) * 0.5f;
				
				Color c = GameOverPayoutBonusDiamonds.color;
				c.a = a;
				GameOverPayoutBonusDiamonds.color = c;
				
				// Bonus medals pulse only when medals were earned. Otherwise they are held fully
				// opaque.
				if (GameOverPayoutMedalsValue > 0) {
					float a2 = GameOverPayoutBonusDiamonds.color.a;
					Color c2 = GameOverPayoutBonusMedals.color;
					c2.a = a2;
					GameOverPayoutBonusMedals.color = c2;
				} else {
					Color c3 = GameOverPayoutBonusMedals.color;
					c3.a = 1;
					GameOverPayoutBonusMedals.color = c3;
				}
				
				float a3 = GameOverPayoutBonusDiamonds.color.a;
				Color c4 = GameOverVideoText.color;
				c4.a = a3;
				GameOverVideoText.color = c4;
				
				GameOverBonusVideo.color = new Color(a, a, a, 1);
				yield return new WaitForSeconds(0);
			}
		// Update career if it earned.
		if (!IsRaid)
			if (ScoreYou > ScoreOpp) {
				// Champion
				if (Saver.GetInt("SeasonWeek") == WeeksInYear) {
					// A regular-season win in the final week counts as a championship.
					Tutorial(19);
					
					Saver.SetInt("TotalChampionships", Saver.GetInt("TotalChampionships") + 1);
					
					ChampionMenu.SetActive(true);
					// The title year is the stored SeasonYear added to a fixed base year.
					ChampionTitleFirstLine.text = (2016 + Saver.GetInt("SeasonYear")).ToString();
					if (Settings.Language == "English") ChampionTitleFirstLine.text += " WORLD";
					
					List<CivObj> RetiringPlayers = new List<CivObj>();
					// Ages every offense player except the kicker, together with its civData entry
					// that has the same name but a different type. A player the team owns can
					// retire and is unsigned on both sides.
					foreach (CivObj civobj in offenseData) {
						if (civobj.id == "kicker") continue;
						
						CivObj counterpart = null;
						
						foreach (string key in civData.Keys) {
							if (civData[key].name == civobj.name && civData[key].type != civobj.type) {
								counterpart = civData[key];	
								break;
							}
						}
						
						civobj.age += 1;
						counterpart.age += 1;
						
						// Each player gets a fresh integer threshold from 22 to 37 every season,
						// so the same age may retire one season and not the next.
						if (civobj.age >= UnityEngine.Random.Range(22, 38)) {
							if (civobj.owned > 0) {
								RetiringPlayers.Add(civobj);
								civobj.signed = false;
								
								// Not having a teammate on the other side...
								counterpart.signed = false;
							}
						}
					}
					
					// Only as many retirees as there are rows are listed.
					for (int i = 0; i < ChampionRetiredRows.Length; i++) ChampionRetiredRows[i].SetActive(false);
					if (RetiringPlayers.Count == 0) ChampionRetiredNone.SetActive(true);
					else {
						Tutorial(18);
						ChampionRetiredNone.SetActive(false);
						for (int i = 0; i < ChampionRetiredRows.Length; i++) if (i < RetiringPlayers.Count) {
							ChampionRetiredRows[i].SetActive(true);
							ChampionRetiredRowNamesFirst[i].text = RetiringPlayers[i].nameFirst.ToUpper();
							ChampionRetiredRowNamesLast[i].text = RetiringPlayers[i].nameLast.ToUpper();
							ChampionRetiredRowPositions[i].text = RetiringPlayers[i].abbreviation;
						}
					}
					
					// Saves the new ages and signing changes.
					SaveGame();
				}
				
				ScorePracticeMenu.SetActive(true);
				ScoreRematch.gameObject.SetActive(false);
				for (int i = 0; i < ScorePracticeBoxCanvases.Length; i++) {
					// Stacks the boxes downward. For example, box 2 sits at -74.4 - 132.4 =
					// -206.8.
					float y = (-74.4f) + (i * -66.2f);
					ScorePracticeBoxes[i].anchoredPosition = new Vector2(ScorePracticeBoxes[i].anchoredPosition.x, y);
					ScorePracticeBoxCanvases[i].alpha = 0;
				}
				// Needs at least three boxes. The first is fully shown and the next two are
				// dimmed.
				ScorePracticeBoxCanvases[0].alpha = 1;
				ScorePracticeBoxCanvases[1].alpha = 0.5f;
				ScorePracticeBoxCanvases[2].alpha = 0.5f;
			} else {
				ScorePracticeMenu.SetActive(false);
				ScoreRematch.gameObject.SetActive(true);
			}
		// Disable rematch button
		ScoreRematch.interactable = false;
		ScoreMatchMenu.SetActive(false);
		pct = 0;
		// At 2.0 per second this fade takes about half a second.
		while (pct < 1) { // Show second screen of score menu.
			ScoreRematchCanvas.alpha = Mathf.Lerp(0.0f, 1.0f, pct);
			ScorePracticeCanvas.alpha = Mathf.Lerp(0.0f, 1.0f, pct);
			yield return new WaitForSeconds(0);
			pct += Time.deltaTime * 2.0f;
		}
		ScorePracticeCanvas.alpha = 1;
		ScoreRematchCanvas.alpha = 1;
		ScoreRematch.interactable = true;
		
		// Needs tutorial squares?
		if (!IsRaid) {
			// After a non-raid win, a new weather seed from 0 to 199 is saved before SetWeather
			// runs, so the new session uses it.
			if (ScoreYou > ScoreOpp) {
				Tutorial(8);
				Saver.SetInt("WeatherSeed", UnityEngine.Random.Range(0, 200));
				Saver.Save();
				SetWeather();
				StartNewSession(true);
			} else {
				// Shows the first tutorial not yet seen. The balance tip appears when more than 80
				// quarterbacks are owned and wide cornerbacks are under half that number. For
				// example, 100 and 40 give 0.4, which shows tutorial 26.
				if (!Saver.GetBoolean("SeenTutorial7")) Tutorial(7); // Next Season
				else if (!Saver.GetBoolean("SeenTutorial21")) Tutorial(21); // Enter Crew
				else if (!Saver.GetBoolean("SeenTutorial23")) Tutorial(23); // Create Crew
				else if (civData["quarterback"].owned > 80 && !(civData["widecornerback"].owned * 1.0f / civData["quarterback"].owned >= 0.50f)) Tutorial(26); // Balanced
				StartNewSession(false);
			}
		}
		
		// Raids skip the branch above, start a fresh session, and fade the normal music back in
		// over the boss track.
		if (IsRaid) { // Special return music.
			StartNewSession(false);
			StartCoroutine(Menu.FadeAudio(MusicSource, 0.85f, 0.2f));
			StartCoroutine(Menu.FadeAudio(BossMusic, 0.00f, 0.2f));
		}
		
		StartingGame = false;
		
		// Crew advancement runs only when WatchingVideo is still false and something was earned.
		if (!WatchingVideo)
			if (GameOverPayoutMedalsValue > 0 || GameOverPayoutTrophiesValue > 0)
				StartCoroutine(CrewAdvance(GameOverPayoutMedalsValue, GameOverPayoutTrophiesValue));
	}
	
	/// <summary>
	/// OppLoad holds backtick-separated fields. A leading "1" and exactly five fields mean a real
	/// opponent: the name, the crew tag, the crew name and an icon index. Any other shape uses the
	/// bot.
	/// </summary>
	IEnumerator ExecuteStartMatch(string OppLoad, bool IsRaid) {
		// Music!
		print(OppLoad);
		
		GongSource.Play();
		// Boss songs!
		if (Saver.GetInt("BossSong") >= BossSongs.Length) Saver.SetInt("BossSong", 0);
		// An index past the end of BossSongs was reset to 0 just above, so this lookup stays in
		// range.
		BossMusic.clip = BossSongs[Saver.GetInt("BossSong")];
		BossMusic.volume = 0.5f;
		BossMusic.Play();
		
		// Some matches, opponent rotates backwards!
		if (UnityEngine.Random.value > 0.50f) OpponentSide = -1; else OpponentSide = 1;
		
		UseBot = false; // Use bot for opponent?
		
		// Opponent found. Let's configure our opponent for matchmaking.
		
		string[] s = Regex.Split(OppLoad, "`");
		if (s.Length == 5 && s[0] == "1") {
			VersusNameOpp.text = Menus.NUnEscapeURL(s[1]).ToUpper();
			if (s[2] == string.Empty) {
				VersusIconOpp.sprite = CrewNoIcon;
				VersusNameCrewOpp.text = Loc.L("No team").ToUpper();
			} else {
				// The opponent icon index is clamped, so a value out of range picks the first or
				// last icon.
				VersusIconOpp.sprite = CrewIcons[Mathf.Clamp(int.Parse(s[4]), 0, CrewIcons.Count - 1)];
				VersusNameCrewOpp.text = "("+Menus.NUnEscapeURL(s[2]).ToUpper()+") "+Menus.NUnEscapeURL(s[3]).ToUpper();
			}
			// An opponent from the player's own crew, or with the player's own name, is replaced
			// by the bot.
			if (s[2] != string.Empty && Menus.NUnEscapeURL(s[3]).ToUpper() == Saver.Get("CrewName").ToUpper()) UseBot = true;
			if (Menus.NUnEscapeURL(s[1]).ToUpper() == Menus.PlayerName.ToUpper()) UseBot = true;
		} else UseBot = true;
		// The bot shows a generic identity in place of any parsed opponent data.
		if (UseBot) {
			VersusNameOpp.text = Loc.L("AI Player").ToUpper();
			VersusNameCrewOpp.text = string.Empty;
			VersusIconOpp.sprite = CrewNoIcon;
		}
		
		ScoreMatchNameOpp.text = VersusNameOpp.text;
		
		VersusNameYou.text = Menus.PlayerName.ToUpper();
		if (Saver.GetInt("CrewID") == 0) {
			VersusIconYou.sprite = CrewNoIcon;
			VersusNameCrewYou.text = Loc.L("No team").ToUpper();
		} else {
			VersusIconYou.sprite = CrewIcons[Mathf.Clamp(Saver.GetInt("CrewIcon"),0,CrewIcons.Count - 1)];
			VersusNameCrewYou.text = "("+Saver.Get("CrewTag")+") "+Saver.Get("CrewName").ToUpper();
		}
		
		ScoreMatchNameYou.text = VersusNameYou.text;
		
		VersusMatchup.SetActive(true);
		VersusLoading.gameObject.SetActive(false);
		// The matchup stays on screen for two seconds before fading.
		yield return new WaitForSeconds(2);
		// Fade the VS menu out.
		float pct = 0;
		while (pct < 1) {
			VersusCanvas.alpha = Mathf.Lerp(1, 0, pct);
			yield return new WaitForSeconds(0);
			pct += Time.deltaTime * 2f;
		}
		
		// Enable Score Menu
		VersusMenu.SetActive(false);
		ScoreMatchMenu.SetActive(true);
		ScorePracticeMenu.SetActive(false);
		ScoreMatchYou.text = "0";
		ScoreMatchOpp.text = "0";
		ScoreMatchTimer.text = MatchLength.ToString("F1");
		pct = 0;
		while (pct < 1) { // Show second screen of score menu.
			ScorePracticeCanvas.alpha = Mathf.Lerp(1.0f, 0.0f, pct);
			ScoreMatchCanvas.alpha = Mathf.Lerp(0.0f, 1.0f, pct);
			yield return new WaitForSeconds(0);
			pct += Time.deltaTime * 2.0f;
		}
		ScorePracticeCanvas.alpha = 0;
		ScoreMatchCanvas.alpha = 1;
		StartCoroutine(SpawnBall(false));
		
		// Set opponent depths.
		int i = 0;
		// Only positions with an index up to TotalWeek()+1 get a generated count. Every position
		// except "ekicker" then loses 13 + 2(i-1) and is clamped at zero. For example, i=0 loses
		// 11 and i=3 loses 17.
		foreach (CivObj civobj in offenseDataOpp) {
			if (TotalWeek() + 1 >= i) {
				civobj.owned = GenerateOpponent(IsRaid);
				if (civobj.id != "ekicker") civobj.owned -= (13 + 2 * (i - 1));
			} else civobj.owned = 0;
			civobj.owned = (int)Mathf.Clamp(civobj.owned, 0, Mathf.Infinity);
			GeneratePlayer(civobj);
			i += 1;
		}
		i = 0;
		foreach (CivObj civobj in defenseDataOpp) {
			// Defense is filled only from DefenseAllowedWeek on, with the same index limit. Every
			// position, empty ones included, loses 13 + 2i before the clamp.
			if (TotalWeek() + 1 >= DefenseAllowedWeek) if (TotalWeek() + 1 >= i) civobj.owned = GenerateOpponent(IsRaid); else civobj.owned = 0; else civobj.owned = 0;
				
			civobj.owned -= (13 + 2 * i);
			if (civobj.owned > 0) {
				print(civobj.id);
				print(civobj.owned);
			}
			civobj.owned = (int)Mathf.Clamp(civobj.owned, 0, Mathf.Infinity);
			GeneratePlayer(civobj);
			i += 1;
		}
		
		// Opponent Ball
		int bi = (int)Mathf.Round((Mathf.Clamp(TotalWeek(), 0, 100) / 100.0f) * (BallTextures.Length - 1) * UnityEngine.Random.value * UnityEngine.Random.value);
		if (TotalWeek() < 3) bi = 0;
		BallMatOpp.mainTexture = BallTextures[Mathf.Clamp(bi, 0, BallTextures.Length - 1)];
		OpponentFound = true;
		CountdownMenu.SetActive(true);
		// Countdown
		for (i = 0; i < CountdownNumbers.Length; i++) {
			CountdownNumbers[i].gameObject.SetActive(true);
			RectTransform r = CountdownNumbers[i].gameObject.GetComponent<RectTransform>();
			r.localScale = Vector3.one;
			pct = 0;
			while (pct < 1) {
				float a = 2 - (pct * 2);
				Color c = CountdownNumbers[i].color;
				c.a = a;
				CountdownNumbers[i].color = c;
				r.localScale = Vector3.one * (1 + (pct * 0.5f));
				yield return new WaitForSeconds(0);
				pct += Time.deltaTime * 1f;
			}
			CountdownNumbers[i].gameObject.SetActive(false);
		}
		CountdownMenu.SetActive(false);
		StartingGame = false; // Start Game
		InGame = true;
		// Scores reset only here, after the countdown, just before InGame scoring begins.
		ScoreYou = new Super(0);
		ScoreOpp = new Super(0);
		MatchTimeRemaining = MatchLength;
		// Debug builds use a 7-second match.
		if (Debug.isDebugBuild) MatchTimeRemaining = 7;
		FirstSpawnOpp = true; // Opponent football spawn.
		StartCoroutine(RunMatch(IsRaid));
	}
	
	/// <summary>
	/// Every second, this starts a SmoothPoints coroutine with the current CalculateOffense(false)
	/// value. It never ends by itself, so it runs until it is stopped from outside.
	/// </summary>
	IEnumerator ExecuteCivOpponent() { // Opponent scoring.
		while (true) {
			StartCoroutine(SmoothPoints(false, CalculateOffense(false)));
			yield return new WaitForSeconds(1);
		}
	}
}
