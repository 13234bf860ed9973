/*
 * Sets up the whole game scene when it starts. It builds inactive object pools and fixed skill
 * tables, then splits civData by type into resource, stat, offense and defense lists. It fills
 * each offense entry's defensiveCovers, adds opponent copies with "e"-prefixed ids, and creates
 * the UI rows stored in Rows. It then either starts a first launch or restores the saved game,
 * checks a stored challenge, and starts the play coroutines. Order matters: civData must be set up
 * and split before the rows and skill labels read it, and opponent copies are made after
 * defensiveCovers is filled so they share it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using UnityEngine.UI;

public partial class Game : MonoBehaviour {
	public void Start () {
		int i;
		GameObject row;
		CivObj opposingObj;

		Menu = GetComponent<Menus>();
		TheGame = this;
		
		TheTest ();
		
		if (Settings.Language == "Japanese") DefenseHeaderTitle.fontSize = 26;
		
		if (Settings.Quality < 5) {
			for (i = 0; i < QualityObjects.Length; i++) {
				QualityObjects[i].SetActive(false);
			}
		}
		Component[] src = AudioSourceParent.GetComponentsInChildren(typeof(AudioSource));
		MusicSources = new List<GameObject>();
		SoundSources = new List<GameObject>();
		StartCoroutine( FlashNotifications() );
		// Audio sources are split by GameObject name. Those named "MusicSource" or "BossMusic" go
		// to MusicSources and all others to SoundSources. Both lists are filled before ToggleMute
		// runs.
		for (i = 0; i < src.Length; i++) if (src[i].gameObject.name == "MusicSource" || src[i].gameObject.name == "BossMusic") MusicSources.Add(src[i].gameObject); else SoundSources.Add(src[i].gameObject);
		ToggleMute();
		StartingPosition = transform.position;
		RenderSettings.ambientLight = new Color(0.4f, 0.4f, 0.4f, 1);
		
		// Each side gets a pool of 150 balls, all created inactive under one "Ball Parent".
		// BallsOpp, BallsKicked and BallsKickedOpp take their size from Balls, so index i means
		// the same slot in all four arrays.
		Balls = new Transform[150];
		BallsOpp = new Transform[Balls.Length];
		BallsKicked = new bool[Balls.Length];
		BallsKickedOpp = new bool[Balls.Length];
		var ballParent = new GameObject("Ball Parent");
		for (i = 0; i < Balls.Length; i++) {
			Balls[i] = ((GameObject)GameObject.Instantiate(Ball.gameObject)).transform;
			Balls[i].gameObject.renderer.material = BallMat;
			BallsOpp[i] = ((GameObject)GameObject.Instantiate(Ball.gameObject)).transform;
			BallsOpp[i].gameObject.renderer.material = BallMatOpp;
			Balls[i].gameObject.SetActive(false);
			BallsOpp[i].gameObject.SetActive(false);
			BallsOpp[i].name = "BallOpp";
			Balls[i].transform.parent = ballParent.transform;
			BallsOpp[i].transform.parent = ballParent.transform;
		}
		SkillDates = new DateTime[SkillSprites.Length];
		// There are 100 cash pickups, created inactive. PickupValues and PickupsLive share their
		// indexes.
		Pickups = new GameObject[100];
		PickupValues = new Super[Pickups.Length];
		GameObject cashParent = new GameObject("Cash Parent");
		for (i = 0; i < Pickups.Length; i++) {
			Pickups[i] = (GameObject)GameObject.Instantiate(Cash);
			Pickups[i].SetActive(false);
			Pickups[i].transform.parent = cashParent.transform;
		}
		PickupsLive = new bool[Pickups.Length];
		
		// The template Ball is only made inert after the pools are cloned. Instantiate copies the
		// current state, so the clones keep whatever physics setup the template had before this
		// point.
		Ball.gameObject.SetActive(false);
		Ball.rigidbody.useGravity = false;
		Ball.rigidbody.isKinematic = true;
		Ball.collider.enabled = false;
		
		// These are parallel per-skill tables sized by SkillSprites.Length. Indexes 0 to 7 are
		// written directly, so SkillSprites needs at least 8 entries or these assignments throw.
		// Cooldowns are passed to SecondsToUnit below, so they are read as seconds, for example
		// 600 for skill 0. Skills 6 and 7 have a duration of 0.
		SkillAmounts = new int[SkillSprites.Length];
		SkillDurations = new int[SkillSprites.Length];
		SkillCooldowns = new int[SkillSprites.Length];
		SkillActive = new bool[SkillSprites.Length];
		SkillReqs = new Req[SkillSprites.Length];
		SkillAmounts[0] = 10;
		SkillDurations[0] = 20;
		SkillCooldowns[0] = 600;
		SkillReqs[0] = new Req("kicker", 1);
		SkillAmounts[1] = 200;
		SkillDurations[1] = 30;
		SkillCooldowns[1] = 1200;
		SkillReqs[1] = new Req("kicker", 50);
		SkillAmounts[2] = 100;
		SkillDurations[2] = 20;
		SkillCooldowns[2] = 1200;
		SkillReqs[2] = new Req("kicker", 200);
		
		SkillAmounts[3] = 100;
		SkillDurations[3] = 20;
		SkillCooldowns[3] = 600;
		SkillReqs[3] = new Req("quarterback", 250);
		SkillAmounts[4] = 10;
		SkillDurations[4] = 20;
		SkillCooldowns[4] = 900;
		SkillReqs[4] = new Req("quarterback", 400);
		SkillAmounts[5] = 10;
		SkillDurations[5] = 20;
		SkillCooldowns[5] = 600;
		SkillReqs[5] = new Req("widecornerback", 500);
		
		SkillAmounts[6] = 100;
		SkillDurations[6] = 0;
		SkillCooldowns[6] = 3600;
		SkillReqs[6] = new Req("kicker", 600);
		
		SkillAmounts[7] = 100;
		SkillDurations[7] = 0;
		SkillCooldowns[7] = 7200;
		SkillReqs[7] = new Req("kicker", 800);
		
		for (i = 0; i < SkillSprites.Length; i++) {
			// In debug builds every skill's required level is set to 0, and the requirement label
			// below then shows level 0. SkillRows, SkillImages, SkillRowTitles and
			// SkillRowCooldowns must each have at least SkillSprites.Length entries.
			if (Debug.isDebugBuild) SkillReqs[i].Amount = 0;
			AddButtonListener(SkillRows[i], UseSkillButtonReceiver, i);
			SkillImages[i].sprite = SkillSprites[i];
			SkillRowTitles[i].text = Loc.L("SkillTitle" + i).ToUpper();
			SkillRowCooldowns[i].text = SecondsToUnit(SkillCooldowns[i], true);
		}
		// The doubler flag is cleared in saved data on every start, whatever state was stored.
		Saver.Set("SkillDoublerActive", false);
		
		// civData must be built and localized here, because everything below reads its entries.
		SetupCivData ();
		LocalizeCivData ();
		
		resourceData = new List<CivObj>();
		statData = new List<CivObj>();
		offenseData = new List<CivObj>();
		defenseData = new List<CivObj>();
		offenseDataOpp = new List<CivObj>();
		defenseDataOpp = new List<CivObj>();
		
		string offenseKey = null;
		// Each entry is sorted by its type string, and types other than the four checked join no
		// list. A defense entry looks for a non-defense entry with the same name and copies that
		// entry's UnlockIndex. It also keeps that key for the icon fallback below. offenseKey is
		// reset first so that an unmatched defense entry cannot reuse an earlier match.
		foreach (var code in civData.Keys) {
			if (civData[code].type == "resource") {
				resourceData.Add(civData[code]);
			} else if (civData[code].type == "stat") {
				statData.Add(civData[code]);
			} else if (civData[code].type == "offense") {
				offenseData.Add(civData[code]);
			} else if (civData[code].type == "defense") {
				offenseKey = null;
				foreach (var offenseCheck in civData.Keys) {
					if (civData[offenseCheck].name == civData[code].name && civData[offenseCheck].type != "defense") {
						civData[code].UnlockIndex = civData[offenseCheck].UnlockIndex;
						offenseKey = offenseCheck;
						break;
					}
				}
				
				defenseData.Add(civData[code]);
			}
			
			// The icon is loaded by type plus id, such as "defense" plus the id. If no such sprite
			// exists, a defense entry uses the icon of its matching offense entry.
			if (null == civData[code].image) {
				Sprite icon = (Sprite)Resources.Load(civData[code].type + civData[code].id, typeof(Sprite));
				if (icon != null) {
					civData[code].image = icon;
				} else if (civData[code].type == "defense" && offenseKey != null) {
					civData[code].image = (Sprite)Resources.Load("offense" + civData[offenseKey].id, typeof(Sprite));
				}
			}
		}
		
		// This inverts offensiveCovers. For each offense entry it collects the ids of every
		// defense entry that lists it. For example, if defense d1 covers [o1, o2] and d2 covers
		// [o1], then o1 gets [d1, d2] and o2 gets [d1]. A repeated id in one list adds that
		// defense twice. An offense entry that nobody covers keeps its existing defensiveCovers
		// rather than getting an empty array.
		for (var ci1 = 0; ci1 < offenseData.Count; ci1++) {
			List<string> stringList = new List<string>();
			for (var ci2 = 0; ci2 < defenseData.Count; ci2++) {
				if (defenseData[ci2].offensiveCovers != null) {
					for (i = 0; i < defenseData[ci2].offensiveCovers.Length; i++) {
						if (defenseData[ci2].offensiveCovers[i] == offenseData[ci1].id) {
							stringList.Add(defenseData[ci2].id);
						}
					}
				}
			}
			if (stringList.Count > 0) {
				offenseData[ci1].defensiveCovers = new string[stringList.Count];
				for (i = 0; i < stringList.Count; i++) {
					offenseData[ci1].defensiveCovers[i] = stringList[i];
				}
			}
		}
		
		OffensePositionIndex = 0;
		DefensePositionIndex = 0;
		
		// Each opponent copy gets the id "e" plus the original id, for example "kicker" becomes
		// "ekicker". defensiveCovers is the same array object as the original's, so it holds
		// un-prefixed ids. Each stat is rebuilt from its id alone, so no other stat values carry
		// over. Writing to civData here is allowed because the enumeration over its keys has
		// already finished.
		foreach (var offenseObj in offenseData) {
			opposingObj = new CivObj("Offense");
			opposingObj.yourTeam = false;
			opposingObj.id = "e" + offenseObj.id;
			opposingObj.subType = offenseObj.subType;
			opposingObj.defensiveCovers = offenseObj.defensiveCovers;
			opposingObj.weightRange = offenseObj.weightRange;
			opposingObj.heightRange = offenseObj.heightRange;
			opposingObj.stats = new Stat[offenseObj.stats.Length];
			for (i = 0; i < offenseObj.stats.Length; i++) {
				opposingObj.stats[i] = new Stat(offenseObj.stats[i].id);
			}
			offenseDataOpp.Add(opposingObj);
			civData[opposingObj.id] = opposingObj;
		}
		
		foreach (var defenseObj in defenseData) {
			opposingObj = new CivObj("Defense");
			opposingObj.yourTeam = false;
			opposingObj.id = "e" + defenseObj.id;
			opposingObj.subType = defenseObj.subType;
			opposingObj.offensiveCovers = defenseObj.offensiveCovers;
			opposingObj.weightRange = defenseObj.weightRange;
			opposingObj.heightRange = defenseObj.heightRange;
			opposingObj.stats = new Stat[defenseObj.stats.Length];
			for (i = 0; i < defenseObj.stats.Length; i++) {
				opposingObj.stats[i] = new Stat(defenseObj.stats[i].id);
			}
			defenseDataOpp.Add(opposingObj);
			civData[opposingObj.id] = opposingObj;
		}
		
		// Rows maps keys to RowData for every UI list. Offense and defense rows are added through
		// the CivObj overload, and the other lists use string keys such as "PlayerRow0".
		Rows = new Dictionary<string, RowData>();
		foreach (var rowObj in offenseData) {
			row = (GameObject)GameObject.Instantiate(RowPrefab);
			row.transform.parent = OffenseScroll.transform;
			AddToRowDictionary(rowObj, row);
		}
		
		foreach (var rowObj in defenseData) {
			row = (GameObject)GameObject.Instantiate(RowPrefab);
			row.transform.parent = DefenseScroll.transform;
			AddToRowDictionary(rowObj, row);
		}
		
		for (i = 0; i < 7; i++) {
			row = (GameObject)GameObject.Instantiate(RowPlayerPrefab);
			row.transform.SetParent(PlayerStatsParent.transform);
			AddToRowDictionary("PlayerRow" + i, row);
		}
		
		for (i = 0; i < NumberOfSignRows; i++) {
			row = (GameObject)GameObject.Instantiate(RowSignPrefab);
			row.transform.SetParent(PlayerSignParent.transform);
			AddToRowDictionary("SignRow" + i, row);
		}
		
		// The first NumberOfStadiumUpgrades rows are stadium upgrades, and each row after them is
		// one per BallTextures entry. For example, with 5 upgrades, i = 7 is ball index 2 and
		// loads "StadiumBall2". In languages other than English, every ball row's name is blanked.
		// In English, ball indexes above 11 keep the prefab text.
		for (i = 0; i < NumberOfStadiumUpgrades + BallTextures.Length; i++) {
			row = (GameObject)GameObject.Instantiate(RowStadiumPrefab);
			row.transform.SetParent(StadiumRowParent.transform);
			AddToRowDictionary("StadiumRow" + i, row);
			RowData rowData = Rows["StadiumRow" + i];
			if (i < NumberOfStadiumUpgrades) {
				rowData.Image.sprite = (Sprite)Resources.Load("Stadium" + i, typeof(Sprite));
				rowData.Name.text = Loc.L("Stadium" + i).ToUpper();
				
				rowData.ReqImages[0].sprite = RowCashIcon;
			} else {
				rowData.Image.sprite = (Sprite)Resources.Load("StadiumBall" + (i-NumberOfStadiumUpgrades), typeof(Sprite));
				if (Settings.Language != "English") rowData.Name.text = string.Empty;
				else if (i-NumberOfStadiumUpgrades == 0) rowData.Name.text = "STANDARD PUCK";
				else if (i-NumberOfStadiumUpgrades == 1) rowData.Name.text = "ROOKIE GREEN PUCK";
				else if (i-NumberOfStadiumUpgrades == 2) rowData.Name.text = "ROOKIE PURPLE PUCK";
				else if (i-NumberOfStadiumUpgrades == 3) rowData.Name.text = "ROOKIE BLUE PUCK";
				else if (i-NumberOfStadiumUpgrades == 4) rowData.Name.text = "ROOKIE CYAN PUCK";
				else if (i-NumberOfStadiumUpgrades == 5) rowData.Name.text = "ROOKIE SILVER PUCK";
				else if (i-NumberOfStadiumUpgrades == 6) rowData.Name.text = "VETERAN GREEN PUCK";
				else if (i-NumberOfStadiumUpgrades == 7) rowData.Name.text = "VETERAN PURPLE PUCK";
				else if (i-NumberOfStadiumUpgrades == 8) rowData.Name.text = "VETERAN BLUE PUCK";
				else if (i-NumberOfStadiumUpgrades == 9) rowData.Name.text = "VETERAN CYAN PUCK";
				else if (i-NumberOfStadiumUpgrades == 10) rowData.Name.text = "VETERAN SILVER PUCK";
				else if (i-NumberOfStadiumUpgrades == 11) rowData.Name.text = Loc.L("Golden Puck").ToUpper();
				
				rowData.ReqImages[0].sprite = RowCashIcon;
			}
		}
		
		// Each suffix holds an _XXX_ placeholder. English uses a full phrase, while other
		// languages put the placeholder before a localized word. Every entry is marked as seen
		// when its row is created.
		AchievementsSuffixes = new string[9];
		AchievementsSeen = new bool[AchievementsSuffixes.Length];
		
		if (Settings.Language == "English") AchievementsSuffixes[0] = "Earn _XXX_ cash"; else AchievementsSuffixes[0] = "_XXX_ " + Loc.L("Currency");
		if (Settings.Language == "English") AchievementsSuffixes[1] = "Win _XXX_ matches"; else AchievementsSuffixes[1] = "_XXX_ " + Loc.L("Wins");
		if (Settings.Language == "English") AchievementsSuffixes[2] = "Win _XXX_ championships"; else AchievementsSuffixes[2] = "_XXX_ " + Loc.L("Championships");
		if (Settings.Language == "English") AchievementsSuffixes[3] = "Reach _XXX_ PPS"; else AchievementsSuffixes[3] = "_XXX_ " + Loc.L("PPS");
		if (Settings.Language == "English") AchievementsSuffixes[4] = "Reach _XXX_ PPT"; else AchievementsSuffixes[4] = "_XXX_ " + Loc.L("PTS");
		if (Settings.Language == "English") AchievementsSuffixes[5] = "Tap _XXX_ times"; else AchievementsSuffixes[5] = "_XXX_ " + Loc.L("Taps");
		if (Settings.Language == "English") AchievementsSuffixes[6] = "Level up _XXX_ players"; else AchievementsSuffixes[6] = "_XXX_ " + Loc.L("Lv");
		if (Settings.Language == "English") AchievementsSuffixes[7] = "Watch _XXX_ videos"; else AchievementsSuffixes[7] = "_XXX_ " + Loc.L("Videos");
		if (Settings.Language == "English") AchievementsSuffixes[8] = "Run _XXX_ plays"; else AchievementsSuffixes[8] = "_XXX_ " + Loc.L("Plays");
		
		for (i = 0; i < AchievementsSuffixes.Length; i++) {
			row = (GameObject)GameObject.Instantiate(RowAchievementsPrefab);
			row.transform.SetParent(AchievementsRowParent.transform);
			AddToRowDictionary("AchievementsRow" + i, row);
			AchievementsSeen[i] = true;
			Rows["AchievementsRow" + i].Image.sprite = (Sprite)Resources.Load("Achievements" + i, typeof(Sprite));
		}
		
		// Rows parented into the UI can pick up odd scale or depth. Scale is reset to one and
		// local z to 0 before each row is shown.
		foreach (var key in Rows.Keys) {
			Rows[key].Row.GetComponent<RectTransform>().localScale = Vector3.one;
			Vector3 rowPosition = Rows[key].Row.GetComponent<RectTransform>().localPosition;
			rowPosition.z = 0;
			Rows[key].Row.GetComponent<RectTransform>().localPosition = rowPosition;
			Rows[key].Row.SetActive(true);
		}
		
		// PlusesMenu's children are cached into three parallel arrays in child order, and then
		// each child is hidden. The menu itself stays active, so the children can be switched on
		// one at a time later.
		PlusesMenu.SetActive(true);
		Pluses = new Text[PlusesMenu.transform.childCount];
		PlusGradients = new Gradienta[PlusesMenu.transform.childCount];
		PlusRects = new RectTransform[PlusesMenu.transform.childCount];
		i = 0;
		foreach (Transform child in PlusesMenu.transform) {
			Pluses[i] = child.gameObject.GetComponent<Text>();
			PlusRects[i] = child.gameObject.GetComponent<RectTransform>();
			PlusGradients[i] = child.gameObject.GetComponent<Gradienta>();
			child.gameObject.SetActive(false);
			i++;
		}
		
		// There are seven retired-champion rows. Row 0 reuses the existing ChampionRetiredRow, and
		// rows 1 to 6 are clones placed as its siblings with scale and z normalized. The Find
		// paths must exist in the row, or GetComponent is called on null.
		ChampionRetiredRows = new GameObject[7];
		ChampionRetiredRowNamesFirst = new Text[ChampionRetiredRows.Length];
		ChampionRetiredRowNamesLast = new Text[ChampionRetiredRows.Length];
		ChampionRetiredRowPositions = new Text[ChampionRetiredRows.Length];
		
		for (i = 0; i < ChampionRetiredRowNamesFirst.Length; i++) {
			Transform retiredRow;
			if (i == 0) retiredRow = ChampionRetiredRow.transform;
			else {
				retiredRow = GameObject.Instantiate(ChampionRetiredRow).transform;
				retiredRow.SetParent(ChampionRetiredRow.transform.parent);
				retiredRow.localScale = Vector3.one;
				Vector3 retiredRowPosition = retiredRow.localPosition;
				retiredRowPosition.z = 0;
				retiredRow.localPosition = retiredRowPosition;
			}
			ChampionRetiredRows[i] = retiredRow.gameObject;
			ChampionRetiredRowNamesFirst[i] = retiredRow.Find("ChampionRetiredNamePanel/ChampionRetiredNameFirst").GetComponent<Text>();
			ChampionRetiredRowNamesLast[i] = retiredRow.Find("ChampionRetiredNamePanel/ChampionRetiredNameLast").GetComponent<Text>();
			ChampionRetiredRowPositions[i] = retiredRow.Find("ChampionRetiredPosition").GetComponent<Text>();
		}
		// Each label combines the abbreviation of the civData entry named by the requirement id
		// with the level. Every SkillReqs id must therefore be a civData key, and
		// SkillRowRequirements must not be longer than SkillReqs.
		for (i = 0; i < SkillRowRequirements.Length; i++) SkillRowRequirements[i].text = civData[SkillReqs[i].id].abbreviation + " - " + Loc.L("Lv").ToUpper() + " " + SkillReqs[i].Amount;
		
		ScoreDots = new Image[ScoreDotsParent.transform.childCount];
		i = 0;
		foreach (Transform child in ScoreDotsParent.transform) {
			ScoreDots[i] = child.gameObject.GetComponent<Image>();
			i++;
		}
		
		ScorePracticeBoxCanvases = new CanvasGroup[ScorePracticeBoxes.Length];
		for (i = 0; i < ScorePracticeBoxCanvases.Length; i++) ScorePracticeBoxCanvases[i] = ScorePracticeBoxes[i].gameObject.GetComponent<CanvasGroup>();
		
		// The loop is bounded by StoreIAPTitles.Length, but it writes StoreIAPDescriptions and
		// reads App.IAPProducts, so both need at least that many entries.
		for (i = 0; i < StoreIAPTitles.Length; i++) StoreIAPDescriptions[i].text = App.IAPProducts[i].DescriptionLocalized().ToUpper();
		
		StoreSaleBanner.transform.parent.gameObject.SetActive(false);
		// The tuned payout is rounded, for example 24.6 shows as "+25". The same text is reused
		// for the two social rows.
		StoreRateTitle.text = "+" + Mathf.Round(Menus.Tune("TuneStoreActionPayout"));
		StoreFacebookTitle.text = StoreRateTitle.text;
		StoreTwitterTitle.text = StoreRateTitle.text;
		StoreVideoRow.SetActive(false);
		
		EquipBall(Saver.GetInt("BallEquipped"));
		
		// Debug builds force week 7 of year 1 and add 400 currency on every start.
		if (Debug.isDebugBuild) { Saver.SetInt("SeasonWeek", 7); Saver.SetInt("SeasonYear", 1); AddCurrency( 400 ); }
		// Server time is synced once the next week reaches one before PlaysAllowedWeek. For
		// example, with PlaysAllowedWeek 10 and TotalWeek 8, 9 >= 9 sets it to true.
		if (TotalWeek()+1 >= (PlaysAllowedWeek-1)) Menus.SyncServerTime = true; else Menus.SyncServerTime = false;
		
		SetWeather();
		StartCoroutine(WindParticles());
		
		// On first launch the season starts at week 1, practice 1. Every civData entry, including
		// the "e" opponent entries, is initialized with 0. A kicker is then generated and the game
		// is saved before the flag could be lost. Later launches restore the save instead.
		if (!Saver.GetBoolean("LaunchedBefore")) {
			Saver.SetInt("SeasonWeek", 1);
			Saver.SetInt("SeasonPractice", 1);
			ProgressRemaining = PracticeLength();
			
			foreach (var key in civData.Keys) {
				civData[key].init.Invoke(0);
			}
			
			GeneratePlayer( civData["kicker"] );
			Menu.Login();
			Saver.Set("LaunchedBefore", true);
			SaveGame();
		} else {
			OpenGame();
			Tutorial(0);
			CheckResume();
			Menu.FirstAd();
		}
		
		// The rate row is hidden once rated. The social rows show one at a time: the first until
		// its follow flag is set, then the second, then neither once the second flag is set.
		if (Saver.GetBoolean("HasRated2")) StoreRowRate.SetActive(false);
		StoreRowFacebook.SetActive(true);
		StoreRowTwitter.SetActive(false);
		if (Saver.GetBoolean("FacebookFollow")) {
			StoreRowFacebook.SetActive(false);
			StoreRowTwitter.SetActive(true);
		}
		if (Saver.GetBoolean("TwitterFollow")) {
			StoreRowFacebook.SetActive(false);
			StoreRowTwitter.SetActive(false);
		}
		if (Settings.Language == "English") {
			StoreRateDescription.text = "RATE " + App.Name.ToUpper();
			StoreFacebookDescription.text = Loc.L("LIKE US ON FACEBOOK").ToUpper();
			StoreTwitterDescription.text = Loc.L("FOLLOW US ON TWITTER").ToUpper();
		}
		
		AddCurrency(0);
		AddWeekly(0);
		AddCareer(0);
		CrewStart();
		AddCash(new Super(0f));
		
		// A stored challenge must split on the backtick into exactly 5 parts, or it is discarded.
		// If its time has not yet come, nothing is reset and the data stays for a later start.
		// Once the time has passed, an English player 600 or more seconds late is told it was
		// missed. Otherwise it counts as on time, which covers every language other than English
		// whatever the delay. In both cases the stored challenge is reset.
		bool raidOnTime = false;
		string raidData = Saver.Get("NextRaidData");
		if (Saver.Get("NextRaidData") != string.Empty) {
			string[] raidParts = Regex.Split(Saver.Get("NextRaidData"), "`");
			if (raidParts.Length == 5) {
				if (DateTime.Now.Subtract(Saver.GetDate("NextRaidTime")).TotalSeconds > 0) {
					if (Settings.Language == "English" && DateTime.Now.Subtract(Saver.GetDate("NextRaidTime")).TotalSeconds >= 600) {
						Menu.Popup("You arrived late and missed the challenge!");
					} else {
						raidData = Saver.Get("NextRaidData");
						raidOnTime = true;
						print("IdleRaidOnTime");
					}
					ResetAsyncRaid();
				}
			} else ResetAsyncRaid();
		}
		
		// An on-time challenge opens the versus screen in challenge colours and starts the match
		// with the stored data. Otherwise only a normal session starts.
		if (raidOnTime) {
			StartCoroutine(NewSession(false));
			StartCoroutine(Menu.FadeAudio(MusicSource, 0, 0.2f));
			VersusMenu.SetActive(true);
			VersusMatchup.SetActive(true);
			VersusLoading.gameObject.SetActive(false);
			VersusPlayoffs.SetActive(false);
			VersusWeek.text = Loc.L("Challenge").ToUpper();
			Color challengeColor = new Color(0.38f, 0.56f, 0.86f);
			VersusWeek.gameObject.SendMessage("GradientColor", challengeColor);
			VersusLoadingTitle.color = Color.Lerp(challengeColor, Color.white, 0.5f);
			VersusLoadingMatches.color = VersusLoadingTitle.color;
			VersusCanvas.alpha = 1;
			StartingGame = true;
			ScoreRematch.gameObject.SetActive(false);
			StartCoroutine(StartMatch(raidData, true));
		} else StartCoroutine(NewSession(false));
		
		PaneSelect( "Offense" );
		PlayerMenu.SetActive(false);
		// The ongoing loops start last, after the saved state and session setup are in place.
		StartCoroutine(Tick());
		StartCoroutine(QuarterTick());
		StartCoroutine(SpawnBall( true ));
		
		// Both arguments are int literals, so the int overload of Range is used, with the maximum
		// excluded. Each offset is therefore a whole number from 0 to 999.
		Wobble = new Vector2( UnityEngine.Random.Range(0, 1000), UnityEngine.Random.Range(0, 1000) );
	}
}
