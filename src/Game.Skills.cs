/*
 * Runs the timed skills and related balance numbers for the game screen. CheckSkills compares each
 * skill's saved use date with server time, decides whether the skill is active, cooling down or
 * ready, and restyles its UI row. UseSkill records a use and handles the doubler (skill 6), the
 * reset (skill 7) and the auto-kick loop (skill 0). SetSkillUseDate resets the cached date, so
 * CheckSkills must run afterwards to reload it and refresh SkillActive. The rest computes practice
 * length, opponent and practice skew curves, offense and defense totals, and purchase-row display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour
{
	/// <summary>
	/// Rebuilds every skill row from scratch on each call, so it can be rerun after any state
	/// change.
	/// </summary>
	public virtual void CheckSkills()
	{
		bool lastSkillCooling = false;
		int cooling = 0;
		for (int i = 0; i < SkillSprites.Length; i++)
		{
			// While the doubler flag is set, skill 6 is re-stamped to now on every check, so it
			// keeps showing as just used until another skill consumes the flag.
			if (i == 6)
			{
				if (Saver.GetBoolean("SkillDoublerActive"))
				{
					SetSkillUseDate(6, Menu.ServerTime().ToString());
				}
			}
			// A cached date equal to Menus.DefaultDate means SetSkillUseDate just ran, so the date
			// is reloaded from the save.
			if (SkillDates[i] == Menus.DefaultDate)
			{
				SkillDates[i] = Saver.GetDate("SkillUsed" + i);
			}
			int timeGoneBy = (int)Menu.ServerTime().Subtract(SkillDates[i]).TotalSeconds;
			// A saved date in the future is re-stamped to now once server time is synced.
			// timeGoneBy stays negative for this pass, so the skill counts as active.
			if (timeGoneBy < 0)
			{
				if (Menus.ServerTimeSynced)
				{
					SetSkillUseDate(i, Menu.ServerTime().ToString());
				}
			}
			SkillActive[i] = false;
			SkillRowDescriptions[i].gameObject.SetActive(true);
			SkillRowTimeCanvases[i].gameObject.SetActive(true);
			SkillRowRequirements[i].gameObject.SetActive(false);
			SkillImages[i].color = SkillImages[i].color.WithAlpha(1);
			// Example with cooldown 600 and duration 60: at 30 s elapsed the skill is active with
			// fill 1 - 30/60 = 0.5. At 300 s it is cooling, the timer shows 300 s, and the fill is
			// 300/600 = 0.5.
			if (timeGoneBy <= SkillCooldowns[i])
			{
				SkillRows[i].interactable = false;
				SkillOutlines[i].color = SkillOutlines[i].color.WithAlpha(0.5f);
				SkillRowFills[i].gameObject.SetActive(true);
				if (timeGoneBy <= SkillDurations[i])
				{
					SkillActive[i] = true;
					SkillRowTimers[i].text = string.Empty;
					SkillRowSolids[i].gameObject.SetActive(false);
					SkillRowFills[i].fillAmount = 1 - ((SkillDurations[i] - timeGoneBy) * 1f / SkillDurations[i]);
					SkillRowTitles[i].color = SkillRowTitles[i].color.WithAlpha(1);
					SkillRowDescriptions[i].color = SkillRowDescriptions[i].color.WithAlpha(1);
					SkillRowTimeCanvases[i].alpha = 1;
				}
				else
				{
					SkillRowTimers[i].text = SecondsToUnit(SkillCooldowns[i] - timeGoneBy, false);
					SkillRowSolids[i].gameObject.SetActive(true);
					SkillRowFills[i].fillAmount = (SkillCooldowns[i] - timeGoneBy) * 1f / SkillCooldowns[i];
					SkillRowTitles[i].color = SkillRowTitles[i].color.WithAlpha(0.5f);
					SkillRowDescriptions[i].color = SkillRowDescriptions[i].color.WithAlpha(0.5f);
					SkillRowTimeCanvases[i].alpha = 0.5f;
					// Set only while the last used skill is past its duration but still cooling.
					// Skill 7 reads this flag later in the same loop.
					if (i == Saver.GetInt("LastSkill"))
					{
						lastSkillCooling = true;
					}
				}
				// Counts both active and cooling skills.
				cooling++;
			}
			else
			{
				SkillRows[i].interactable = true;
				SkillOutlines[i].color = SkillOutlines[i].color.WithAlpha(1);
				SkillRowTimers[i].text = string.Empty;
				SkillRowSolids[i].gameObject.SetActive(false);
				SkillRowFills[i].gameObject.SetActive(false);
				SkillRowTitles[i].color = SkillRowTitles[i].color.WithAlpha(1);
				SkillRowDescriptions[i].color = SkillRowDescriptions[i].color.WithAlpha(1);
				SkillRowTimeCanvases[i].alpha = 1;
			}
			// Locks the row and shows its requirement text when the required unit isn't signed, or
			// when too few are owned on an otherwise usable row.
			if (!civData[SkillReqs[i].id].signed || (civData[SkillReqs[i].id].owned < SkillReqs[i].Amount && SkillRows[i].interactable))
			{
				SkillRows[i].interactable = false;
				SkillImages[i].color = SkillImages[i].color.WithAlpha(0.5f);
				SkillOutlines[i].color = SkillOutlines[i].color.WithAlpha(0.25f);
				SkillRowTitles[i].color = SkillRowTitles[i].color.WithAlpha(0.5f);
				SkillRowDescriptions[i].color = SkillRowDescriptions[i].color.WithAlpha(0.5f);
				SkillRowTimeCanvases[i].alpha = 0.5f;
				SkillRowDescriptions[i].gameObject.SetActive(false);
				SkillRowTimeCanvases[i].gameObject.SetActive(false);
				SkillRowRequirements[i].gameObject.SetActive(true);
			}
			else if (i == 7 && (!lastSkillCooling && SkillRows[i].interactable))
			{
				// Skill 7 is usable only while the last used skill is in its cooldown phase, since
				// using it clears that cooldown.
				SkillRows[i].interactable = false;
				SkillImages[i].color = SkillImages[i].color.WithAlpha(0.5f);
				SkillOutlines[i].color = SkillOutlines[i].color.WithAlpha(0.25f);
				SkillRowTitles[i].color = SkillRowTitles[i].color.WithAlpha(0.5f);
				SkillRowDescriptions[i].color = SkillRowDescriptions[i].color.WithAlpha(0.5f);
				SkillRowTimeCanvases[i].alpha = 0.5f;
			}
			// Skill 0 is always locked once SeenThisGame is set.
			if (Saver.GetBoolean("SeenThisGame") && i == 0)
			{
				SkillRows[i].interactable = false;
				SkillImages[i].color = SkillImages[i].color.WithAlpha(0.5f);
				SkillOutlines[i].color = SkillOutlines[i].color.WithAlpha(0.25f);
				SkillRowTitles[i].color = SkillRowTitles[i].color.WithAlpha(0.5f);
				SkillRowDescriptions[i].color = SkillRowDescriptions[i].color.WithAlpha(0.5f);
				SkillRowTimeCanvases[i].alpha = 0.5f;
			}
			// A duration of zero or less shows "--".
			if (SkillDurations[i] > 0)
			{
				SkillRowDurations[i].text = SecondsToUnit(SkillDurations[i], true) + " ";
			}
			else
			{
				SkillRowDurations[i].text = "--";
			}
		}
		// Five or more skills active or cooling at once awards the achievement.
		if (cooling >= 5)
		{
			Menu.Achievement("fivePlays", 100);
		}
		SkillRowDescriptions[0].text = Loc.L("SkillDescription0", SkillAmounts[0].ToString()).ToUpper();
		SkillRowDescriptions[1].text = "+" + SkillAmounts[1] + "% " + Loc.L("Currency").ToUpper();
		SkillRowDescriptions[2].text = "+" + SkillAmounts[2] + "% " + Loc.L("Tap Points").ToUpper();
		SkillRowDescriptions[3].text = "+" + SkillAmounts[3] + "% " + civData["quarterback"].abbreviation + " " + civData["quarterback"].suffix;
		SkillRowDescriptions[4].text = "+" + SkillAmounts[4] + "% " + Loc.L("PPS");
		SkillRowDescriptions[5].text = "-" + SkillAmounts[5] + "% " + civData["quarterback"].name + " " + civData["quarterback"].suffix;
		SkillRowDescriptions[6].text = Loc.L("SkillDescription6").ToUpper();
		SkillRowDescriptions[7].text = Loc.L("SkillDescription7").ToUpper();
	}

	/// <summary>
	/// Counts skills whose elapsed time is within their cooldown, using the cached SkillDates
	/// without reloading them from the save.
	/// </summary>
	public virtual int SkillCooldownActive()
	{
		int cooling = 0;
		for (int i = 0; i < SkillSprites.Length; i++)
		{
			if (!(Menu.ServerTime().Subtract(SkillDates[i]).TotalSeconds > SkillCooldowns[i]))
			{
				cooling++;
			}
		}
		return cooling;
	}

	public virtual void UseSkillButtonReceiver(int Index)
	{
		StartCoroutine_Auto(UseSkill(Index));
	}

	public virtual IEnumerator UseSkill(int Index)
	{
		// Without synced server time, nothing is recorded and a popup is shown.
		if (!Menus.ServerTimeSynced)
		{
			Menu.Popup(Loc.L("errorServer"));
			yield break;
		}
		SetSkillUseDate(Index, Menu.ServerTime().ToString());
		Saver.SetInt("TotalPlays", Saver.GetInt("TotalPlays") + 1);
		Saver.Save();
		// CheckSkills must run before FlashSkill starts. Otherwise SkillActive[Index] is still
		// false and the flash loop ends at once.
		CheckSkills();
		StartCoroutine_Auto(FlashSkill(Index));
		// Skill 7 is never stored as LastSkill, so it always targets the skill used before it.
		if (Index != 7)
		{
			Saver.SetInt("LastSkill", Index);
			Saver.Save();
		}
		if (Index != 6)
		{
			if (Index != 7)
			{
				// Using a skill while the doubler is pending doubles its duration, then restores
				// it later. Example: 30 s becomes 60 s and is halved back to 30 after 60 s.
				if (Saver.GetBoolean("SkillDoublerActive"))
				{
					Saver.Set("SkillDoublerActive", false);
					SkillDurations[Index] = SkillDurations[Index] * 2;
					CheckSkills();
					StartCoroutine_Auto(FixDurationAfterDelay(Index));
				}
			}
		}
		// Only skill 0 continues past this block; every other skill finishes here.
		if (Index != 0)
		{
			if (Index == 6)
			{
				Saver.Set("SkillDoublerActive", true);
				CheckSkills();
			}
			else if (Index == 7)
			{
				// Back-dates the last skill's use to a fixed past date, so the next check sees
				// that use as long past.
				SetSkillUseDate(Saver.GetInt("LastSkill"), "01/01/2011 01:01:01");
				CheckSkills();
			}
			yield break;
		}
		// SkillActive changes only inside CheckSkills, so the loop ends after some later check
		// finds the duration over. With SkillAmounts[0] = 5, a kick happens every 0.2 s.
		while (SkillActive[Index])
		{
			if (!StartingGame)
			{
				AddKickPoints(true);
			}
			KicksSinceCash++;
			// Every sixth kick resets the counter and, under the season conditions, drops cash.
			if (KicksSinceCash >= 6)
			{
				if (Saver.GetBoolean("SeenThisGame") && Saver.GetInt("SeasonPractice") == 6)
				{
					StartCoroutine_Auto(DropCash(PickupsIndex));
				}
				KicksSinceCash = 0;
			}
			yield return new WaitForSeconds(1f / SkillAmounts[0]);
		}
	}

	/// <summary>
	/// Sets the cached date to DefaultDate so the next CheckSkills reloads it from the save.
	/// </summary>
	public virtual void SetSkillUseDate(int Index, string TheDate)
	{
		Saver.Set("SkillUsed" + Index, TheDate);
		SkillDates[Index] = Menus.DefaultDate;
	}

	/// <summary>
	/// Waits the doubled duration, then halves it. Doubled values are even, so the integer cast
	/// restores the original exactly.
	/// </summary>
	public virtual IEnumerator FixDurationAfterDelay(int Index)
	{
		yield return new WaitForSeconds(SkillDurations[Index]);
		SkillDurations[Index] = (int)(SkillDurations[Index] * 0.5f);
	}

	/// <summary>
	/// Pulses the icon while the skill is active; t advances 10 per second. The lerp factor runs
	/// from 0.3 to 1.0, so the icon never turns fully green.
	/// </summary>
	public virtual IEnumerator FlashSkill(int Index)
	{
		float t = default(float);
		while (SkillActive[Index])
		{
			t += Time.deltaTime * 10;
			SkillImages[Index].color = Color.Lerp(Color.green, Color.white, 0.3f + (Mathf.Abs(Mathf.Sin(t)) * 0.7f));
			yield return null;
		}
		SkillImages[Index].color = Color.white;
	}

	/// <summary>
	/// The first practice is 20. Otherwise the length is 20 × growth^(n-1) × scalar × current skew;
	/// for example, n = 3 uses growth².
	/// </summary>
	public virtual Super PracticeLength()
	{
		if (TotalPractice() != 1)
		{
			return 20f * Super.Pow(Menus.Tune("TuneEffectGrowth"), TotalPractice() - 1) * Menus.Tune("TunePracticeScalar") * CurrentSkew();
		}
		return new Super(20f);
	}

	/// <summary>
	/// Reads "break,amount" pairs from the tune string and interpolates between them by TotalWeek()
	/// + 1, using the built-in table if any pair fails. With the fallback table at week 4: t = 1 -
	/// (10 - 4 + 1)/10 = 0.3, giving Lerp(5, 5.4, 0.3) = 5.12. At week 0, t is -0.1, which
	/// Mathf.Lerp clamps to 0, giving 5.
	/// </summary>
	public virtual float OpponentSkew()
	{
		int[] ageBreaks = default(int[]);
		float[] amounts = default(float[]);
		bool errorFound = default(bool);
		string[] array = Regex.Split(Menus.TuneString("TuneOpponentCurve"), ",");
		// The string must hold at least one pair and an even number of entries.
		if (array.Length < 2 || array.Length % 2 != 0)
		{
			errorFound = true;
		}
		if (!errorFound)
		{
			ageBreaks = new int[array.Length / 2];
			amounts = new float[ageBreaks.Length];
		}
		if (!errorFound)
		{
			for (int i = 0; i < array.Length / 2; i++)
			{
				if (!errorFound)
				{
					int parsedBreak;
					if (int.TryParse(array[i * 2], out parsedBreak) && ageBreaks.Length > i)
					{
						ageBreaks[i] = parsedBreak;
					}
					else
					{
						errorFound = true;
					}
					float parsedAmount;
					if (float.TryParse(array[(i * 2) + 1], out parsedAmount) && amounts.Length > i)
					{
						amounts[i] = parsedAmount;
					}
					else
					{
						errorFound = true;
					}
				}
			}
		}
		if (errorFound)
		{
			ageBreaks = new int[6] { 0, 10, 17, 25, 100, 200 };
			amounts = new float[6] { 5f, 5.4f, 6.7f, 6.9f, 8f, 8f };
		}
		for (int i = 0; i < ageBreaks.Length - 1; i++)
		{
			int lastBreak = ageBreaks[i];
			if (TotalWeek() + 1 <= ageBreaks[i + 1])
			{
				float t = 1 - ((ageBreaks[i + 1] - TotalWeek() + 1) * 1f / (ageBreaks[i + 1] - lastBreak));
				return Mathf.Lerp(amounts[i], amounts[i + 1], t);
			}
		}
		// Past the last break, the last amount is returned.
		return amounts[amounts.Length - 1];
	}

	public virtual float CurrentSkew()
	{
		float t;
		float skew;
		if (TotalWeek() < 15)
		{
			// For any week up to 14, 15 - week is at least 1, so the clamp gives 1 and t is 14/15.
			t = 1 - (Mathf.Clamp(15 - TotalWeek(), 0f, 1f) / 15);
			skew = Mathf.Lerp(Menus.Tune("TunePracticeCurveStart"), Menus.Tune("TunePracticeCurveMiddle"), t);
		}
		else
		{
			// Up to week 84 the clamp gives 1 and t is 0.99. From week 85 on it gives 0 and t is
			// 1.
			t = 1 - (Mathf.Clamp(100 - TotalWeek() - 15, 0f, 1f) / 100);
			skew = Mathf.Lerp(Menus.Tune("TunePracticeCurveMiddle"), Menus.Tune("TunePracticeCurveEnd"), t);
		}
		return skew;
	}

	/// <summary>
	/// Spare is a shared field and is reset on every call. In game, a unit's net efficiency below
	/// zero is added to Spare and clamped to 0. Half of the running Spare is then added for that
	/// unit and every unit after it. Example: A nets -4 and B nets 10, so A adds -2, B adds 8, and
	/// the total is 6.
	/// </summary>
	public virtual Super CalculateOffense(bool YourTeam)
	{
		Super total = default(Super);
		List<CivObj> offenseData = null;
		Spare = new Super(0f);
		if (YourTeam)
		{
			offenseData = Game.offenseData;
		}
		else
		{
			offenseData = offenseDataOpp;
		}
		foreach (CivObj item in offenseData)
		{
			if (item.subType != "specialTeams")
			{
				Super newBase = default(Super);
				if (!InGame && !StartingGame)
				{
					newBase = item.efficiency();
				}
				else
				{
					newBase = item.efficiency() + item.negativeEfficiency();
					if (newBase < 0f)
					{
						Spare += newBase;
					}
					newBase = Super.Clamp(newBase, 0f, float.PositiveInfinity);
				}
				total += newBase + (Spare * 0.5f);
			}
		}
		float skewAmount = default(float);
		if (YourTeam)
		{
			// Each owned stadium row i adds 2i+1 percent. Owning rows 0 and 1 gives 4%, so the
			// total is multiplied by 1.04.
			for (int i = 0; i < NumberOfStadiumUpgrades; i++)
			{
				if (Saver.GetBoolean("StadiumStadiumRow" + i))
				{
					skewAmount += i * 2 + 1;
				}
			}
		}
		return total + (total * skewAmount * 0.01f);
	}

	public virtual Super CalculateDefense()
	{
		Super total = default(Super);
		foreach (CivObj eachCiv in defenseData)
		{
			// Each defender's efficiency counts once per offensive position it covers.
			total += eachCiv.efficiency() * eachCiv.offensiveCovers.Length;
		}
		return total;
	}

	public virtual void UpdatePurchaseRow(CivObj purchaseObj)
	{
		// Only your own team has purchase rows.
		if (!purchaseObj.yourTeam)
		{
			return;
		}
		RowData row = Rows[purchaseObj.id];
		if (purchaseObj.owned == 0)
		{
			row.LevelPanel.SetActive(false);
		}
		else
		{
			row.LevelPanel.SetActive(true);
			row.Level.text = purchaseObj.owned.ToString();
		}
		row.RowImage.sprite = RowSprite;
		// Unsigned units can't be upgraded, but the purchase button stays on to draft or sign
		// them.
		if (!purchaseObj.signed)
		{
			row.RowButton.interactable = false;
			row.ReqAmounts[0].text = "-";
			row.PurchaseButton.interactable = true;
			if (purchaseObj.owned > 0)
			{
				row.PurchaseValueText.text = Loc.L("Sign New").ToUpper();
			}
			else
			{
				row.PurchaseValueText.text = Loc.L("Draft").ToUpper();
			}
			row.Description.text = string.Empty;
		}
		else
		{
			row.RowButton.interactable = true;
			row.ReqAmounts[0].text = purchaseObj.cost().ToString();
			string sign = default(string);
			if (purchaseObj.type == "offense")
			{
				sign = "+";
			}
			else
			{
				sign = "-";
			}
			row.PurchaseValueText.text = sign + purchaseObj.efficiencyBoost().ToString() + " " + purchaseObj.suffix;
			// Affordability is checked against the saved Cash value. An affordable kicker also
			// triggers tutorial step 2.
			if (purchaseObj.cost() <= Saver.GetSuper("Cash"))
			{
				row.PurchaseButton.interactable = true;
				if (purchaseObj.id == "kicker")
				{
					Tutorial(2);
				}
				row.PurchaseValueText.color = row.PurchaseValueText.color.WithAlpha(1);
				row.ReqAmounts[0].color = SufficientCostColorCash;
			}
			else
			{
				row.PurchaseButton.interactable = false;
				row.PurchaseValueText.color = row.PurchaseValueText.color.WithAlpha(0.5f);
				row.ReqAmounts[0].color = InsufficientCostColor;
			}
			if (purchaseObj.superstar)
			{
				row.RowImage.sprite = RowSuperstarSprite;
			}
			row.Description.text = purchaseObj.effectText();
		}
		row.DescriptionModifier.enabled = false;
		// The penalty modifier shows only while starting a game or once an opponent is found, and
		// only for offensive units outside specialTeams.
		if ((!StartingGame && !OpponentFound) || !(purchaseObj.type == "offense") || !(purchaseObj.subType != "specialTeams"))
		{
			return;
		}
		Super taken = Super.Abs(purchaseObj.negativeEfficiency());
		if (taken > 0f)
		{
			row.DescriptionModifier.enabled = true;
			row.DescriptionModifier.text = "- " + taken.ToString();
			if (purchaseObj.isPercentage)
			{
				row.DescriptionModifier.text = row.DescriptionModifier.text + "%";
			}
		}
	}
}

internal static class GameColorExtensions
{
	/// <summary>
	/// Color is a struct, so this changes and returns a copy and leaves the caller's value
	/// unchanged. That allows one-line alpha changes on properties like Image.color.
	/// </summary>
	public static Color WithAlpha(this Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}
}
