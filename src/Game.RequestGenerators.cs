public partial class Game : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Posts the crew motto and privacy choice to the server; Game runs the enumerator below as a
	/// coroutine.
	/// </summary>
	[System.Serializable]
	internal sealed class SubmitCrewMotto : Boo.Lang.GenericGenerator<UnityEngine.WWW> {
		internal Game game;
		public SubmitCrewMotto(Game self_) {
			game = self_;
		}

		/// <summary>
		/// Each enumeration gets its own enumerator holding the form, signature and request.
		/// </summary>
		public override System.Collections.Generic.IEnumerator<UnityEngine.WWW> GetEnumerator() {
			return new Game.SubmitCrewMotto.SubmitCrewMottoEnumerator(game);
		}

		[System.Serializable]
		internal sealed class SubmitCrewMottoEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WWW>, System.Collections.IEnumerator {
			internal UnityEngine.WWWForm form;
			internal int privacy;
			internal int crewId;
			internal string motto;
			internal string signature;
			internal UnityEngine.WWW request;
			internal Game game;
			public SubmitCrewMottoEnumerator(Game self_) {
				game = self_;
			}

			/// <summary>
			/// MoveNext resumes by _state: the first call builds and sends the request and yields
			/// it with state 2, so once Unity finishes the request the next call lands in case 2;
			/// state 1 means finished.
			/// </summary>
			public override bool MoveNext() {
				switch (_state) {
				case 1:
					return false;
				case 2:
					UnityEngine.MonoBehaviour.print(request.text);
					// The typed motto is applied locally and the menu closed whatever the server
					// answered; the reply is only printed.
					game.CrewMottoMenu.SetActive(false);
					game.YourCrew.Motto = game.CrewMottoSubmitBox.text;
					game.CrewMineShowMotto();
					YieldDefault(1);
					return false;
				}
				form = new UnityEngine.WWWForm();
				privacy = 0;
				if (game.CrewMottoPrivacy.isOn) {
					privacy = 1;
				}
				crewId = Saver.GetInt("CrewID");
				// The motto is escaped before it is hashed and sent, so the signature covers the
				// escaped text.
				motto = Menus.NEscapeURL(game.CrewMottoSubmitBox.text);
				// Nests hashes of the device ID and of the motto with its privacy digit, mixed
				// with fixed strings; it travels in the scra field.
				signature = Menus.Hash(Menus.Hash("SALT_A" + Settings.DeviceID + "SALT_B") + "SALT_C" + Menus.Hash(motto + "SALT_D" + privacy.ToString()));
				form.AddField("DeviceID", Settings.DeviceID);
				form.AddField("CrewID", Saver.GetInt("CrewID").ToString());
				form.AddField("CrewPrivacy", privacy.ToString());
				form.AddField("CrewMotto", motto);
				form.AddField("scra", signature);
				// The privacy flag is applied locally before the request goes out.
				game.YourCrew.IsPrivate = game.CrewMottoPrivacy.isOn;
				request = new UnityEngine.WWW("https://game-server.example/System/HockeyClicker/CrewMottoP.php", form);
				return Yield(2, request);
			}
		}
	}

	/// <summary>
	/// One-shot rate action: the first run saves HasRated2, opens rating and hides the row on
	/// resume; later runs end at once.
	/// </summary>
	[System.Serializable]
	internal sealed class StoreRate : Boo.Lang.GenericGenerator<object> {
		internal Game game;
		public StoreRate(Game self_) {
			game = self_;
		}

		public override System.Collections.Generic.IEnumerator<object> GetEnumerator() {
			return new Game.StoreRate.StoreRateEnumerator(game);
		}

		[System.Serializable]
		internal sealed class StoreRateEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator {
			internal Game game;
			public StoreRateEnumerator(Game self_) {
				game = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					return false;
				case 2:
					game.StoreRowRate.SetActive(false);
					YieldDefault(1);
					return false;
				}
				if (game.StoreRatePressedYet) {
					YieldDefault(1);
					return false;
				}
				game.StoreRatePressedYet = true;
				Saver.Set("HasRated2", true);
				Saver.Save();
				Game.Menu.Rate();
				// Pauses one frame with state 2 so the row is hidden on the following step.
				return YieldDefault(2);
			}
		}
	}

	/// <summary>
	/// Same one-shot pattern: the first run pays 20 currency, saves FacebookFollow and opens the
	/// page; on resume StoreRowFacebook is replaced by StoreRowTwitter.
	/// </summary>
	[System.Serializable]
	internal sealed class StoreFacebook : Boo.Lang.GenericGenerator<object> {
		internal Game game;
		public StoreFacebook(Game self_) {
			game = self_;
		}

		public override System.Collections.Generic.IEnumerator<object> GetEnumerator() {
			return new Game.StoreFacebook.StoreFacebookEnumerator(game);
		}

		[System.Serializable]
		internal sealed class StoreFacebookEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator {
			internal Game game;
			public StoreFacebookEnumerator(Game self_) {
				game = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					return false;
				case 2:
					game.StoreRowFacebook.SetActive(false);
					game.StoreRowTwitter.SetActive(true);
					YieldDefault(1);
					return false;
				}
				if (game.StoreFacebookPressedYet) {
					YieldDefault(1);
					return false;
				}
				game.StoreFacebookPressedYet = true;
				Saver.Set("FacebookFollow", true);
				Saver.Save();
				game.AddCurrency(20);
				UnityEngine.Application.OpenURL("http://facebook.com/examplestudio");
				return YieldDefault(2);
			}
		}
	}

	/// <summary>
	/// Last of the chain: pays 20 once, saves TwitterFollow, opens the page and then hides its row.
	/// </summary>
	[System.Serializable]
	internal sealed class StoreTwitter : Boo.Lang.GenericGenerator<object> {
		internal Game game;
		public StoreTwitter(Game self_) {
			game = self_;
		}

		public override System.Collections.Generic.IEnumerator<object> GetEnumerator() {
			return new Game.StoreTwitter.StoreTwitterEnumerator(game);
		}

		[System.Serializable]
		internal sealed class StoreTwitterEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, System.Collections.IEnumerator {
			internal Game game;
			public StoreTwitterEnumerator(Game self_) {
				game = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					return false;
				case 2:
					game.StoreRowTwitter.SetActive(false);
					YieldDefault(1);
					return false;
				}
				if (game.StoreTwitterPressedYet) {
					YieldDefault(1);
					return false;
				}
				game.StoreTwitterPressedYet = true;
				Saver.Set("TwitterFollow", true);
				Saver.Save();
				game.AddCurrency(20);
				UnityEngine.Application.OpenURL("http://twitter.com/examplestudio");
				return YieldDefault(2);
			}
		}
	}

	/// <summary>
	/// Polled repeatedly to schedule the next raid from a server opponent.
	/// </summary>
	[System.Serializable]
	internal sealed class CheckAsyncRaid : Boo.Lang.GenericGenerator<UnityEngine.WWW> {
		internal Game game;
		public CheckAsyncRaid(Game self_) {
			game = self_;
		}

		public override System.Collections.Generic.IEnumerator<UnityEngine.WWW> GetEnumerator() {
			return new Game.CheckAsyncRaid.CheckAsyncRaidEnumerator(game);
		}

		[System.Serializable]
		internal sealed class CheckAsyncRaidEnumerator : Boo.Lang.GenericGeneratorEnumerator<UnityEngine.WWW>, System.Collections.IEnumerator {
			internal int grabThreshold;
			internal UnityEngine.WWWForm form;
			internal UnityEngine.WWW request;
			internal string[] parts;
			internal int raidDelaySeconds;
			internal Game game;
			public CheckAsyncRaidEnumerator(Game self_) {
				game = self_;
			}

			public override bool MoveNext() {
				switch (_state) {
				case 1:
					return false;
				case 2:
					// A reply counts only without error and as five backtick-separated fields
					// starting with 1; it is stored whole and scheduled 1 to 3 days ahead, scaled
					// by TuneAsyncRaidNotification.
					if (string.IsNullOrEmpty(request.error)) {
						UnityEngine.MonoBehaviour.print(request.text);
						parts = System.Text.RegularExpressions.Regex.Split(request.text, "`");
						if (parts.Length == 5 && parts[0] == "1") {
							game.ClearRaidNotification();
							raidDelaySeconds = (int)(UnityEngine.Random.Range(86400, 259200) * Menus.Tune("TuneAsyncRaidNotification"));
							Saver.Set("NextRaidData", request.text);
							Saver.Set("NextRaidTime", System.DateTime.Now.AddSeconds(raidDelaySeconds).ToString());
							UnityEngine.MonoBehaviour.print("Schedule raid for " + System.DateTime.Now.AddSeconds(raidDelaySeconds).ToString());
							Saver.Save();
						}
					}
					YieldDefault(1);
					return false;
				}
				// With a raid already stored it only checks the clock, calling ResetAsyncRaid once
				// NextRaidTime has passed.
				if (Saver.Get("NextRaidData") != string.Empty) {
					if (!(System.DateTime.Now.Subtract(Saver.GetDate("NextRaidTime")).TotalSeconds <= 0)) {
						game.ResetAsyncRaid();
					}
					YieldDefault(1);
					return false;
				}
				// A request is sent only when AsyncRaidDataGrabCounter equals exactly 45; in the
				// first week the counter is forced to 0.
				grabThreshold = 45;
				if (game.TotalWeek() == 0) {
					game.AsyncRaidDataGrabCounter = 0;
				}
				if (game.AsyncRaidDataGrabCounter != grabThreshold) {
					YieldDefault(1);
					return false;
				}
				UnityEngine.MonoBehaviour.print("grabit");
				// Setting -120 keeps the counter from matching 45 again straight after this
				// request.
				game.AsyncRaidDataGrabCounter = -120;
				form = new UnityEngine.WWWForm();
				form.AddField("DeviceID", Settings.DeviceID);
				request = new UnityEngine.WWW("https://game-server.example/System/HockeyClicker/FindOpponent.php", form);
				return Yield(2, request);
			}
		}
	}
}

/// <summary>
/// Holds one hit: whether the player fired it, the raycast result, its origin and the LocalHit
/// point, all set by the constructor.
/// </summary>
[System.Serializable]
public class BulletInfo {
	public bool WasYou;
	public UnityEngine.RaycastHit RayHit;
	public UnityEngine.Vector3 Origin;
	public UnityEngine.Vector3 LocalHit;
	public BulletInfo(bool W, UnityEngine.RaycastHit R, UnityEngine.Vector3 O, UnityEngine.Vector3 L) {
		WasYou = W;
		RayHit = R;
		Origin = O;
		LocalHit = L;
	}
}
