/*
 * Drives the per-frame camera and touch loop and configures weather particles from a saved seed.
 * It also binds menu rows to their UI children and click actions, and formats numbers and
 * durations for display. It writes team players to Saver as "name,value" pairs joined by "~", and
 * reads them back with the same keys. SaveGame and CheckResume both stamp "PrizeTime" in
 * PlayerPrefs, and CheckResume measures time away from that stamp to grant resume cash. The cost
 * helpers read and change the owned counts in civData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.UI;
using UnityEngine.Events;


public partial class Game : MonoBehaviour {

	/// <summary>
	/// Hides both particle roots and picks rain, snow or neither from WeatherSeed. The rain test
	/// uses the raw seed, while the snow test uses its absolute value, so a seed of -120 snows.
	/// Nothing here turns either root back on.
	/// </summary>
	public virtual void SetWeather() {
		RainPart.gameObject.SetActive(false);
		SnowPart.gameObject.SetActive(false);
		// Random horizontal drifts in -1..1, read later by WindParticles.
		RainX = UnityEngine.Random.Range(-1.0f, 1.0f);
		SnowX = UnityEngine.Random.Range(-1.0f, 1.0f);

		int Seed = Saver.GetInt("WeatherSeed");

		if(Seed > 150) {
			RainDrops.Clear(); RainBounce.Clear(); RainPool.Clear();
			// Emission grows linearly above 150: a seed of 175 gives (25/50)*450+50 = 275 drops,
			// 550 bounces and 275 pools; 200 gives 500 drops.
			RainDrops.emissionRate = ((Mathf.Abs(Seed) - 150) / 50.0f) * 450 + 50;
			RainBounce.emissionRate = ((Mathf.Abs(Seed) - 150) / 50.0f) * 900 + 100;
			RainPool.emissionRate = ((Mathf.Abs(Seed) - 150) / 50.0f) * 450 + 50;
			// 175 itself is not above 175, so the wet field needs 176 or more.
			if(Mathf.Abs(Seed) > 175) Field.renderer.material = FieldRain;
			else Field.renderer.material = FieldDefault;
		} else if(Mathf.Abs(Seed) > 100) {
			SnowFlakes.Clear();
			// A seed of 130 gives (30/50)*250+50 = 200 flakes, and since 130 > 125 the field gets
			// the full snow material.
			SnowFlakes.emissionRate = ((Mathf.Abs(Seed) - 100) / 50.0f) * 250 + 50;
			if(Mathf.Abs(Seed) > 125) Field.renderer.material = FieldSnowFull;
			else Field.renderer.material = FieldSnowMedium;
		}
		else Field.renderer.material = FieldDefault;
	}


	// PARTICLE SYSTEM WIND
	public virtual IEnumerator WindParticles() {
		// Endless coroutine that re-aims live particles every 0.5 s. Rain wins when both roots are
		// active, and only x velocity changes: rain drifts in -2..2 and snow in -1..1.
		while(true) {
			if(RainPart.gameObject.activeInHierarchy) {
				// The buffer is sized to the current count; GetParticles returns how many it
				// filled, and only that many are written back.
				ParticleSystem.Particle[] particles = new ParticleSystem.Particle[RainDrops.particleCount];
				int count = RainDrops.GetParticles(particles);
				for(int i = 0; i < count; i++) particles[i].velocity = new Vector3(RainX * 2.0f, particles[i].velocity.y, particles[i].velocity.z);
				RainDrops.SetParticles(particles, count);
			} else if(SnowPart.gameObject.activeInHierarchy) {
				ParticleSystem.Particle[] particles = new ParticleSystem.Particle[SnowFlakes.particleCount];
				int count = SnowFlakes.GetParticles(particles);
				for(int i = 0; i < count; i++) particles[i].velocity = new Vector3(SnowX, particles[i].velocity.y, particles[i].velocity.z);
				SnowFlakes.SetParticles(particles, count);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}



	// Make a unit out of a number
	public static string ToUnit (int Value) { return ToUnit(Value, 2); }
	/// <summary>
	/// Finds the smallest i with Value &lt; 1000^(i+1) and truncates to hundredths of that power.
	/// For example, 12345 gives i=1, Rounded = floor(12.345*100) = 1234, output "12.34K". Below
	/// 1000 it returns the whole number. An int never passes 1000^4, so i stays at most 3 ("B").
	/// </summary>
	public static string ToUnit (int Value, int DecimalPlaces) {
		string[] Units = new string[]{ "E", "K", "M", "B", "T", "q", "Q", "s", "S", "o", "N", "d", "U", "D", "x", "y", "z", "*", "&", "^", "#", "@", "!", "w", "e", "r", "i", "p", "a", "f", "g", "h", "c", "v", "W", "E", "R", "P", "A", "F", "G", "H", "C", "V", "~", "`", ";", "k", "m", "b", "t", "n", "u", "X", "Y", "Z" };
		for(int i = 0; i < float.PositiveInfinity; i++) {
			if(Value < Mathf.Pow(1000, i + 1)) {
				var Rounded = (int)Mathf.Floor(((float)Value / Mathf.Pow(1000, i)) * 100);
				if(i == 0) { return ((float)Rounded * 0.01f).ToString("F0"); }
				else {
					// Past the end of Units the suffix would be doubled once per wrap, so it
					// repeats 2^NumTimes times.
					var NumTimes = (int)Mathf.Floor(i / (float)Units.Length);
					var NumPos = i - (NumTimes * Units.Length);
					var FinalUnit = Units[NumPos];
					for(var j = 0; j < NumTimes; j++) FinalUnit += FinalUnit;
					return ((float)Rounded * 0.01f).ToString("F" + DecimalPlaces) + FinalUnit;
				}
			}
		}
		return null;
	}


	// Convert a time value in seconds to a unit with no value over 60
	public virtual string SecondsToUnit (int Sec, bool Summary) {
		// Sec/3600 and Sec/60 are integer divisions before Floor. 3725 gives "1h2m", or "2h" in
		// summary mode because it rounds up. 125 gives "2m5s" or "3m". Anything under 60,
		// including negatives, gives e.g. "45s".
		if(Sec >= 60) {
			if(Sec >= 3600) {
				if(!Summary) { return Mathf.Floor(Sec / 3600) + "h" + Mathf.Floor((Sec / 60) % 60) + "m"; }
				else {       return Mathf.Ceil(Sec / 3600f)  + "h"; 	 }
			} else {
				if(!Summary) { return Mathf.Floor(Sec / 60) + "m" + (Sec%60) + "s"; }
				else {		 return Mathf.Ceil(Sec / 60f) + "m"; }
			}
		} return Sec + "s";
	}





	// MAIN LOOP
	public virtual void Update() {
		// MENU
		Menu.CheckButtons();

		// DEBUG //
		if(Debug.isDebugBuild) {
			// Debug-only shortcut that runs CrewAdvance(0, 1).
			if(Input.GetKeyDown("c")) StartCoroutine(CrewAdvance(0, 1));		// Fast forward time to advance players
		}

		// TOUCH PLAY
		if(Debug.isDebugBuild && (Input.touchCount > 3) && (Input.GetTouch(3).phase == TouchPhase.Began)) {
			// Debug-only: a fourth finger raises WeatherSeed by 20, which takes effect at the next
			// SetWeather call.
			Saver.Set("WeatherSeed", Saver.GetInt("WeatherSeed") + 20);
		}

		// TOUCHES //
		if(!StartingGame) {
			// Touches are ignored entirely while StartingGame is set.
			foreach(CustomTouch Tch in Menus.Touches) {
				if(Menu.Began(Tch)) {
					// LastTouchTime is only set by accepted taps. A second touch that begins in
					// the same frame sees a zero gap and is skipped, so at most one tap counts per
					// 0.05 s.
					if(Time.time - LastTouchTime <= 0.05f) continue;
					// Each accepted tap kicks a ball and bumps the saved Taps counter.
					KickBall(true);		// Throw a ball
					Saver.SetInt("Taps", Saver.GetInt("Taps") + 1);		// Increment taps

					// Check if the raycast hit a pickup
					var Ray = camera.ScreenPointToRay( new Vector3(Tch.position.x, Tch.position.y, 0) );
					var Hit = new RaycastHit();
					// Casts up to 300 units against layer 20 only. The pop sound plays for any hit
					// on that layer, even if no live pickup is near it.
					if(Physics.Raycast(Ray, out Hit, 300, 1 << 20)) {
						var NumHit = 0;
						var HitPosition = Hit.collider.gameObject.transform.position;
						PopSource.pitch = UnityEngine.Random.Range(1.0f, 1.1f);
						PopSource.Play();
						for(int i = 0; i < Pickups.Length; i++) {
							// Every live pickup within 0.5 units of the hit object is counted, not
							// just the one struck.
							if((Vector3.Distance(HitPosition, Pickups[i].transform.position) < 0.5f) && (PickupsLive[i])) {
								NumHit++;
								StartCoroutine(CountPickup(i));
							}
						}
					}

					// Set after handling, so the 0.05 s gap is measured from the last accepted
					// tap.
					LastTouchTime = Time.time;
				}
			}
		}

		// Motion noise
		Wobble.x += Time.deltaTime * 1.3f * 0.5f;
		// The horizontal phase grows at 0.65/s and the vertical at 0.5/s. After the 0.5 scale
		// below, the sway periods are about 19.3 s and 25.1 s, each with 0.05 amplitude.
		Wobble.y += Time.deltaTime * 0.5f;

		//DISTANCE
		if(DismissActive) VerticalLook = Mathf.Lerp(VerticalLook, -0.6f, Time.deltaTime * 20);
		else			  VerticalLook = Mathf.Lerp(VerticalLook, -1.75f, Time.deltaTime * 20);

		// WEATHER //
		RainPart.position = new Vector3(transform.position.x, -0.8569521f, transform.position.z + 5);
		// Both particle roots follow the camera's x and sit 5 units ahead in z. Rain stays at a
		// fixed low height and snow at height 10.
		SnowPart.position = new Vector3(transform.position.x, 10, transform.position.z + 5);

		// OFFSET FOR FIRST GAME
		if(OpponentFound) OpponentOffset = Mathf.Lerp(OpponentOffset, 0.4f * OpponentSide, Time.deltaTime);
		else 			  OpponentOffset = Mathf.Lerp(OpponentOffset, 0, Time.deltaTime);

		// Move position
		this.transform.position = new Vector3(StartingPosition.x + Mathf.Sin(Wobble.x * 0.5f) * 0.05f + OpponentOffset,
								 this.transform.position.y,
								 this.transform.position.z);
		// Rewrites only y, keeping the x set just above.
		this.transform.position = new Vector3(this.transform.position.x,
								 StartingPosition.y + Mathf.Cos(Wobble.y * 0.5f) * 0.05f,
								 this.transform.position.z);
		// OpponentOffset shifts both the camera position and its look target, so the view slides
		// sideways rather than turning.
		this.transform.LookAt(new Vector3(0 + OpponentOffset, VerticalLook, 26));		// Smoothly move look
	}











	// MENU //
	public virtual void AddButtonListener (Button Butt, UnityAction<int> Func, int i) {
		// i is this method's own parameter, so each listener keeps the value passed in its own
		// call.
		Butt.onClick.AddListener(() => Func(i));
	}





	/// <summary>
	/// Rows without a CivObj are keyed by ID.
	/// </summary>
	public virtual void AddToRowDictionary (string ID, GameObject Parent) {
		AddToRowDictionary(null, Parent, ID);
	}
	/// <summary>
	/// Object rows take their key from Obj.id, so the ID passed on is empty.
	/// </summary>
	public virtual void AddToRowDictionary (CivObj Obj, GameObject Parent) {
		AddToRowDictionary(Obj, Parent, string.Empty);
	}
	/// <summary>
	/// Builds a RowData from fixed child paths under Parent. Any path that is absent leaves its
	/// field null, and the later branches rely on which fields ended up set.
	/// </summary>
	public virtual void AddToRowDictionary (CivObj Obj, GameObject Parent, string ID) {
		Transform ObjName;
		var RowDict = new RowData();
		ObjName = null;
		RowDict.Row = Parent;
		RowDict.Obj = Obj;

		// RowImage comes from the row object itself, not from a child.
		RowDict.RowImage = (Image)Parent.GetComponent(typeof(Image));
		ObjName = Parent.transform.Find("RowDescriptionPanel/RowDescription");	if(ObjName != null) RowDict.Description = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowDescriptionPanel/RowDescriptionModifier");	if(ObjName != null) RowDict.DescriptionModifier = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowNamePanel/RowName");				if(ObjName != null) RowDict.Name = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowNamePanel/RowNameModifier"); 		if(ObjName != null) RowDict.NameModifier = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowLevelPanel"); 						if(ObjName != null) RowDict.LevelPanel = ObjName.gameObject;
		ObjName = Parent.transform.Find("RowLevelPanel/RowLevelValue"); 		if(ObjName != null) RowDict.Level = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowImage");							if(ObjName != null) RowDict.Image = (Image)ObjName.GetComponent(typeof(Image));
		ObjName = Parent.transform.Find("PurchaseButton");						if(ObjName != null) RowDict.PurchaseButton = (Button)ObjName.GetComponent(typeof(Button));
		ObjName = Parent.transform.Find("PurchaseButton/PurchaseButtonValue");	if(ObjName != null) RowDict.PurchaseValueText = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("PurchaseButton/Requirements");			if(ObjName != null) RowDict.Requirements = ObjName.gameObject;
		// The requirement arrays hold one slot each, filled only if the matching child exists.
		if(RowDict.Requirements != null) {
			RowDict.ReqAmounts = new Text[1];
			ObjName = Parent.transform.Find("PurchaseButton/Requirements/Amount");	if(ObjName != null) RowDict.ReqAmounts[0] = (Text)ObjName.GetComponent(typeof(Text));
			RowDict.ReqImages = new Image[1];
			ObjName = Parent.transform.Find("PurchaseButton/Requirements/Image");	if(ObjName != null) RowDict.ReqImages[0] = (Image)ObjName.GetComponent(typeof(Image));
		}
		ObjName = Parent.transform.Find("RowAgeTitle");								if(ObjName != null) RowDict.AgeTitle = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowAgeValue");								if(ObjName != null) RowDict.AgeValue = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowWeightTitle");							if(ObjName != null) RowDict.WeightTitle = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowWeightValue");							if(ObjName != null) RowDict.WeightValue = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowHeightTitle");							if(ObjName != null) RowDict.HeightTitle = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowHeightValue");							if(ObjName != null) RowDict.HeightValue = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowOverallTitle");								if(ObjName != null) RowDict.OverallTitle = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowOverallValue");							if(ObjName != null) RowDict.OverallValue = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowLevelTitle");							if(ObjName != null) RowDict.LevelTitle = (Text)ObjName.GetComponent(typeof(Text));
		ObjName = Parent.transform.Find("RowLevelValue");							if(ObjName != null) RowDict.LevelValue = (Text)ObjName.GetComponent(typeof(Text));
		// Only RowStars is checked. It must contain Star0 through Star5, and the row must have
		// PurchaseButton/PurchaseButtonIcon, because those lookups are used unchecked.
		ObjName = Parent.transform.Find("RowStars");
		if(ObjName != null) {
			RowDict.Stars = new Image[6];
			for(int i = 0; i < RowDict.Stars.Length; i++)
				RowDict.Stars[i] = (Image)ObjName.Find("Star" + i).GetComponent(typeof(Image));
			RowDict.PurchaseValueIcon = (Image)Parent.transform.Find("PurchaseButton/PurchaseButtonIcon").GetComponent(typeof(Image));
		}



		// Object rows show the upper-case name and "(abbreviation)". A purchase click buys one
		// unit through doPurchase(Obj, 1, false).
		if(Obj != null) {
			if(RowDict.Name != null) 		{ RowDict.Name.text = RowDict.Obj.name.ToUpper(); }
			if(RowDict.NameModifier != null) {
				RowDict.NameModifier.text = "(" + RowDict.Obj.abbreviation + ")";
			}
			if(RowDict.Image != null && RowDict.Obj.image != null) RowDict.Image.sprite = RowDict.Obj.image;
			// Japanese text gets a fixed font size of 30 on the name.
			if(Settings.Language == "Japanese" && RowDict.Name != null) RowDict.Name.fontSize = 30;
			
			if(RowDict.PurchaseButton != null) RowDict.PurchaseButton.onClick.AddListener(delegate { doPurchase(RowDict.Obj); });
			

			// In this branch the row itself must carry a Button.
			RowDict.RowButton = (Button)RowDict.Row.GetComponent(typeof(Button));
			// A row click first stores the object in Menus.Selected, then runs ShowPlayerAction
			// with this row and key.
			RowDict.RowButton.onClick.AddListener(delegate { Menus.Selected = RowDict.Obj; new ShowPlayerAction(new RowClosure { Row = RowDict, Key = ID }, this).Invoke(); });

			// Object rows are stored under the object's id, while plain rows use ID.
			Rows[(Obj.id)] = RowDict;
		} else {
			// The action is picked in a fixed order: stadium tag, then age field (signing), then
			// stars (achievement), then any purchase button (stat). A row with both an age field
			// and stars is treated as a signing row.
			if(RowDict.Row.tag == "StadiumRow") RowDict.PurchaseButton.onClick.AddListener(new PurchaseStadiumAction(this, new RowClosure { Row = RowDict, Key = ID }).Invoke);
			else if(RowDict.AgeValue != null) {
				// Signing rows must have the purchase value text and all five title texts, since
				// these are set without checks.
				RowDict.PurchaseButton.onClick.AddListener(new SignNewAction(this, new RowClosure { Row = RowDict, Key = ID }).Invoke);
				RowDict.PurchaseValueText.text = Loc.L("Sign").ToUpper();
				RowDict.AgeTitle.text = Loc.L("Age").ToUpper();
				RowDict.WeightTitle.text = Loc.L("Weight").ToUpper();
				RowDict.HeightTitle.text = Loc.L("Height").ToUpper();
				RowDict.OverallTitle.text = Loc.L("Ovr").ToUpper();
				RowDict.LevelTitle.text = Loc.L("Lv").ToUpper();
			}
			else if(RowDict.Stars != null) RowDict.PurchaseButton.onClick.AddListener(new PurchaseAchievementAction(this, new RowClosure { Row = RowDict, Key = ID }).Invoke);
			else if(RowDict.PurchaseButton != null) RowDict.PurchaseButton.onClick.AddListener(new PurchaseStatAction(this, new RowClosure { Row = RowDict, Key = ID }).Invoke);
			
			Rows[(ID)] = RowDict;
		}
	}






	// COUNTING OBJECTS
	public static int NumberOfSuperstars (bool Offense) {
		// The count starts at 0 for offense and 2 for defense, then adds one for each flagged
		// object.
		var Supers = Offense ? 0 : 2;		// Defense starts with two superstars, everyone gets them
		var DataSet = Offense ? offenseData : defenseData;

		foreach(CivObj Obj in DataSet) {
			if(Obj.superstar) Supers++;
		}
		return Supers;
	}

	












	//SAVE PIECE NOW INDVIDUAL VARIABLES TO HAVE DATA PERSISTENCE

	// SAVING & OPENING //
	public virtual void SavePieceAdd (string Name, bool Value) { SavePieceAdd(Name, Value.ToString()); }
	/// <summary>
	/// Value is stored as its ToString text; bools become "True"/"False", which bool.Parse in
	/// OpenGame reads back.
	/// </summary>
	public virtual void SavePieceAdd (string Name, float Value) {  SavePieceAdd(Name, Value.ToString()); }
	public virtual void SavePieceAdd (string Name, int Value) {    SavePieceAdd(Name, Value.ToString()); }
	/// <summary>
	/// Appends "Name,Value", putting "~" before every pair but the first: owned 3 then nameF Al
	/// gives "owned,3~nameF,Al". Neither text may contain "~" or ",", since OpenGame splits on
	/// them.
	/// </summary>
	public virtual void SavePieceAdd (string Name, string Value) {
		if(SavePiece.Length > 0) SavePiece.Append("~");
		SavePiece.Append(Name);
		SavePiece.Append(",");
		SavePiece.Append(Value);
	}

	/// <summary>
	/// Writes one string per eligible object under its id, then the progress value and a timestamp,
	/// and finally commits with Saver.Save.
	/// </summary>
	public virtual void SaveGame() {
		SaveCounter = 0;
		CivObj Obj;
		foreach(string Key in civData.Keys) {
			Obj = civData[Key];
			// A fresh builder for each object keeps pairs from leaking into the next record.
			SavePiece = new StringBuilder();
			// Only your-team offense and defense objects are written; every other entry is
			// skipped.
			if(Obj.yourTeam) {
				if(Obj.type == "offense" || Obj.type == "defense") {
					SavePieceAdd("owned", Obj.owned);
					if(Obj.type == "offense" || Obj.type == "defense") { //Type-specific save values
						SavePieceAdd("nameF", Obj.nameFirst);
						SavePieceAdd("nameL", Obj.nameLast);
						SavePieceAdd("age", Obj.age);
						SavePieceAdd("wt", Obj.weight);
						SavePieceAdd("ht", Obj.height);
						SavePieceAdd("signed", Obj.signed);
						SavePieceAdd("sup", Obj.superstar);
						// Stats are keyed stat0, stat1, and so on, in array order; OpenGame
						// expects the same count.
						for(int i = 0; i < Obj.stats.Length; i++) SavePieceAdd("stat" + i, Obj.stats[i].Value);
					}
					Saver.Set(Obj.id, SavePiece.ToString());
				}
			}
		}

		//OTHER SAVE VALUES
		Saver.Set("ProgressRemaining", ProgressRemaining);

		// Local time as text, parsed again by CheckResume.
		PlayerPrefs.SetString("PrizeTime", DateTime.Now.ToString());

		// SAVER
		Saver.Save();
	}

	public virtual void OpenGame() {
		string[] Pieces;
		Dictionary<string, string> PieceDictionary;
		CivObj Obj;
		foreach(string Key in civData.Keys) {
			Obj = civData[Key];
			// Split saved data into dictionaries
			if(Saver.Get(Obj.id) == string.Empty) { continue; }
			
			// Objects with an empty saved string are left untouched. Otherwise each "~" piece
			// becomes one key/value entry.
			Pieces = Regex.Split(Saver.Get(Obj.id), "~");
			PieceDictionary = new Dictionary<string, string>();
			for(int i = 0; i < Pieces.Length; i++) {
				var SubPieces = Regex.Split(Pieces[i], ",");
				// A repeated key keeps its last value; a piece with no "," makes SubPieces[1]
				// throw.
				PieceDictionary[SubPieces[0]] = SubPieces[1];
			}
			//Assign data values
			if(Obj.yourTeam) {
				if(Obj.type == "offense" || Obj.type == "defense") { //All CivObj in list have these properties, only keep dict index values that will be added every time.
					// Every key SaveGame writes must be present, or the lookup throws.
					Obj.owned = int.Parse(PieceDictionary["owned"]);
					if(Obj.type == "offense" || Obj.type == "defense") { //Type-specific save values
						Obj.nameFirst = PieceDictionary["nameF"];
						Obj.nameLast = PieceDictionary["nameL"];
						Obj.age = int.Parse(PieceDictionary["age"]);
						Obj.weight = int.Parse(PieceDictionary["wt"]);
						Obj.height = int.Parse(PieceDictionary["ht"]);
						Obj.signed = bool.Parse(PieceDictionary["signed"]);
						Obj.superstar = bool.Parse(PieceDictionary["sup"]);
						for(int i = 0; i < Obj.stats.Length; i++) Obj.stats[i].Value = int.Parse(PieceDictionary["stat" + i]);
					}
				}
				
			}
		}

		// Restored whether or not any objects were read.
		ProgressRemaining = Saver.GetSuper("ProgressRemaining");
	}





	// EXIT APPLICATION AND REOPEN
	public virtual void OnApplicationPause (bool pause) {
		// Runs only when the app returns from pause, not when it pauses.
		if(!pause) CheckResume();
	}

	public virtual void CheckResume() {
		var oldTime = new DateTime();
		var timeInterval = 0;
		// If the stamp is missing or unreadable, no reward is given, but the stamp is still
		// renewed below.
		if(DateTime.TryParse(PlayerPrefs.GetString("PrizeTime"), out oldTime)) {
			timeInterval = (int)DateTime.Now.Subtract(oldTime).TotalSeconds;
			// The reward starts only after more than 120 seconds away, and never in debug builds.
			if(timeInterval > 120 && !Debug.isDebugBuild) StartCoroutine(ShowResume(timeInterval));
		}
		// Restamping here means the next resume measures from this moment.
		PlayerPrefs.SetString("PrizeTime", DateTime.Now.ToString());
	}

	public virtual IEnumerator ShowResume (int Elapsed) {
		// Waits one frame, then gives nothing if a game is starting or running.
		yield return null;
		if(StartingGame || InGame) yield break;
		// Time away is capped at 600 s. For example, 300 s gives 60 * growth^(practice+1) *
		// scalar.
		var Value = Super.Pow(Menus.Tune("TuneCostGrowth"), TotalPractice() + 1) * Mathf.Clamp(Elapsed, 0, 600) * 0.2f * Menus.Tune("TuneResumeCashScalar");
		ResumeMenu.SetActive(true);
		ResumeCashValue.text = "+" + Value;
		if(Settings.Language != "English") ResumeExplanation.SetActive(false);
		AddCash(Value);

		// Exit stays disabled for 1.5 s so the popup can't be dismissed at once.
		ResumeExit.interactable = false;
		yield return new WaitForSeconds(1.5f);
		ResumeExit.interactable = true;
	}





	////////////////////
	// Math Functions //
	////////////////////

	// READ BUILDING DATA //
	public virtual bool meetsPrereqs (Req[] prereqObj) {
		// A null list means no prerequisites; otherwise each entry's owned count must reach its
		// Amount.
		if(prereqObj == null) return true;
		for(int i = 0; i < prereqObj.Length; i++) {
			if(civData[prereqObj[i].id].owned < prereqObj[i].Amount) return false;
		} return true;
	}

	public virtual float calcArithSum (float incr, int n, int m) {
		// Sums incr*k for k = n .. m-1: the count is m-n, the first term n*incr, the last
		// (m-1)*incr. For example, incr 2, n 1, m 4 gives 3*(2+6)/2 = 12, which is 2+4+6.
		return (m - n) * ( (n * incr) + ((m - 1) * incr) ) / 2;
	}


	// Costs
	public virtual int canAfford (Req[] costObj, int qty) {
		if(costObj == null) { return qty; }
		else {
			for(int i = 0; i < costObj.Length; i++) {
				// Each cost limits qty to floor(owned/Amount): owned 10 at 3 each allows 3, and
				// the smallest limit over all costs wins.
				qty = (int)Math.Min( (float)qty, Mathf.Floor((civData[costObj[i].id].owned / costObj[i].Amount)) );
			}
			return qty;
		}
	}
	/// <summary>
	/// Without a quantity, the cap is a large number, so the costs alone decide.
	/// </summary>
	public virtual int canAfford (Req[] costObj) { return canAfford(costObj, 999999999); }

	public virtual int canAfford (Req[] costObj, bool qty) { return canAfford(costObj, -1); }

	//You can add negative rewards
	public virtual int payFor (Req[] costObj, int qty) {
		// The quantity is capped at what is affordable, so payFor(cost, 1) pays nothing and
		// returns 0 when one unit costs too much.
		qty = Math.Min(qty, canAfford(costObj));
		int n;
		if(costObj != null) {
			for(int i = 0; i < costObj.Length; i++) {
				// Deducts Amount*qty from each resource: 5 each for 2 units removes 10. A negative
				// Amount adds instead.
				n = costObj[i].Amount * qty;
				civData[costObj[i].id].owned = civData[costObj[i].id].owned - n;
			}
		}
		return qty;
	}
	public virtual int payFor (Req[] costObj) { return payFor(costObj, 1); }
	public virtual int payFor (Req[] costObj, bool qty) { return payFor(costObj, -1); }

	//UNIVERSALPURCHASE //
	public virtual int canPurchase (CivObj purchaseObj, int qty) {
		// Capped by the room left under limit(): a limit of 10 with 7 owned allows 3 even if 5 are
		// asked for. This goes negative if owned already exceeds the limit.
		qty = Math.Min(qty, purchaseObj.limit() - purchaseObj.owned);
		return qty;
	}
	public virtual int canPurchase (CivObj purchaseObj) { return canPurchase(purchaseObj, 999999999); }
	public virtual int canPurchase (CivObj purchaseObj, bool qty) { return canPurchase(purchaseObj, -1); }

	/// <summary>
	/// Buys one unit with false as the third argument.
	/// </summary>
	public virtual void doPurchase (CivObj Obj) { doPurchase(Obj, 1, false); }

	/// <summary>
	/// Same as above but for num units.
	/// </summary>
	public virtual void doPurchase (CivObj purchaseObj, int num) { doPurchase(purchaseObj, num, false); }
}
