/*
 * Keeps the static tune table and routes UI buttons and fields to Game.TheGame, remembering the
 * last forwarded name for Begins and Trim. Shows popups one at a time from a queue, and holds an
 * offset from the device clock to the server's for ServerTime. The ad, billing and game-services
 * wrappers turn their callbacks into calls on Game.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using Services;

// The menu manager beside Game: tunes, button and field routing, popups, the name prompt, server
// time, and the ad, billing, game-services and link calls.
public class Menus : MonoBehaviour {

	//Scene parts
	public GameObject PopupObject;
	public Text PopupText;
	public GameObject PopupNo;
	// One per popup kind: 0 plain, 1 connection error, 2 tutorial
	public GameObject[] PopupIcons;
	public GameObject LoginMenu;
	public InputField LoginInput;
	public AudioSource TapSource;

	[NonSerialized]
	public static GameObject PopupMenu;
	[NonSerialized]
	public static List<CustomTouch> Touches = new List<CustomTouch>();
	[NonSerialized]
	public static CivObj Selected;
	[NonSerialized]
	public static bool SyncServerTime;
	[NonSerialized]
	public static bool ServerTimeSynced;
	// Marks a date as unset: an unset DateTime holds the same value.
	public static readonly DateTime DefaultDate = new DateTime();
	[NonSerialized]
	public AudioClip TapSound;

	static Dictionary<string, object> Tunes = new Dictionary<string, object>();
	string Pressed = string.Empty;
	Action<bool> PopupAnswer;
	Queue<Action> PopupsWaiting = new Queue<Action>();
	/// <summary>
	/// Syncing blocks a second SyncTime while one is running, and it stays set through the
	/// ten-second wait after a failure.
	/// </summary>
	bool Syncing;
	TimeSpan ServerOffset;

	public void Awake () {
		PopupMenu = PopupObject;
		PopupMenu.SetActive(false);
		LoginMenu.SetActive(false);
		// The friend code the profile shows: made once from the device id and kept in the save
		if (Saver.Get("code") == string.Empty) Saver.Set("code", Settings.DeviceID.Substring(0, 8).ToUpper());
		// Expects a Game component on the same object.
		GetComponent<Game>().InitializeTune();
	}

	public void Update () {
		// Because a failed sync holds Syncing for ten seconds, Update retries at most about every
		// ten seconds until ServerTimeSynced is set.
		if (SyncServerTime && !ServerTimeSynced && !Syncing) StartCoroutine(SyncTime(false));
	}

	//
	//	TUNES
	public static void TuneAdd (string Key, object Value) { Tunes[Key] = Value; }
	/// <summary>
	/// Values are converted with the invariant culture, so a stored "0.5" reads as 0.5 under any
	/// device locale. A key that was never added throws KeyNotFoundException.
	/// </summary>
	public static float Tune (string Key) { return Convert.ToSingle(Tunes[Key], CultureInfo.InvariantCulture); }
	public static string TuneString (string Key) { return Convert.ToString(Tunes[Key], CultureInfo.InvariantCulture); }

	//
	//	BUTTONS AND FIELDS
	public void ButtonPressed (string Name) {
		if (TapSound != null) {
			TapSource.clip = TapSound;
			TapSource.Play();
		}
		if (Name == "PopupYes") ClosePopup(true);
		else if (Name == "PopupNo") ClosePopup(false);
		else if (Name == "LoginSubmit") {
			// Letters and digits stay, and runs of spaces shrink to one with leading spaces
			// dropped: "  Jo  hn! " becomes "Jo hn ", then "Jo hn" after Trim. A blank result
			// leaves the prompt open.
			string Typed = KeyboardLetNumSpace(LoginInput.text).Trim();
			if (Typed == string.Empty) return;
			PlayerName = Typed;
			LoginMenu.SetActive(false);
			Game.TheGame.LoginSubmitted();
		} else {
			Pressed = Name;
			Game.TheGame.ButtonWasPressed(Name);
		}
	}

	public void InputChanged (string Name) { Game.TheGame.InputFieldChanged(Name); }

	/// <summary>
	/// Pressed changes only for buttons forwarded to Game, so popup and login buttons leave Begins
	/// and Trim reading the earlier name.
	/// </summary>
	public bool Begins (string Prefix) { return Pressed.StartsWith(Prefix); }

	// The number that ends the pressed button's name: CrewOutTab1 gives 1.
	public int Trim () { return int.Parse(Regex.Match(Pressed, "[0-9]+$").Value); }

	/// <summary>
	/// char.IsLetterOrDigit accepts any Unicode letter or digit, so "é" is kept, while "A-1 b"
	/// gives "A1b".
	/// </summary>
	public string KeyboardLetNum (string Text) {
		string Kept = string.Empty;
		foreach (char C in Text) if (char.IsLetterOrDigit(C)) Kept += C;
		return Kept;
	}

	public string KeyboardLetNumSpace (string Text) {
		string Kept = string.Empty;
		foreach (char C in Text) if (char.IsLetterOrDigit(C) || (C == ' ' && Kept != string.Empty && !Kept.EndsWith(" "))) Kept += C;
		return Kept;
	}

	//
	//	TOUCHES
	public void CheckButtons () {
		// Touches is rebuilt from scratch on each call, so it holds only the current frame's
		// touches.
		Touches.Clear();
		for (int i = 0; i < Input.touchCount; i++) {
			Touch Tch = Input.GetTouch(i);
			Touches.Add(new CustomTouch { position = Tch.position, phase = Tch.phase });
		}
	}

	public bool Began (CustomTouch Tch) { return Tch.phase == TouchPhase.Began; }

	//
	//	POPUPS
	// One shows at a time; the others wait their turn. Kind picks the icon.
	public void Popup (string Text) { Popup(Text, null, 0); }
	public void Popup (string Text, int Kind) { Popup(Text, null, Kind); }
	public void Popup (string Text, Action<bool> Callback) { Popup(Text, Callback, 0); }
	/// <summary>
	/// While a popup is open, the call is queued as a closure with the same arguments. The No
	/// button shows only when there is a callback, and a Kind outside PopupIcons lights no icon.
	/// </summary>
	public void Popup (string Text, Action<bool> Callback, int Kind) {
		if (PopupMenu.activeSelf) {
			PopupsWaiting.Enqueue(delegate { Popup(Text, Callback, Kind); });
			return;
		}
		PopupAnswer = Callback;
		PopupText.text = Text;
		PopupNo.SetActive(Callback != null);
		for (int i = 0; i < PopupIcons.Length; i++) PopupIcons[i].SetActive(i == Kind);
		PopupMenu.SetActive(true);
	}

	/// <summary>
	/// The callback is taken and cleared before the next queued popup opens, since opening that
	/// popup overwrites PopupAnswer. Because that popup opens first, any popup the callback
	/// requests queues behind it.
	/// </summary>
	void ClosePopup (bool Yes) {
		Action<bool> Callback = PopupAnswer;
		PopupAnswer = null;
		PopupMenu.SetActive(false);
		if (PopupsWaiting.Count > 0) PopupsWaiting.Dequeue()();
		if (Callback != null) Callback(Yes);
	}

	//
	//	PLAYER NAME
	public static string PlayerName {
		get { return Saver.Get("PlayerName"); }
		// Every change is saved at once.
		set { Saver.Set("PlayerName", value); Saver.Save(); }
	}

	public void Login () {
		LoginInput.text = PlayerName;
		LoginMenu.SetActive(true);
	}

	//
	//	SERVER TIME
	public DateTime ServerTime () { return DateTime.Now + ServerOffset; }

	// The server answers its Unix time in whole seconds. Force syncs again when already synced.
	public IEnumerator SyncTime (bool Force) {
		// A call made while a sync is running ends at once, and so does any call after a
		// successful sync unless Force is set.
		if (Syncing || (ServerTimeSynced && !Force)) yield break;
		Syncing = true;
		WWW Call = new WWW("https://game-server.example/System/HockeyClicker/ServerTime.php");
		yield return Call;
		long Seconds;
		if (String.IsNullOrEmpty(Call.error) && long.TryParse(Call.text.Trim(), out Seconds)) {
			// The offset is server UTC minus device UTC, and ServerTime adds it to local time. A
			// server 100 seconds ahead therefore puts ServerTime 100 seconds past the local clock;
			// before any sync the offset is zero.
			ServerOffset = DateTimeOffset.FromUnixTimeSeconds(Seconds).UtcDateTime - DateTime.UtcNow;
			ServerTimeSynced = true;
		} else yield return new WaitForSeconds(10);
		Syncing = false;
	}

	//
	//	TEXT
	public static string Hash (string Text) {
		// Returns the MD5 of the UTF-8 bytes as 32 lowercase hex characters.
		using (MD5 Digest = MD5.Create()) return Convert.ToHexString(Digest.ComputeHash(Encoding.UTF8.GetBytes(Text))).ToLowerInvariant();
	}
	/// <summary>
	/// EscapeDataString percent-encodes reserved characters, and spaces become %20.
	/// </summary>
	public static string NEscapeURL (string Text) { return Uri.EscapeDataString(Text); }
	public static string NUnEscapeURL (string Text) { return Uri.UnescapeDataString(Text); }

	//
	//	AUDIO
	// Moves the volume to Volume over Speed seconds.
	public IEnumerator FadeAudio (AudioSource Source, float Volume, float Speed) {
		float From = Source.volume;
		// t steps by deltaTime/Speed, so Speed 2 at 20 frames a second takes 40 frames. The loop
		// stops short of 1, so the last line sets the exact target.
		for (float t = 0; t < 1; t += Time.deltaTime / Speed) {
			Source.volume = Mathf.Lerp(From, Volume, t);
			yield return null;
		}
		Source.volume = Volume;
	}

	//
	//	SCORES AND ACHIEVEMENTS
	public static void Score (string Id) { Score(Id, 1); }
	public static void Score (string Id, int Amount) {
		// Adds Amount to the saved total and reports the new total, not the amount.
		Saver.SetInt(Id, Saver.GetInt(Id) + Amount);
		GameServices.ReportScore(Id, Saver.GetInt(Id));
	}
	public static void HighScore (string Id, long Value) { GameServices.ReportScore(Id, Value); }
	public void Achievement (string Id, float Percent) { GameServices.ReportAchievement(Id, Percent); }
	public void ShowLeaderboards () { GameServices.ShowLeaderboards(); }

	//
	//	ADS
	public void FirstAd () { Ads.Show("interstitial", null); }
	public void MenuReturnAd () { Ads.Show("interstitial", null); }
	public bool CachedVideo () { return Ads.IsReady("rewardedVideo"); }

	public IEnumerator RunVideo () {
		bool Done = false;
		bool Completed = false;
		// Polls each frame until the ad callback fires. The reward, the rounded TuneVideoDiamonds,
		// is given only when the video finished.
		Ads.Show("rewardedVideo", delegate(bool Finished) { Completed = Finished; Done = true; });
		while (!Done) yield return null;
		if (Completed) Game.TheGame.CompletedRewardedVideo((int)Mathf.Round(Tune("TuneVideoDiamonds")));
	}

	//
	//	BILLING
	public static bool UnibillIsReady { get { return Billing.IsReady(); } }
	public string PurchasableItemCost (string Id) { return Billing.Price(Id); }

	public void Purchase (string Id) {
		// The table has no "Error" entry, so a failed purchase shows "Error. Try again later.".
		Billing.Purchase(Id, delegate(bool Paid) {
			if (Paid) Game.TheGame.CompletePurchase(Id);
			else Popup(Loc.L("Error") + ". " + Loc.L("TryLater") + ".");
		});
	}

	//
	//	LINKS
	public void Rate () {
		Application.OpenURL("http://apps.example/" + App.EvbebexURL + "/");
		Game.TheGame.RatedApp();
	}
	public void ShareFacebook (string Url) { Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + NEscapeURL(Url)); }
	public void ShareTwitter (string Text) { Application.OpenURL("https://twitter.com/intent/tweet?text=" + NEscapeURL(Text)); }
	public static void SendEmail (string Subject, string Body) { Application.OpenURL("mailto:?subject=" + NEscapeURL(Subject) + "&body=" + NEscapeURL(Body)); }
	public static void SendText (string Text) { Application.OpenURL("sms:?body=" + NEscapeURL(Text)); }
	public void MoreLink (string Name) { Application.OpenURL("http://apps.example/more/?link=" + Name); }
	public static string GenerateAllLinks () { return "http://apps.example/" + App.EvbebexURL + "/"; }
}
