/*
 * Runs three frame-by-frame coroutines for the Game component as hand-written state machines: each
 * MoveNext switches on _state, runs its setup in the default branch, and resumes a looping step
 * when Yield stores a state number and returns true. DropCash spawns a falling, spinning cash
 * pickup in slot Index, and when it lands it starts CountPickup. CountPickup pays out the slot's
 * stored value with bonuses, flies the pickup toward a screen corner, then hides it. NewSession
 * advances the saved season counters, starts eight drops on progress and animates the practice
 * boxes. On the match practice it waits for menus and popups, then shows a matchmaking screen
 * while a web request looks for an opponent.
 */
using Boo.Lang;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public partial class Game : MonoBehaviour
{
	internal sealed partial class DropCashGenerator : GenericGenerator<object>
	{
		internal sealed partial class DropCashEnumerator : GenericGeneratorEnumerator<object>, IEnumerator
		{
			/// <summary>
			/// Case 1 ends the coroutine and case 2 resumes the fall. The default branch runs setup
			/// once, then drops into the first fall step in the same frame.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					break;
				default:
					// Value is growth raised to TotalPractice, times the cash scalar and the extra
					// player multiplier, and never less than 1. For example, if the tuning
					// returned growth 1.1 and scalar 5 with 10 practices, 1.1^10 ≈ 2.59 and 2.59 ×
					// 5 ≈ 12.97.
					Value = Super.Pow(Menus.Tune("TuneCostGrowth"), Owner.TotalPractice()) * new Super(Menus.Tune("TuneCashScalar"));
					Value *= Owner.ExtraPlayerMultiplier();
					Value = Super.Clamp(Value, 1, float.PositiveInfinity);
					// PickupsIndex moves on and wraps to 0 at Pickups.Length, so a later drop gets
					// the next slot, while this enumerator keeps using its own Index.
					Owner.PickupsIndex = Owner.PickupsIndex + 1;
					if (Owner.PickupsIndex >= Owner.Pickups.Length)
					{
						Owner.PickupsIndex = 0;
					}
					// Marking the slot live and storing Value lets CountPickup read the payout
					// later. The fall loop also stops early if the flag is cleared.
					Owner.PickupsLive[Index] = true;
					Owner.PickupValues[Index] = Value;
					Pickup = Owner.Pickups[Index].transform;
					if (Owner.DismissActive)
					{
						// With DismissActive the pickup starts 1.1 above the Game object instead
						// of 0.56. In both cases it starts 3.2 ahead in z.
						Pickup.transform.position = new Vector3(0, Owner.transform.position.y + 1.1f, Owner.transform.position.z + 3.2f);
					}
					else
					{
						Pickup.transform.position = new Vector3(0, Owner.transform.position.y + 0.56f, Owner.transform.position.z + 3.2f);
					}
					Pickup.localScale = Vector3.one * 0.06f;
					Vector3 position = Pickup.transform.position;
					// x starts in 0..0.66 and may be mirrored below to -0.66..0, and z gets up to
					// 0.4 of extra depth.
					position.x = UnityEngine.Random.Range(0, 0.66f);
					Pickup.transform.position = position;
					position = Pickup.transform.position;
					position.z = Pickup.transform.position.z + UnityEngine.Random.Range(0, 0.4f);
					Pickup.transform.position = position;
					Pickup.gameObject.SetActive(true);
					// Only the last child is kept, and the fall loop treats it as the shadow, so
					// the pickup object needs at least one child for PickupShadow to be set.
					foreach (Transform Child in Pickup)
					{
						PickupShadow = Child;
						ShadowMaterial = Child.gameObject.renderer.material;
					}
					if (UnityEngine.Random.value > 0.5f)
					{
						position = Pickup.transform.position;
						position.x = Pickup.transform.position.x * -1;
						Pickup.transform.position = position;
					}
					// Drift is in units per second and points toward the centre. Past x = 0.2 it
					// is forced negative, past -0.2 it is forced positive, and in between its
					// random sign stands.
					Drift = UnityEngine.Random.Range(-0.2f, 0.2f);
					if (Pickup.transform.position.x > 0.2f)
					{
						Drift = Mathf.Abs(Drift) * -1;
					}
					else if (Pickup.transform.position.x < -0.2f)
					{
						Drift = Mathf.Abs(Drift);
					}
					// Random spin axis, scaled by 10. Each frame Spin grows by 20 per second, so the
					// spin speed is fixed for the whole fall.
					SpinAxis = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)) * 10f;
					Spin = 0;
					FallSpeed = UnityEngine.Random.Range(0.7f, 1f);
					if (Owner.DismissActive)
					{
						FallSpeed *= 1.2f;
					}
					break;
				}
				// Falls at FallSpeed units per second, which is 0.7 to 1, or 0.84 to 1.2 with
				// DismissActive, until y reaches -0.7 or the pickup is no longer live.
				if (Pickup.position.y > -0.7f && Owner.PickupsLive[Index])
				{
					// Orientation is rebuilt every frame from Spin alone, so the turn grows
					// linearly. With an axis component of 10, that axis turns 20 × 10 = 200
					// degrees per second.
					Spin += Time.deltaTime * 20f;
					Vector3 position = Pickup.position;
					position.y = Pickup.position.y - Time.deltaTime * 1f * FallSpeed;
					Pickup.position = position;
					position = Pickup.position;
					position.x = Pickup.position.x + Time.deltaTime * Drift;
					Pickup.position = position;
					// The base (-90, 0, 0) is reset first, then the z, y and x turns are applied
					// in that order, so no rotation from earlier frames builds up.
					Pickup.eulerAngles = new Vector3(-90, 0, 0);
					Pickup.Rotate(new Vector3(0, 0, Spin * SpinAxis.z));
					Pickup.Rotate(new Vector3(0, Spin * SpinAxis.y, 0));
					Pickup.Rotate(new Vector3(Spin * SpinAxis.x, 0, 0));
					PickupShadow.eulerAngles = new Vector3(0, Spin * SpinAxis.z, 0);
					// The shadow stays at a fixed floor height. Its z offset is the pickup's
					// height above -0.8, so it slides under the pickup as the pickup falls.
					PickupShadow.position = new Vector3(Pickup.position.x, -0.8597317f, Pickup.position.z + (Pickup.position.y + 0.8f));
					// Shadow size is 300 + (y + 0.87) × 2000: 2040 at y = 0 and 640 at the landing
					// height of -0.7.
					PickupShadow.localScale = Vector3.one * (300 + (Pickup.position.y + 0.87f) * 2000f);
					Vector3 scale = PickupShadow.localScale;
					// The x scale is squeezed by |cos(spin on y)| × 0.8 + 0.2, so its width stays
					// between 20% and 100% of the height-based size.
					scale.x = PickupShadow.localScale.x * (Mathf.Abs(Mathf.Cos(Spin * SpinAxis.y * Mathf.Deg2Rad)) * 0.8f + 0.2f);
					PickupShadow.localScale = scale;
					Color color = ShadowMaterial.color;
					// Shadow alpha rises as the pickup nears the floor: 0.6 − 0.87 × 0.6 ≈ 0.078
					// at y = 0, and 0.6 − 0.17 × 0.6 = 0.498 at y = -0.7.
					color.a = 0.6f - (Pickup.position.y + 0.87f) * 0.6f;
					ShadowMaterial.color = color;
					return Yield(2, null);
				}
				// Only a pickup that reaches -0.7 pays out and pops. If the slot is cleared before
				// landing, the coroutine ends silently.
				if (Pickup.position.y <= -0.7f)
				{
					Owner.StartCoroutine(Owner.CountPickup(Index));
					Owner.PopSource.pitch = UnityEngine.Random.Range(1f, 1.1f);
					Owner.PopSource.Play();
				}
				// Storing state 1 makes any later MoveNext return false, and returning false here
				// ends the coroutine at once.
				Yield(1, null);
				return false;
			}
		}
	}

	/// <summary>
	/// Unity starts this generator as a coroutine. Each GetEnumerator call gives a fresh enumerator
	/// bound to the same slot index and Game.
	/// </summary>
	[Serializable]
	internal sealed class CountPickupGenerator : GenericGenerator<object>
	{
		internal int Index;

		internal Game self_;

		public CountPickupGenerator(int Index, Game self_)
		{
			this.Index = Index;
			this.self_ = self_;
		}

		public override IEnumerator<object> GetEnumerator()
		{
			return new CountPickupEnumerator(Index, self_);
		}

		[Serializable]
		internal sealed class CountPickupEnumerator : GenericGeneratorEnumerator<object>, IEnumerator
		{
			internal Super CashDrop;

			internal Super CashBonus;

			internal Transform TheParticleTransform;

			internal Vector3 ScreenPoint;

			internal Vector3 TheScale;

			internal Vector3 ThePos;

			internal float tempCountPickup;

			internal int Index;

			internal Game self_;

			public CountPickupEnumerator(int Index, Game self_)
			{
				this.Index = Index;
				this.self_ = self_;
			}

			/// <summary>
			/// State 2 is the flight step, state 1 is finished, and the default branch computes and
			/// grants the payout once before the first flight frame.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					// Progress grows by 4 per second, so the flight to the corner takes about 0.25
					// seconds.
					tempCountPickup += Time.deltaTime * 4f;
					break;
				default:
					// Payout example: a stored 100 with skill 1 active at 20 becomes 120. Doubler
					// makes it 240, and a 10% crew bonus makes it 264. The random factor then
					// rounds it to between about 211 and 317.
					CashDrop = self_.PickupValues[Index];
					if (Game.SkillActive[1])
					{
						CashDrop *= 1 + Game.SkillAmounts[1] * 0.01f;
					}
					if (Saver.GetBoolean("Doubler"))
					{
						CashDrop *= 2;
					}
					CashDrop *= 1 + self_.CrewBonusPercentage * 0.01f;
					CashBonus = Super.Round(CashDrop * UnityEngine.Random.Range(0.8f, 1.2f));
					// The same rounded amount goes into the saved lifetime TotalCash counter and
					// into the player's current cash.
					Saver.Add("TotalCash", CashBonus);
					self_.AddCash(CashBonus);
					self_.PickupsLive[Index] = false;
					TheParticleTransform = self_.Pickups[Index].transform;
					// The world position is converted to screen space so the green "+cash" text
					// appears where the pickup landed.
					ScreenPoint = self_.GetComponent<Camera>().WorldToScreenPoint(TheParticleTransform.position);
					self_.PlusThing(CashBonus, new Vector2(ScreenPoint.x, ScreenPoint.y), true, new Color(0.69f, 1f, 0.28f));
					TheScale = TheParticleTransform.localScale;
					ThePos = TheParticleTransform.position;
					tempCountPickup = 0;
					break;
				}
				if (tempCountPickup < 1f)
				{
					// The target is screen point (120, height − 40), scaled by the canvas scale
					// factor, at depth 0.5. It is recomputed every frame, so it follows camera
					// movement while the pickup shrinks to 10% of its size.
					TheParticleTransform.position = Vector3.Lerp(ThePos, self_.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(120 * self_.TheCanvas.scaleFactor, Screen.height - 40 * self_.TheCanvas.scaleFactor, 0.5f)), tempCountPickup);
					TheParticleTransform.localScale = Vector3.Lerp(TheScale, TheScale * 0.1f, tempCountPickup);
					return Yield(2, null);
				}
				// Hiding the object ends the flight and leaves the slot's pickup inactive until a
				// later drop activates it again.
				TheParticleTransform.gameObject.SetActive(false);
				Yield(1, null);
				return false;
			}
		}
	}

	/// <summary>
	/// Progress marks whether this session advances the practice counter. When it is false, the
	/// season display is only rebuilt.
	/// </summary>
	[Serializable]
	internal sealed class NewSessionGenerator : GenericGenerator<WaitForSeconds>
	{
		internal bool Progress;

		internal Game self_;

		public NewSessionGenerator(bool Progress, Game self_)
		{
			this.Progress = Progress;
			this.self_ = self_;
		}

		public override IEnumerator<WaitForSeconds> GetEnumerator()
		{
			return new NewSessionEnumerator(Progress, self_);
		}

		[Serializable]
		internal sealed class NewSessionEnumerator : GenericGeneratorEnumerator<WaitForSeconds>, IEnumerator
		{
			internal bool WeekAdvanced;

			internal int i;

			internal bool NoAnimation;

			internal int Practice;

			internal float t;

			/// <summary>
			/// A zero entry means "start height not yet captured". SlideBoxes fills these on the
			/// first animation frame.
			/// </summary>
			internal float[] StartY;

			/// <summary>
			/// Set when a menu had to close first, which adds a one-second pause before the
			/// tutorials.
			/// </summary>
			internal bool Waited;

			internal Color WeekColor;

			internal float Elapsed;

			internal float TotalElapsed;

			internal float MatchRate;

			internal float MatchesSearched;

			internal int MatchesFound;

			internal float SearchDelay;

			internal int MatchesTarget;

			internal float NextFound;

			internal float NextRateChange;

			internal WWWForm Form;

			internal WWW Request;

			internal string Response;

			internal bool Progress;

			internal Game self_;

			public NewSessionEnumerator(bool Progress, Game self_)
			{
				this.Progress = Progress;
				this.self_ = self_;
			}

			/// <summary>
			/// Each resumed state jumps straight to its step: 2 fades, 3 slides, 4 waits for menus,
			/// 5 runs after the one-second wait, 6 waits for a popup and 7 searches. Steps call
			/// each other directly, so several can run in one frame until one yields.
			/// </summary>
			public override bool MoveNext()
			{
				switch (_state)
				{
				case 1:
					return false;
				case 2:
					t += Time.deltaTime * 2f;
					return FadePreviousBox();
				case 3:
					t += Time.deltaTime * 2f;
					return SlideBoxes();
				case 4:
					return WaitForMenus();
				case 5:
					return ShowTutorials();
				case 6:
					return WaitForPopup();
				case 7:
					return SearchOpponent();
				default:
					return StartSession();
				}
			}

			private bool StartSession()
			{
				// This stays true until FinishSession clears it, which covers every path through
				// the session.
				self_.SessionTransitioning = true;
				Game.OpponentFound = false;
				if (Progress)
				{
					Saver.SetInt("SeasonPractice", Saver.GetInt("SeasonPractice") + 1);
					if (!Saver.GetBoolean("SeenThisGame"))
					{
						self_.AdvanceSound.Play();
					}
				}
				// Without Progress, practice 7 is set back to 6, so a plain refresh never lands on
				// the match slot.
				if (Saver.GetInt("SeasonPractice") == 7 && !Progress)
				{
					Saver.SetInt("SeasonPractice", 6);
				}
				// Going past practice 7 rolls into the next week, records high scores, resets
				// practice to 1 and clears SeenThisGame. With 16 weeks per year, week 16 becomes
				// 17, which wraps to week 1 and adds a year.
				if (Saver.GetInt("SeasonPractice") > 7)
				{
					WeekAdvanced = true;
					Saver.SetInt("SeasonWeek", Saver.GetInt("SeasonWeek") + 1);
					// qbLevel is recorded only when at least one is owned, while kLevel is always
					// recorded.
					if (Game.civData["widecornerback"].owned > 0)
					{
						Menus.HighScore("qbLevel", Game.civData["widecornerback"].owned);
					}
					Menus.HighScore("kLevel", Game.civData["kicker"].owned);
					if (Saver.GetInt("SeasonWeek") == self_.WeeksInYear + 1)
					{
						Saver.SetInt("SeasonWeek", 1);
						Saver.SetInt("SeasonYear", Saver.GetInt("SeasonYear") + 1);
					}
					Saver.SetInt("SeasonPractice", 1);
					Saver.Set("SeenThisGame", false);
					Saver.Save();
				}
				// Practices other than 7 show the rematch button if this week's game was already
				// seen, and the practice menu if not. On progress they also start eight cash
				// drops.
				if (Saver.GetInt("SeasonPractice") != 7)
				{
					if (Saver.GetBoolean("SeenThisGame"))
					{
						self_.ScoreRematch.gameObject.SetActive(true);
						self_.ScorePracticeMenu.SetActive(false);
					}
					else
					{
						self_.ScoreRematch.gameObject.SetActive(false);
						self_.ScorePracticeMenu.SetActive(true);
					}
					if (Progress)
					{
						i = 0;
						while (i < 8)
						{
							// Each drop's setup advances PickupsIndex and wraps at Pickups.Length.
							self_.StartCoroutine(self_.DropCash(self_.PickupsIndex));
							self_.FlashParticles((RectTransform)self_.ScorePracticeProgress.GetComponent(typeof(RectTransform)), self_.ProgressParticles);
							i++;
						}
					}
				}
				// Server time is synced only on a progress session when the next week is one
				// before PlaysAllowedWeek.
				if (self_.TotalWeek() + 1 == self_.PlaysAllowedWeek - 1 && Progress)
				{
					Menus.SyncServerTime = true;
					self_.StartCoroutine(Game.Menu.SyncTime(false));
				}
				// On first load, or once this week's game has been seen, the boxes jump straight
				// to their final layout with no fades or slides.
				if (self_.FirstLoad || Saver.GetBoolean("SeenThisGame"))
				{
					NoAnimation = true;
				}
				self_.FirstLoad = false;
				Saver.Save();
				i = 0;
				// Dot i is shown only when i ≤ SeasonWeek − 2, so in week 5 dots 0 to 3 show, one
				// per finished week.
				while (i < self_.ScoreDots.Length)
				{
					if (i > Saver.GetInt("SeasonWeek") - 2)
					{
						self_.ScoreDots[i].gameObject.SetActive(false);
					}
					else
					{
						self_.ScoreDots[i].gameObject.SetActive(true);
					}
					i++;
				}
				// Shows the localized word for "match" in upper case, the week and 2016 plus the
				// saved year. Week 5 in year 1 reads as match 5, 2017.
				self_.ScoreHeaderText.text = Loc.L("Match").ToUpper() + " " + Saver.GetInt("SeasonWeek") + ", " + (2016 + Saver.GetInt("SeasonYear"));
				Practice = Saver.GetInt("SeasonPractice");
				i = 0;
				// Box Practice − 1 sits at -74.4, and each later box is 66.2 lower. For Practice
				// 3, box 1 is at -8.2, box 2 at -74.4 and box 3 at -140.6. Only box Practice and
				// the boxes on either side are half visible.
				while (i < self_.ScorePracticeBoxCanvases.Length)
				{
					if (i == Practice - 1 || i == Practice || i == Practice + 1)
					{
						self_.ScorePracticeBoxCanvases[i].alpha = 0.5f;
					}
					else
					{
						self_.ScorePracticeBoxCanvases[i].alpha = 0;
					}
					Vector2 position = self_.ScorePracticeBoxes[i].anchoredPosition;
					position.y = -74.4f + (i - (Practice - 1)) * -66.2f;
					self_.ScorePracticeBoxes[i].anchoredPosition = position;
					i++;
				}
				// The box for the practice just left fades out, or disappears at once when
				// animation is off. Practice 0 skips this step.
				if (Practice - 1 >= 0)
				{
					if (!NoAnimation)
					{
						t = 0;
						return FadePreviousBox();
					}
					self_.ScorePracticeBoxCanvases[Practice - 1].alpha = 0;
				}
				return StartSlide();
			}

			private bool FadePreviousBox()
			{
				if (t < 1f)
				{
					// t grows by 2 per second, so the fade from 0.5 to 0 takes half a second.
					self_.ScorePracticeBoxCanvases[Practice - 1].alpha = Mathf.Lerp(0.5f, 0, t);
					return Yield(2, null);
				}
				self_.ScorePracticeBoxCanvases[Practice - 1].alpha = 0;
				return StartSlide();
			}

			private bool StartSlide()
			{
				// A fresh array of zeros means SlideBoxes reads each box's current height on its
				// first frame. A box actually sitting at y = 0 would be re-read each frame.
				StartY = new float[self_.ScorePracticeBoxes.Length];
				if (!NoAnimation)
				{
					t = 0;
					return SlideBoxes();
				}
				return FinishSlide();
			}

			private bool SlideBoxes()
			{
				if (t < 1f)
				{
					i = 0;
					while (i < self_.ScorePracticeBoxes.Length)
					{
						if (StartY[i] == 0)
						{
							StartY[i] = self_.ScorePracticeBoxes[i].anchoredPosition.y;
						}
						Vector2 position = self_.ScorePracticeBoxes[i].anchoredPosition;
						// The target uses SeasonPractice, one slot more than the layout set in
						// StartSession. Every box therefore rises 66.2 over half a second, box
						// Practice brightens to full and box Practice + 2 fades in to half.
						position.y = Mathf.Lerp(StartY[i], -74.4f + (i - Saver.GetInt("SeasonPractice")) * -66.2f, t);
						self_.ScorePracticeBoxes[i].anchoredPosition = position;
						i++;
					}
					self_.ScorePracticeBoxCanvases[Practice].alpha = Mathf.Lerp(0.5f, 1f, t);
					if (Practice + 2 < self_.ScorePracticeBoxes.Length)
					{
						self_.ScorePracticeBoxCanvases[Practice + 2].alpha = Mathf.Lerp(0, 0.5f, t);
					}
					return Yield(3, null);
				}
				return FinishSlide();
			}

			/// <summary>
			/// Snaps every box to its final slot, which also covers the no-animation path, and sets
			/// the final box opacities.
			/// </summary>
			private bool FinishSlide()
			{
				i = 0;
				while (i < self_.ScorePracticeBoxes.Length)
				{
					Vector2 position = self_.ScorePracticeBoxes[i].anchoredPosition;
					position.y = -74.4f + (i - Saver.GetInt("SeasonPractice")) * -66.2f;
					self_.ScorePracticeBoxes[i].anchoredPosition = position;
					i++;
				}
				self_.ScorePracticeBoxCanvases[Practice].alpha = 1f;
				if (Practice + 2 < self_.ScorePracticeBoxes.Length)
				{
					self_.ScorePracticeBoxCanvases[Practice + 2].alpha = 0.6f;
				}
				// Only a progress session resets the remaining practice length and the saved
				// CashDrops count.
				if (Progress)
				{
					self_.ProgressRemaining = self_.PracticeLength();
					Saver.SetInt("CashDrops", 0);
				}
				Saver.Save();
				// Practices 1 to 6 end here, and practice 1 on progress also brings the main music
				// back and fades out the boss music. Practice 7 flashes this week's dot, silences
				// the music, marks the game as seen and goes on to matchmaking.
				if (Saver.GetInt("SeasonPractice") <= 6)
				{
					if (Saver.GetInt("SeasonPractice") == 1 && Progress)
					{
						self_.StartCoroutine(Game.Menu.FadeAudio(self_.MusicSource, 0.85f, 0.2f));
						self_.StartCoroutine(Game.Menu.FadeAudio(self_.BossMusic, 0, 0.2f));
					}
					return FinishSession();
				}
				self_.StartCoroutine("FlashDot", Saver.GetInt("SeasonWeek") - 1);
				self_.StartCoroutine(Game.Menu.FadeAudio(self_.MusicSource, 0, 0.2f));
				Saver.Set("SeenThisGame", true);
				Saver.Save();
				Waited = false;
				return WaitForMenus();
			}

			private bool WaitForMenus()
			{
				// Waits while the crew, player or profile menu is open. If it had to wait, state 5
				// resumes after one more second.
				if (self_.CrewMenu.activeSelf || self_.PlayerMenu.activeSelf || self_.ProfileMenu.activeSelf)
				{
					Waited = true;
					return Yield(4, null);
				}
				if (Waited)
				{
					return Yield(5, new WaitForSeconds(1));
				}
				return ShowTutorials();
			}

			private bool ShowTutorials()
			{
				Game.StartingGame = true;
				self_.Tutorial(6);
				// Tutorial 6 is always requested. From DefenseAllowedWeek on, tutorial 22 is
				// requested until it has been seen, and tutorial 25 after that.
				if (self_.TotalWeek() + 1 >= self_.DefenseAllowedWeek)
				{
					if (!Saver.GetBoolean("SeenTutorial22"))
					{
						self_.Tutorial(22);
					}
					else
					{
						self_.Tutorial(25);
					}
				}
				return WaitForPopup();
			}

			private bool WaitForPopup()
			{
				if (Menus.PopupMenu.activeSelf)
				{
					return Yield(6, null);
				}
				self_.VersusMenu.SetActive(true);
				self_.VersusMatchup.SetActive(false);
				self_.VersusLoading.gameObject.SetActive(true);
				self_.VersusPlayoffs.SetActive(false);
				// With 16 weeks and 3 playoff weeks, weeks 1 to 13 show "match w/13" in blue,
				// weeks 14 and 15 show playoff rounds 1/3 and 2/3 in gold, and week 16 shows the
				// championship.
				if (Saver.GetInt("SeasonWeek") <= self_.WeeksInYear - self_.PlayoffWeeks)
				{
					self_.VersusLoading.sprite = self_.VersusLoadingSpriteWeek;
					self_.VersusWeek.text = Loc.L("Match").ToUpper() + " " + Saver.GetInt("SeasonWeek") + "/" + (self_.WeeksInYear - self_.PlayoffWeeks);
					WeekColor = new Color(0.38f, 0.56f, 0.86f);
				}
				else if (Saver.GetInt("SeasonWeek") < self_.WeeksInYear)
				{
					self_.VersusLoading.sprite = self_.VersusLoadingSpritePlayoffs;
					self_.VersusPlayoffs.SetActive(true);
					self_.VersusWeek.text = Loc.L("Round").ToUpper() + " " + (Saver.GetInt("SeasonWeek") - (self_.WeeksInYear - self_.PlayoffWeeks)) + "/" + self_.PlayoffWeeks;
					WeekColor = new Color(0.96f, 0.8f, 0.29f);
				}
				else
				{
					self_.VersusLoading.sprite = self_.VersusLoadingSpriteChampionship;
					self_.VersusWeek.text = Loc.L("Championship").ToUpper();
					WeekColor = new Color(0.96f, 0.8f, 0.29f);
				}
				self_.VersusWeek.gameObject.SendMessage("GradientColor", WeekColor);
				self_.VersusLoadingTitle.color = Color.Lerp(WeekColor, Color.white, 0.5f);
				self_.VersusLoadingMatches.color = self_.VersusLoadingTitle.color;
				self_.VersusCanvas.alpha = 1;
				Elapsed = 0;
				TotalElapsed = 0;
				// The search figures on screen are random animation values that do not depend on
				// the request.
				MatchRate = UnityEngine.Random.Range(0f, 100f);
				MatchesSearched = 0;
				MatchesFound = 0;
				SearchDelay = UnityEngine.Random.Range(0.1f, 1f);
				MatchesTarget = UnityEngine.Random.Range(2, 20);
				self_.VersusLoadingMatches.text = "0/0";
				NextFound = UnityEngine.Random.Range(SearchDelay, 1.5f);
				NextRateChange = UnityEngine.Random.Range(SearchDelay, 1f);
				// Posts the device ID to the opponent-finding web service. Its reply is read in
				// SearchOpponent.
				Form = new WWWForm();
				Form.AddField("DeviceID", Settings.DeviceID);
				Request = new WWW("https://opponents.example/System/HockeyClicker/FindOpponent.php", Form);
				return SearchOpponent();
			}

			private bool SearchOpponent()
			{
				// The screen stays up until the request finishes and at least 2 seconds have
				// passed, even if the reply arrives sooner.
				if (!Request.isDone || Elapsed < 2f)
				{
					Elapsed += Time.deltaTime;
					TotalElapsed += Time.deltaTime;
					// After SearchDelay, the found count ticks up at random gaps of 0 to 2 seconds
					// until it passes MatchesTarget. The searched count grows at MatchRate per
					// second, and the rate is re-rolled every 0 to 0.5 seconds.
					if (Elapsed > SearchDelay && MatchesFound <= MatchesTarget)
					{
						if (Elapsed > NextFound)
						{
							MatchesFound++;
							NextFound = Elapsed + UnityEngine.Random.Range(0f, 2f);
						}
						if (Elapsed > NextRateChange)
						{
							NextRateChange = Elapsed + UnityEngine.Random.Range(0f, 0.5f);
							MatchRate = UnityEngine.Random.Range(0f, 100f);
						}
						MatchesSearched += MatchRate * Time.deltaTime;
					}
					self_.VersusLoadingMatches.text = MatchesFound + "/" + Mathf.Round(MatchesSearched);
					Color loadingColor = self_.VersusLoading.color;
					// Alpha pulses between 0.3 and 1.0 with a period of about π / 4 ≈ 0.79
					// seconds. The title and counter copy the same alpha.
					loadingColor.a = 0.3f + Mathf.Abs(Mathf.Cos(Elapsed * 4f) * 0.7f);
					self_.VersusLoading.color = loadingColor;
					Color titleColor = self_.VersusLoadingTitle.color;
					titleColor.a = self_.VersusLoading.color.a;
					self_.VersusLoadingTitle.color = titleColor;
					Color matchesColor = self_.VersusLoadingMatches.color;
					matchesColor.a = self_.VersusLoadingTitle.color.a;
					self_.VersusLoadingMatches.color = matchesColor;
					return Yield(7, null);
				}
				// On a request error, the error is printed and StartMatch receives an empty
				// response.
				Response = string.Empty;
				if (string.IsNullOrEmpty(Request.error))
				{
					Response = Request.text;
				}
				else
				{
					print(Request.error);
				}
				self_.StartCoroutine(self_.StartMatch(Response, false));
				return FinishSession();
			}

			/// <summary>
			/// A training practice gets its "n/6" label. Otherwise the practice length is reset.
			/// Either way the transition flag clears and the panes refresh.
			/// </summary>
			private bool FinishSession()
			{
				if (Saver.GetInt("SeasonPractice") <= 6)
				{
					self_.ScorePracticeSession.text = Loc.L("Training").ToUpper() + " " + Saver.GetInt("SeasonPractice") + "/6";
				}
				else
				{
					self_.ProgressRemaining = self_.PracticeLength();
				}
				self_.SessionTransitioning = false;
				self_.UpdatePanes();
				Yield(1, null);
				return false;
			}
		}
	}
}
