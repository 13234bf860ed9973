/*
 * Sets up the crew menu rows and icon buttons, applies the saved mute settings, handles the
 * one-time store rewards, and reads or clears the stored raid data. It also drives the floating
 * "+amount" labels. PlusThing takes a label from the Pluses pool in rotation, and HandlePlus
 * animates that label each frame until it hides it. Most state lives in fields of this Game class
 * and the Saver store.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class Game : MonoBehaviour
{
	public virtual void AddCrewMenus ()
	{
		/// Crew Members Board
		CrewBoardsRows = new GameObject[13];
		CrewBoardsNumbers = new Text[CrewBoardsRows.Length];
		CrewBoardsNames = new Text[CrewBoardsRows.Length];
		CrewBoardsValues = new Text[CrewBoardsRows.Length];
		CrewBoardsValueBoxes = new Image[CrewBoardsRows.Length];
		CrewBoardsIcons = new Image[CrewBoardsRows.Length];
		CrewBoardsTags = new Text[CrewBoardsRows.Length];
		for (var i = 0; i < CrewBoardsRows.Length; i++){
			var Transform = CrewBoardsMenu.transform.Find("Panel/CrewBoardsMask/CrewBoardsRowHolder/BoardRow" + i);
			CrewBoardsRows[i] = Transform.gameObject;
			CrewBoardsNumbers[i] = (Text)Transform.Find("Number").GetComponent(typeof(Text));
			CrewBoardsNames[i] = (Text)Transform.Find("NameBox/CrewBoardsName").GetComponent(typeof(Text));
			CrewBoardsValues[i] = (Text)Transform.Find("ValueBox/CrewBoardsValue").GetComponent(typeof(Text));
			CrewBoardsValueBoxes[i] = (Image)Transform.Find("ValueBox").GetComponent(typeof(Image));
			CrewBoardsIcons[i] = (Image)Transform.Find("CrewBoardsIcon").GetComponent(typeof(Image));
			CrewBoardsTags[i] = (Text)Transform.Find("CrewBoardsIcon/CrewBoardsTag").GetComponent(typeof(Text));
			// Scale is forced to one and local z to zero so every row lies flat on the canvas
			// plane at its normal size.
			Transform.transform.localScale = Vector3.one;
			var Position = Transform.transform.localPosition;
			Position.z = 0;
			Transform.transform.localPosition = Position;
		}

		// Join Crew Board
		JoinCrewRows = new GameObject[7];
		JoinCrewTops = new Text[JoinCrewRows.Length];
		JoinCrewTops2 = new Text[JoinCrewRows.Length];
		JoinCrewNames = new Text[JoinCrewRows.Length];
		JoinCrewIcons = new Image[JoinCrewRows.Length];
		JoinCrewMembers = new Text[JoinCrewRows.Length];
		JoinCrewCareer = new Text[JoinCrewRows.Length];
		JoinCrewWeekly = new Text[JoinCrewRows.Length];
		JoinCrewTags = new Text[JoinCrewRows.Length];
		for (var i = 0; i < JoinCrewRows.Length; i++){
			Transform Transform;
			if (i == 0) Transform = CrewJoinRow.transform;
			else {
				Transform = ((GameObject)(Instantiate(CrewJoinRow))).transform;
				// SetParent keeps world position by default, so a copy under a scaled canvas can
				// pick up a changed local scale or depth; the lines after it undo that.
				Transform.SetParent(CrewJoinRow.transform.parent);
				Transform.transform.localScale = Vector3.one;
				var Position2 = Transform.transform.localPosition;
				Position2.z = 0;
				Transform.transform.localPosition = Position2;
			}
			JoinCrewRows[i] = Transform.gameObject;
			JoinCrewTops[i] = (Text)Transform.Find("PurchaseCenter/MessageMask/PurchaseCenterTop").GetComponent(typeof(Text));
			JoinCrewTops2[i] = (Text)Transform.Find("PurchaseCenter/MessageMask/PurchaseCenterTop2").GetComponent(typeof(Text));
			JoinCrewNames[i] = (Text)Transform.Find("PurchaseCenter/PurchaseCenterValue").GetComponent(typeof(Text));
			JoinCrewIcons[i] = (Image)Transform.Find("PurchaseCenter/PurchaseCenterImage").GetComponent(typeof(Image));
			JoinCrewMembers[i] = (Text)Transform.Find("PurchaseCenter/Stats/MembersBox/Members").GetComponent(typeof(Text));
			JoinCrewCareer[i] = (Text)Transform.Find("PurchaseCenter/Stats/CareerBox/Career").GetComponent(typeof(Text));
			JoinCrewWeekly[i] = (Text)Transform.Find("PurchaseCenter/Stats/WeeklyBox/Weekly").GetComponent(typeof(Text));
			JoinCrewTags[i] = (Text)Transform.Find("PurchaseCenter/PurchaseCenterImage/CrewTag").GetComponent(typeof(Text));
			// Each branch passes its own index instead of capturing i, because all iterations share
			// one loop variable and a lambda capturing it would read its final value.
			if (i == 0) ((Button)Transform.Find("PurchaseButtonPositive").GetComponent(typeof(Button))).onClick.AddListener(() => { JoinCrewButton(0); });
			else if (i == 1) ((Button)Transform.Find("PurchaseButtonPositive").GetComponent(typeof(Button))).onClick.AddListener(() => { JoinCrewButton(1); });
			else if (i == 2) ((Button)Transform.Find("PurchaseButtonPositive").GetComponent(typeof(Button))).onClick.AddListener(() => { JoinCrewButton(2); });
			else if (i == 3) ((Button)Transform.Find("PurchaseButtonPositive").GetComponent(typeof(Button))).onClick.AddListener(() => { JoinCrewButton(3); });
			else AddButtonListener((Button)Transform.Find("PurchaseButtonPositive").GetComponent(typeof(Button)), JoinCrewButton, i);
			Transform.transform.localScale = Vector3.one;
			var Position = Transform.transform.localPosition;
			Position.z = 0;
			Transform.transform.localPosition = Position;
		}

		//My Crew Members List
		CrewMineMemberRows = new Image[CrewMembersLimit];
		CrewMineMembersNames = new Text[CrewMembersLimit];
		CrewMineMembersWeekly = new Text[CrewMembersLimit];
		CrewMineMembersCareer = new Text[CrewMembersLimit];
		for (var i = 0; i < CrewMembersLimit; i++){
			Transform Transform;
			if (i == 0) Transform = CrewMineMembersRow.transform;
			else{
				Transform = ((GameObject)(Instantiate(CrewMineMembersRow))).transform;
				Transform.SetParent(CrewMineMembersRow.transform.parent);
			}
			Transform.transform.localScale = Vector3.one;
			Transform.transform.localRotation = Quaternion.identity;
			var Position = Transform.transform.localPosition;
			Position.z = 0;
			Transform.transform.localPosition = Position;
			// Each row gets its index in its name, so clones are not left with Unity's "(Clone)"
			// suffix.
			Transform.name = "CrewMineMembersRow" + i;
			CrewMineMemberRows[i] =  (Image)Transform.gameObject.GetComponent(typeof(Image));
			CrewMineMembersNames[i] =  (Text)Transform.Find("Name").GetComponent(typeof(Text));
			CrewMineMembersWeekly[i] =  (Text)Transform.Find("Weekly").GetComponent(typeof(Text));
			CrewMineMembersCareer[i] =  (Text)Transform.Find("Career").GetComponent(typeof(Text));
		}
		// One button is made per sprite in CrewIcons, using the same template-and-clone pattern,
		// and each button passes its index to CrewChooseIconSelect.
		for (var i = 0; i < CrewIcons.Count; i++){
			Transform Transform;
			if (i == 0) Transform = CrewChooseIconButton.transform;
			else{
				Transform = ((GameObject)(Instantiate(CrewChooseIconButton.gameObject))).transform;
				Transform.SetParent(CrewChooseIconButton.transform.parent);
			}
			Transform.transform.localScale = Vector3.one;
			Transform.transform.localRotation = Quaternion.identity;
			var Position = Transform.transform.localPosition;
			Position.z = 0;
			Transform.transform.localPosition = Position;
			Transform.gameObject.name = "CrewChooseIconButton" + i;
			((Image)Transform.GetComponent(typeof(Image))).sprite = CrewIcons[i];
			AddButtonListener((Button)Transform.GetComponent(typeof(Button)), CrewChooseIconSelect, i);
		}		
	}

	/// <summary>
	/// Despite the name, no flag is flipped here; the current MuteMusic and MuteSound values in
	/// Saver are applied to every music and sound source, and the profile mute icons show whichever
	/// is muted.
	/// </summary>
	public virtual void ToggleMute ()
	{
		for (var i = 0; i < MusicSources.Count; i++) MusicSources[i].SetActive(!Saver.GetBoolean("MuteMusic"));
		for (var i = 0; i < SoundSources.Count; i++) SoundSources[i].SetActive(!Saver.GetBoolean("MuteSound"));
		ProfileMuteMusic.SetActive(Saver.GetBoolean("MuteMusic"));
		ProfileMuteSound.SetActive(Saver.GetBoolean("MuteSound"));
		// Clearing Menu.TapSound silences tap feedback; when sound is on it is restored only if a
		// tap clip is assigned.
		if (Saver.GetBoolean("MuteSound")) Menu.TapSound = null;
		else {
			if (TapSound != null) Menu.TapSound = TapSound;
			CrowdSound.Play();
		}
		if (!Saver.GetBoolean("MuteMusic")) MusicSource.Play();
	}

	/// <summary>
	/// StoreRatePressedYet stops repeat taps in this session, and HasRated2 is saved at once so the
	/// flag survives a restart; the row is hidden one frame later.
	/// </summary>
	public virtual IEnumerator StoreRatePressed ()
	{
		if (!StoreRatePressedYet){
			StoreRatePressedYet = true;
			Saver.Set("HasRated2", true);
			Saver.Save();
			Menu.Rate();
			yield return null;
			StoreRowRate.SetActive(false);
		}
	}

	/// <summary>
	/// The reward of 20 is granted before the page opens, and the flag blocks a second reward in
	/// this session; once the row is hidden the Twitter row is shown as the next offer.
	/// </summary>
	public virtual IEnumerator StoreFacebookPressed ()
	{
		if (!StoreFacebookPressedYet){
			StoreFacebookPressedYet = true;
			Saver.Set("FacebookFollow", true);
			Saver.Save();
			AddCurrency(20);
			Application.OpenURL("http://facebook.com/evbebex");
			yield return null;
			StoreRowFacebook.SetActive(false);
			StoreRowTwitter.SetActive(true);
		}
	}

	/// <summary>
	/// Same pattern as the Facebook row: the flag is saved, 20 currency is added once, the page
	/// opens, and the row hides after one frame.
	/// </summary>
	public virtual IEnumerator StoreTwitterPressed ()
	{
		if (!StoreTwitterPressedYet){
			StoreTwitterPressedYet = true;
			Saver.Set("TwitterFollow", true);
			Saver.Save();
			AddCurrency(20);
			Application.OpenURL("http://twitter.com/evbebex");
			yield return null;
			StoreRowTwitter.SetActive(false);
		}
	}

	/// <summary>
	/// Empties the stored raid string and zeroes the grab counter.
	/// </summary>
	public virtual void ResetAsyncRaid ()
	{
		ClearRaidNotification();
		AsyncRaidDataGrabCounter = 0;
		Saver.Set("NextRaidData", string.Empty);
		Saver.Save();
	}

	/// <summary>
	/// The stored string is split on backticks; field 0 is ignored and fields 1 to 4 give name, civ
	/// name, tag and icon. It must have at least five fields and an integer icon field, or indexing
	/// or int.Parse throws.
	/// </summary>
	public virtual void GatherAsyncRaidData ()
	{
		var RaidData = Regex.Split(Saver.Get("NextRaidData"), "`");
		AsyncRaid = true;
		AsyncRaidPlayerName = RaidData[1];
		AsyncRaidCivName = RaidData[2];
		AsyncRaidTag = RaidData[3].ToUpper();
		AsyncRaidIcon = int.Parse(RaidData[4]);
	}

	public virtual void ClearRaidNotification ()
	{
	}

	/// <summary>
	/// Shorthand that passes IsUpgrade as false.
	/// </summary>
	public virtual void PlusThing (Super AmountAdded, Vector2 Location, bool IsCash, Color Col)
	{
		PlusThing(AmountAdded, false, Location, IsCash, Col);
	}

	public virtual void PlusThing (Super AmountAdded, bool IsCash)
	{
		/// where are you tapping?
		var UsingTouch = false;
		var Location = new Vector2();
		
		var TouchList = Input.touches;
		for (var k = 0; k < TouchList.Length; k++){
			var touch = TouchList[k];
			if (touch.phase == TouchPhase.Ended) {
				UsingTouch = true;
				Location.x = touch.position.x;
				Location.y = touch.position.y;
				break;
			}
		}
		if (!UsingTouch){
			Location.x = Input.mousePosition.x;
			Location.y = Input.mousePosition.y;
		}
		// The location handed on is the screen position of a point 0.2 units above the current
		// ball, not the tap point found above.
		var screenPos = ((Camera)GetComponent(typeof(Camera))).WorldToScreenPoint(Balls[BallIndex].transform.position + new Vector3(0,0.2f,0));
		Location = new Vector2(screenPos.x, screenPos.y);
		PlusThing(AmountAdded, false, Location, IsCash, Color.white);
	}

	public virtual void PlusThing (Super AmountAdded, bool IsUpgrade, Vector2 Location, bool IsCash, Color Col)
	{
		// Converts screen pixels to canvas units centred on the screen. For example, on a
		// 1080x1920 screen with scaleFactor 2, a point at (1080, 1920) becomes (270, 480 + 40 =
		// 520).
		Location.x = (Location.x - Screen.width / 2)/TheCanvas.scaleFactor;
		Location.y = (Location.y - Screen.height / 2)/TheCanvas.scaleFactor + 40;
		// Pluses is used as a ring: when the index passes the end it wraps to 0, so the oldest
		// label is reused.
		if (PlusesIndex >= Pluses.Length) PlusesIndex = 0;
		var s = "";
		if (IsCash) s = "+";
		// Cash amounts get a leading "+" and normal style; other amounts get italic text with no
		// sign.
		Pluses[PlusesIndex].text = s + Super.SuperString(Super.Even(AmountAdded));
		if (IsCash) Pluses[PlusesIndex].fontStyle = FontStyle.Normal;
		else Pluses[PlusesIndex].fontStyle = FontStyle.Italic;
		StartCoroutine(HandlePlus(PlusesIndex, Location, IsCash, IsCritical, Col));
		PlusesIndex++;
	}

	/// <summary>
	/// Runs one label for its whole life. The label is shown fully opaque at Location, animated
	/// each frame, then deactivated.
	/// </summary>
	public virtual IEnumerator HandlePlus (int Index, Vector2 Location, bool IsCash, bool Crit, Color Col)
	{
		Pluses[Index].gameObject.SetActive(true);
		PlusGradients[PlusesIndex].GradientColor(Col);
		var Color = Pluses[Index].color;
		Color.a = 1.0f;
		Pluses[Index].color = Color;
		var Position = PlusRects[Index].localPosition;
		Position.x = Location.x;
		PlusRects[Index].localPosition = Position;
		var Position2 = PlusRects[Index].localPosition;
		Position2.y = Location.y;
		PlusRects[Index].localPosition = Position2;
		PlusRects[Index].localScale = Vector3.one;
		// A cash label drifts up 50 units. Other labels head for a fixed height near the top of
		// the canvas, 70 units below it in menus and 86 in game, and move at half speed.
		var FinalPos = PlusRects[Index].localPosition.y + 50;
		var MoveSpeed = 1.0f;
		if (!IsCash){
			if (!InGame) FinalPos = Screen.height / 2 / TheCanvas.scaleFactor - 70;
			else FinalPos = Screen.height / 2 / TheCanvas.scaleFactor - 86;
			MoveSpeed = 0.5f;
		}
		var i = 0.0f;
		// i runs from 0 to 1 by deltaTime times MoveSpeed, so a cash label lasts about one second
		// and any other label about two.
		while (i < 1){
			var Position3 = PlusRects[Index].localPosition;
			// Lerping by deltaTime*10 each frame makes the label ease toward its target height,
			// fast at first and then slowing.
			Position3.y = Mathf.Lerp(PlusRects[Index].localPosition.y, FinalPos, Time.deltaTime * 10);
			PlusRects[Index].localPosition = Position3;
			if (!IsCash){
				var XOffset = 0;
				if (!InGame) XOffset = -176;
				else XOffset = -176;
				var Position4 = PlusRects[Index].localPosition;
				// 0.017453292 converts degrees to radians, so the sine eases from 0 to 1 as i goes
				// from 0 to 1/3. Over that span the target x moves from the centre toward the
				// right edge, less the 176 offset.
				Position4.x = Mathf.Lerp(PlusRects[Index].localPosition.x,  Mathf.Sin(Mathf.Clamp(i * 3, 0, 1.0f) * 90 * 0.017453292f) * (Screen.width/2) / TheCanvas.scaleFactor + XOffset * Mathf.Sin(Mathf.Clamp(i * 3, 0, 1.0f) * 90 * 0.017453292f), Time.deltaTime * 20);
				PlusRects[Index].localPosition = Position4;
				var Pivot = PlusRects[Index].pivot;
				// The pivot moves from the centre to the right edge along with the label, so the
				// text ends up right-aligned at its target.
				Pivot.x = Mathf.Lerp(0.5f, 1.0f, Mathf.Sin(Mathf.Clamp(i * 3, 0, 1.0f) * 90 * 0.017453292f));
				PlusRects[Index].pivot = Pivot;
			}
			// Scale shrinks in a straight line from 1 at the start to 0.6 at i = 1.
			PlusRects[Index].localScale = Vector3.one * (1.0f - i * 0.4f);
			if (IsCash){
				var Euler = PlusRects[Index].eulerAngles;
				// Cash labels turn about y in step with their x position; for example, x = 100
				// gives 20 degrees.
				Euler.y = PlusRects[Index].localPosition.x * 0.2f;
				PlusRects[Index].eulerAngles = Euler;
			}else{
				var Euler2 = PlusRects[Index].eulerAngles;
				Euler2.y = 0;
				PlusRects[Index].eulerAngles = Euler2;
			}
			// Fading starts after i passes 0.38. Critical labels lose 1 alpha per second and stay
			// visible longer; other labels lose 3 per second.
			if (i > 0.38f){
				if (Crit){
					var Color2 = Pluses[Index].color;
					Color2.a = Pluses[Index].color.a - Time.deltaTime * 1.0f;
					Pluses[Index].color = Color2;
				}else{
					var Color3 = Pluses[Index].color;
					Color3.a = Pluses[Index].color.a - Time.deltaTime * 3;
					Pluses[Index].color = Color3;
				}
			}
			yield return null;
			i += Time.deltaTime * MoveSpeed;
		}
		Pluses[Index].gameObject.SetActive(false);
	}
}
