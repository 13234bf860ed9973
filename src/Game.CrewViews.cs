/*
 * Runs the crew screens: kicking members, drawing your crew's roster and scrolling motto banner,
 * chat lines, the leaderboards, the create-crew form and motto changes. Network actions are
 * coroutines that post a WWWForm with a nested-hash check value. After a successful kick they
 * re-parse the crew through ParseYourCrew and redraw it with InCrew. The create form unlocks in a
 * chain: CrewCheckName and CrewCheckTag set the approval flags, CrewCheckBadge unlocks the
 * optional controls, and CrewCheckCreate enables the button once Cash also suffices. CrewHeartbeat
 * ticks once a second to run down the conquest countdown and repeat the create check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Text.RegularExpressions;

public partial class Game : MonoBehaviour
{
		/// <summary>
		/// Posts a kick for the member at Index in YourCrew.Members. The server replies "-1"
		/// (caller is not coach), "-2" (member not found) or a crew payload that is parsed and
		/// redrawn. The kick menu closes whatever the outcome, including connection errors.
		/// </summary>
		public virtual IEnumerator CrewKick (int Index)
		{
				print("KickCrew: " + Index);

				WWWForm Form = new WWWForm();
				Form.AddField("DeviceID", Settings.DeviceID);
				Form.AddField("CrewID", Saver.GetInt("CrewID"));
				Form.AddField("KickNum", YourCrew.Members[Index].ID);
				// The check value hashes two inner hashes: one over device ID and crew ID, one
				// over the target's member ID plus 3002. The addition happens before
				// concatenation, so member ID 5 hashes "KICK_SALT_3" followed by "3007".
				string scra = Menus.Hash(Menus.Hash(Settings.DeviceID + "KICK_SALT_1" + Saver.GetInt("CrewID")) + "KICK_SALT_2" + Menus.Hash("KICK_SALT_3" + (YourCrew.Members[Index].ID + 3002)));
				Form.AddField("scra", scra);

				WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewKick.php", Form);
				yield return Call;

				if (string.IsNullOrEmpty(Call.error))
				{
						print(Call.text);
						// The error codes are tested before parsing so they never reach
						// ParseYourCrew; a payload that fails to parse reports format error "6".
						if (Call.text == "-1")
						{
								Menu.Popup("You are not the coach of this team.");
						}
						else if (Call.text == "-2")
						{
								Menu.Popup("Could not find player with that name in your team.");
						}
						else if (ParseYourCrew(Call.text))
						{
								InCrew();
						}
						else
						{
								CrewFormatError("6");
						}
				}
				else
				{
						CrewConnectionError();
				}

				CrewKickMenu.SetActive(false);
		}

		/// <summary>
		/// Lets a button listener with an int argument start CrewKick; AddCrewKickButtons binds
		/// each kick button here with its own row index.
		/// </summary>
		public virtual void CrewKickButtonEvent (int Index)
		{
				StartCoroutine(CrewKick(Index));
		}

		/// <summary>
		/// Switches to the in-crew view and fills header, bonus and every roster slot from
		/// YourCrew; the admin-only branches index CrewKickButtons, which AddCrewKickButtons
		/// builds.
		/// </summary>
		public virtual void InCrew ()
		{
				CrewLoadingWheel.SetActive(false);
				CrewOutMenu.SetActive(false);
				CrewInMenu.SetActive(true);
				ChangeInCrewCategory(0);
				// Stopping first keeps a single ticker loop running; both calls use the string
				// form because StopCoroutine by name only stops coroutines started by name.
				StopCoroutine("ScrollMessage");
				StartCoroutine("ScrollMessage");

				if (YourCrew.IsAdmin)
				{
						// The kick button only appears when there is someone besides the coach to
						// remove.
						if (YourCrew.Members.Length > 1)
						{
								CrewMineKickButton.gameObject.SetActive(true);
						}
						else
						{
								CrewMineKickButton.gameObject.SetActive(false);
						}
						CrewMineMottoButton.gameObject.SetActive(true);
				}
				else
				{
						CrewMineKickButton.gameObject.SetActive(false);
						CrewMineMottoButton.gameObject.SetActive(false);
				}

				CrewMineTag.text = YourCrew.Tag;
				CrewMineName.text = YourCrew.Name;
				CrewMineDescription.text = (Settings.Language == "English" ? "Founded" : "") + " " + YourCrew.FoundingDate.Replace("-", ".").Replace("-", ".");
				CrewMineMembersValue.text = YourCrew.Members.Length + "/" + CrewMembersLimit;
				CrewMineInviteCodeValue.text = YourCrew.InviteCode;
				CrewMineIcon.sprite = CrewIcons[YourCrew.Icon];
				CrewMineCareer.text = YourCrew.Career.ToString();
				CrewMineWeekly.text = YourCrew.Weekly.ToString();
				// The bonus grows linearly with member count: 5 members at a CrewBonusPercentage
				// of 2.5 show "+12.5%" and the formula "2.5% x 5".
				CrewMineProductionValue.text = "+" + ((YourCrew.Members.Length) * CrewBonusPercentage).ToString("F1") + "%";
				CrewMineProductionFormula.text = CrewBonusPercentage + "% x " + YourCrew.Members.Length;
				CrewMineShowMotto();

				print(YourCrew.IndexYou);

				// Walks every one of the CrewMembersLimit slots, not just the members, so stale
				// rows from a larger roster get reset to dimmed placeholders; every row array
				// needs at least CrewMembersLimit entries.
				int ixx = 0;
				while (ixx < CrewMembersLimit)
				{
						// Resetting to white each pass drops the gold highlight from a row that
						// used to be yours.
						CrewMineMembersNames[ixx].color = new Color(1, 1, 1, 0.95f);
						if (ixx < YourCrew.Members.Length)
						{
								// Your own row is tinted gold, and its career and weekly texts are
								// kept in InCrewYourCareer and InCrewYourWeekly.
								if (ixx == YourCrew.IndexYou)
								{
										CrewMineMembersNames[ixx].color = new Color32(244, 236, 104, 255);
										InCrewYourCareer = CrewMineMembersCareer[ixx];
										InCrewYourWeekly = CrewMineMembersWeekly[ixx];
								}
								if (ixx == YourCrew.IndexAdmin)
								{
										CrewMineMembersNames[ixx].text = (ixx + 1) + ". [" + Loc.L("Coach") + "] " + YourCrew.Members[ixx].Name;
								}
								else
								{
										CrewMineMembersNames[ixx].text = (ixx + 1) + ". " + YourCrew.Members[ixx].Name;
								}
								// Forces full opacity but keeps whichever tint, white or gold, was
								// chosen above.
								CrewMineMembersNames[ixx].color = new Color(CrewMineMembersNames[ixx].color.r, CrewMineMembersNames[ixx].color.g,
								                                            CrewMineMembersNames[ixx].color.b, 1);

								if (YourCrew.IsAdmin)
								{
										// The coach's own row is matched by name against
										// PlayerName rather than by IndexAdmin, and its kick
										// button stays hidden.
										if (YourCrew.Members[ixx].Name == Menus.PlayerName)
										{
												CrewKickButtons[ixx].gameObject.SetActive(false);
										}
										else
										{
												CrewKickButtons[ixx].gameObject.SetActive(true);
												CrewKickButtonTexts[ixx].text = YourCrew.Members[ixx].Name;
										}
								}

								CrewMineMemberRows[ixx].color = new Color(CrewMineMemberRows[ixx].color.r, CrewMineMemberRows[ixx].color.g,
								                                          CrewMineMemberRows[ixx].color.b, 1);
								CrewMineMembersWeekly[ixx].text = YourCrew.Members[ixx].Weekly.ToString();
								CrewMineMembersCareer[ixx].text = YourCrew.Members[ixx].Career.ToString();
						}
						else
						{
								// Kick buttons are only touched for admins; for other players they
								// keep their previous state.
								if (YourCrew.IsAdmin)
								{
										CrewKickButtons[ixx].gameObject.SetActive(false);
								}
								CrewMineMemberRows[ixx].color = new Color(CrewMineMemberRows[ixx].color.r,
								                                          CrewMineMemberRows[ixx].color.g,
								                                          CrewMineMemberRows[ixx].color.b, 0.5f);
								CrewMineMembersNames[ixx].color = new Color(CrewMineMembersNames[ixx].color.r,
								                                            CrewMineMembersNames[ixx].color.g,
								                                            CrewMineMembersNames[ixx].color.b, 0.5f);
								CrewMineMembersNames[ixx].text = (ixx + 1) + ".";
								CrewMineMembersWeekly[ixx].text = "-";
								CrewMineMembersCareer[ixx].text = "-";
						}
						ixx++;
				}
		}

		/// <summary>
		/// Waits one frame so layout has sized the message rect, then either centres a short
		/// message or runs two copies as a looping ticker until InCrew stops it.
		/// </summary>
		public virtual IEnumerator ScrollMessage ()
		{
				yield return null;

				// A message that fits with a 70-unit margin is centred, and the second copy is
				// parked far off to the right at x 9999.
				if (CrewMineMessageRect.sizeDelta.x < (CrewMineMessageParent.sizeDelta.x - 70))
				{
						CrewMineMessageRect.anchoredPosition = new Vector2(CrewMineMessageParent.sizeDelta.x / 2 - CrewMineMessageRect.sizeDelta.x / 2, CrewMineMessageRect.anchoredPosition.y);
						CrewMineMessageRect2.anchoredPosition = new Vector2(9999, CrewMineMessageRect2.anchoredPosition.y);
						yield break;
				}

				// The copies start 70 units apart and both move left by 50 units per second,
				// scaled by the canvas scaleFactor.
				CrewMineMessageRect.anchoredPosition = new Vector2(100, CrewMineMessageRect.anchoredPosition.y);
				CrewMineMessageRect2.anchoredPosition = new Vector2(CrewMineMessageRect.anchoredPosition.x + CrewMineMessageRect.sizeDelta.x + 70, CrewMineMessageRect2.anchoredPosition.y);
				while (true)
				{
						CrewMineMessageRect.anchoredPosition = new Vector2(CrewMineMessageRect.anchoredPosition.x - 50 * Time.deltaTime * TheCanvas.scaleFactor, CrewMineMessageRect.anchoredPosition.y);
						CrewMineMessageRect2.anchoredPosition = new Vector2(CrewMineMessageRect2.anchoredPosition.x - 50 * Time.deltaTime * TheCanvas.scaleFactor, CrewMineMessageRect2.anchoredPosition.y);
						// Once a copy is fully past the left edge (x below minus its width), it
						// jumps behind the other copy plus 70, or to the parent's right edge if
						// that lies further right. The gap therefore never drops under 70.
						if (CrewMineMessageRect.anchoredPosition.x < (-CrewMineMessageRect.sizeDelta.x))
						{
								CrewMineMessageRect.anchoredPosition = new Vector2(Mathf.Max(CrewMineMessageParent.sizeDelta.x, CrewMineMessageRect2.anchoredPosition.x +
								                                                             CrewMineMessageRect2.sizeDelta.x + 70), CrewMineMessageRect.anchoredPosition.y);
						}
						if (CrewMineMessageRect2.anchoredPosition.x < (-CrewMineMessageRect2.sizeDelta.x))
						{
								CrewMineMessageRect2.anchoredPosition = new Vector2(Mathf.Max(CrewMineMessageParent.sizeDelta.x, CrewMineMessageRect.anchoredPosition.x +
								                                                              CrewMineMessageRect.sizeDelta.x + 70), CrewMineMessageRect2.anchoredPosition.y);
						}
						yield return null;
				}
		}

		/// <summary>
		/// The quotes and dash are added only for a non-empty motto, so admin "Ace" with motto "Go"
		/// reads [Coach] Ace - "Go", and with no motto just [Coach] Ace.
		/// </summary>
		public virtual void CrewMineShowMotto ()
		{
				string Prefix = string.Empty;
				string Suffix = string.Empty;
				if (YourCrew.Motto != string.Empty)
				{
						Prefix = " - \"";
						Suffix = "\"";
				}
				CrewMineMessage.text = "[" + Loc.L("Coach") + "] " + YourCrew.AdminName + Prefix + YourCrew.Motto + Suffix;
				// The second ticker copy must carry the same text for the seamless loop.
				CrewMineMessage2.text = CrewMineMessage.text;
		}

		/// <summary>
		/// After one frame, if the chat menu is open, waits 20 seconds, sets LastCrewChatUpdate to
		/// 9999 and starts CheckChat. The break means each call schedules at most one refresh;
		/// CrewShowMessages starts a new ChatRefresh each time it runs.
		/// </summary>
		public virtual IEnumerator ChatRefresh ()
		{
				yield return null;
				while (CrewChatMenu.activeInHierarchy)
				{
						yield return new WaitForSeconds(20);
						LastCrewChatUpdate = 9999;
						StartCoroutine(CheckChat());
						break;
				}
		}

		/// <summary>
		/// Mess holds records split by ";" with player and message split by ",". Records without
		/// exactly two fields are skipped, so "a,hi;b" adds only a/hi. Fields are unescaped only
		/// after splitting, and the lists are appended to without clearing, so messages build up
		/// across calls.
		/// </summary>
		public virtual void CrewShowMessages (string Mess)
		{
				string[] All = Regex.Split(Mess, ";");
				for (int i = 0; i < All.Length; i++)
				{
						string[] EachMessage = Regex.Split(All[i], ",");
						if (EachMessage.Length == 2)
						{
								CrewChatPlayers.Add(Menus.NUnEscapeURL(EachMessage[0]));
								CrewChatMessages.Add(Menus.NUnEscapeURL(EachMessage[1]));
						}
				}

				// Clones the template Text until there is one object per stored message; surplus
				// objects are hidden below rather than destroyed.
				while (CrewChatMessageObjects.Count < CrewChatPlayers.Count)
				{
						GameObject NewMessageObject = Instantiate(CrewChatMessageObject);
						NewMessageObject.transform.SetParent(CrewChatMessageObject.transform.parent);
						NewMessageObject.transform.localScale = Vector3.one;
						NewMessageObject.transform.localPosition = new Vector3(NewMessageObject.transform.localPosition.x,
						                                                       NewMessageObject.transform.localPosition.y, 0);
						NewMessageObject.transform.localRotation = Quaternion.identity;
						CrewChatMessageObjects.Add(NewMessageObject.GetComponent<Text>());
				}

				for (int i = 0; i < CrewChatMessageObjects.Count; i++)
				{
						if (i < CrewChatPlayers.Count)
						{
								CrewChatMessageObjects[i].gameObject.SetActive(true);
								// Both name and message pass through CrewChatEscapeTags, so player
								// text cannot open its own rich-text tags inside the coloured
								// markup.
								CrewChatMessageObjects[i].text = "<color=#c6c6c6><b>" + CrewChatEscapeTags(CrewChatPlayers[i]) + "</b></color> <color=#e7e7e7>" + CrewChatEscapeTags(CrewChatMessages[i]) + "</color>";
						}
						else
						{
								CrewChatMessageObjects[i].gameObject.SetActive(false);
						}
				}
				StartCoroutine("ChatRefresh");
		}

		/// <summary>
		/// Puts a zero-width space after every "&lt;", which stops Unity rich text from reading a
		/// tag while the visible text looks the same; null or empty input comes back unchanged.
		/// </summary>
		private static string CrewChatEscapeTags (string Value)
		{
				if (string.IsNullOrEmpty(Value))
				{
						return Value;
				}
				return Value.Replace("<", "<\u200B");
		}

		public virtual IEnumerator CrewBoards (int List) { return CrewBoardDownload(List); }

		/// <summary>
		/// BoardToShow 0 draws the weekly conquest board with prize banner; any other value draws
		/// the career board. The list and your rank are cached in the matching Last* fields.
		/// </summary>
		public virtual void ShowBoards (List<Crew> Crews, int YourCrewRank)
		{
				CrewLoadingWheel.SetActive(false);
				CrewInMenu.SetActive(true);
				CrewBoardsMenu.SetActive(true);
				CrewBoardsWeeklyBanner.SetActive(false);
				CrewBoardsCareerBanner.SetActive(false);
				CrewChatMenu.SetActive(false);

				if (BoardToShow == 0)
				{
						LastConquestMessage = Crews;
						LastConquestRank = YourCrewRank;
						CrewBoardsWeeklyBanner.SetActive(true);
						CrewUpdateConquestSecondsRemaining();
						CrewBoardsWeeklyPrizeAmounts[0].text = "1st: +" +
								Mathf.Round(Menus.Tune("TuneWeeklyPrize1"));
						CrewBoardsWeeklyPrizeAmounts[1].text = "2nd: +" +
								Mathf.Round(Menus.Tune("TuneWeeklyPrize2"));
						CrewBoardsWeeklyPrizeAmounts[2].text = "3rd: +" +
								Mathf.Round(Menus.Tune("TuneWeeklyPrize3"));
						CrewBoardsWeeklyPrizeAmounts[3].text = "4-10th: +" +
								Mathf.Round(Menus.Tune("TuneWeeklyPrize4"));
				}
				else
				{
						LastCareerMessage = Crews;
						LastCareerRank = YourCrewRank;
						CrewBoardsCareerBanner.SetActive(true);
				}

				// Rows 0-9 are the top ten, numbered 1-10. Rows 10-12 show your neighbours by
				// rank: rank 57 labels them 56, 57 and 58. Entries with a null Name hide their
				// row.
				for (int i = 0; i < Crews.Count; i++)
				{
						if (Crews[i].Name != null)
						{
								CrewBoardsRows[i].SetActive(true);
								if (i < 10)
								{
										CrewBoardsNumbers[i].text = (i + 1).ToString();
								}
								else if (i == 10)
								{
										CrewBoardsNumbers[i].text = (YourCrewRank - 1).ToString();
								}
								else if (i == 11)
								{
										CrewBoardsNumbers[i].text = YourCrewRank.ToString();
								}
								else if (i == 12)
								{
										CrewBoardsNumbers[i].text = (YourCrewRank + 1).ToString();
								}
								CrewBoardsNames[i].text = Crews[i].Name;
								if (BoardToShow == 0)
								{
										CrewBoardsValueBoxes[i].sprite = CrewBoardsWeeklyBox;
										CrewBoardsValues[i].text = Crews[i].Weekly.ToString();
								}
								else
								{
										CrewBoardsValueBoxes[i].sprite = CrewBoardsCareerBox;
										CrewBoardsValues[i].text = Crews[i].Career.ToString();
								}
								CrewBoardsTags[i].text = Crews[i].Tag;
								CrewBoardsIcons[i].sprite = CrewIcons[Crews[i].Icon];
						}
						else
						{
								CrewBoardsRows[i].SetActive(false);
						}
				}
		}

		public virtual void CrewUpdateConquestSecondsRemaining ()
		{
				// Splits the countdown into days, hours, minutes and seconds, e.g. 93784 gives 1d,
				// 2h (7384/3600), 3m (184/60) and 4s.
				int d = (int)Mathf.Floor(ConquestSecondsRemaining / 86400);
				int h = (int)Mathf.Floor((ConquestSecondsRemaining % 86400) / 3600);
				int m = (int)Mathf.Floor(((ConquestSecondsRemaining % 86400) % 3600) / 60);
				int s = ((ConquestSecondsRemaining % 86400) % 3600) % 60;

				CrewBoardsConquestEnds.text = d + "d " + h + "h " + m + "m " + s + "s";
		}

		/// <summary>
		/// Clears the create form and leaves only the name field editable; the check chain unlocks
		/// the rest as input becomes valid.
		/// </summary>
		public virtual void CrewCreateReset ()
		{
				CrewNameApproved = false;
				CrewTagApproved = false;
				CrewCreateName.text = string.Empty;
				CrewCreateNameError.gameObject.SetActive(false);
				CrewCreateTag.interactable = false;
				CrewCreateTag.text = string.Empty;
				CrewCreateTagError.gameObject.SetActive(false);
				CrewCreatePrivacy.interactable = false;
				CrewCreateIcon.interactable = false;
				CrewCreateButton.interactable = false;
				CrewCreateMotto.interactable = false;
				CrewCreateIconTag.text = string.Empty;
		}

		public virtual void CrewCheckName ()
		{
				// Doubled spaces collapse once per call, so a run of three spaces becomes two; a
				// lone space is cleared.
				CrewCreateName.text = Menu.KeyboardLetNumSpace(CrewCreateName.text);
				CrewCreateName.text = CrewCreateName.text.Replace("  ", " ");
				if (CrewCreateName.text.Length == 1 && CrewCreateName.text == " ")
						CrewCreateName.text = string.Empty;
				// A name under 4 characters also locks the tag field and the create button, while
				// a valid name only unlocks the tag field.
				if (CrewCreateName.text.Length < 4)
				{
						CrewNameApproved = false;
						CrewCreateNameError.gameObject.SetActive(true);

						CrewCreateTag.interactable = false;
						CrewCreateButton.interactable = false;
				}
				else
				{
						CrewNameApproved = true;
						CrewCreateNameError.gameObject.SetActive(false);
						CrewCreateTag.interactable = true;
				}
				CrewCheckBadge();
		}

		public virtual void CrewCheckTag ()
		{
				CrewCreateTag.text = Menu.KeyboardLetNumSpace(CrewCreateTag.text);
				CrewCreateTag.text = CrewCreateTag.text.Replace("  ", " ");
				CrewCreateTag.text = CrewCreateTag.text.ToUpper();
				if (CrewCreateTag.text.Length == 1 && CrewCreateTag.text == " ")
						CrewCreateTag.text = string.Empty;
				// The length check runs before truncation, so any input of 3 or more passes and is
				// then cut to exactly 3 uppercase characters, which are mirrored on the badge
				// preview.
				if (CrewCreateTag.text.Length < 3)
				{
						CrewTagApproved = false;
						CrewCreateButton.interactable = false;
						CrewCreateTagError.gameObject.SetActive(true);
				}
				else
				{
						CrewTagApproved = true;
						CrewCreateTagError.gameObject.SetActive(false);
				}
				if (CrewCreateTag.text.Length > 3)
						CrewCreateTag.text = CrewCreateTag.text.Substring(0, 3);
				CrewCreateIconTag.text = CrewCreateTag.text;
				CrewCheckBadge();
		}

		public virtual void CrewCheckBadge ()
		{
				if (CrewNameApproved && CrewTagApproved)
				{
						CrewCreatePrivacy.interactable = true;
						CrewCreateIcon.interactable = true;
						CrewCreateMotto.interactable = true;
				}
				else
				{
						CrewCreatePrivacy.interactable = false;
						CrewCreateIcon.interactable = false;
						CrewCreateMotto.interactable = false;
				}
				CrewCheckCreate();
		}

		/// <summary>
		/// Repeats the flag test on every call because Cash can change between heartbeats.
		/// </summary>
		public virtual void CrewCheckCreate ()
		{
				// Creating also needs enough Cash. CrewHeartbeat calls this every second so the button
				// enables once the player has enough.
				if (CrewNameApproved && CrewTagApproved && Saver.GetSuper("Cash") >= CrewPietyRequirement) CrewCreateButton.interactable = true;
				else
						CrewCreateButton.interactable = false;
		}

		/// <summary>
		/// Adds one to each elapsed-seconds counter per tick, clamps the conquest countdown at zero
		/// and redraws it.
		/// </summary>
		public virtual IEnumerator CrewHeartbeat ()
		{
				while (true)
				{
						CrewCheckCreate();
						TimeSinceLastCrewButton++;
						LastConquestBoardUpdate++;
						LastCareerBoardUpdate++;
						ConquestSecondsRemaining--;
						if (ConquestSecondsRemaining < 0)
						{
								ConquestSecondsRemaining = 0;
						}
						CrewUpdateConquestSecondsRemaining();
						yield return new WaitForSeconds(1);
				}
		}

		public virtual void CrewChooseIconSelect (int IconIndex)
		{
				CrewCreateIconImage.sprite = CrewIcons[IconIndex];
				CrewChooseIconMenu.SetActive(false);
				CrewCreateIconIndex = IconIndex;
		}

		/// <summary>
		/// Sends privacy as 0 or 1 with the motto escaped once; that same escaped string is both
		/// hashed and posted.
		/// </summary>
		public virtual IEnumerator CrewMottoSubmitExecute ()
		{
				WWWForm Form = new WWWForm();
				int Privacy = 0;
				if (CrewMottoPrivacy.isOn)
				{
						Privacy = 1;
				}
				int CrewID = Saver.GetInt("CrewID");
				string CrewMotto = Menus.NEscapeURL(CrewMottoSubmitBox.text);
				string scra = Menus.Hash(Menus.Hash("MOTTO_SALT_1" + Settings.DeviceID + "MOTTO_SALT_2") + "MOTTO_SALT_3" +
				                         Menus.Hash(CrewMotto + "MOTTO_SALT_4" + Privacy));

				Form.AddField("DeviceID", Settings.DeviceID);
				Form.AddField("CrewID", Saver.GetInt("CrewID").ToString());
				Form.AddField("CrewPrivacy", Privacy.ToString());
				Form.AddField("CrewMotto", CrewMotto);
				Form.AddField("scra", scra);

				// The local crew takes the new privacy before the request and the new motto after
				// it, without reading the reply.
				YourCrew.IsPrivate = CrewMottoPrivacy.isOn;

				WWW Call = new WWW("https://game-server.example/System/HockeyClicker/CrewMottoP.php", Form);
				yield return Call;

				print(Call.text);
				CrewMottoMenu.SetActive(false);
				YourCrew.Motto = CrewMottoSubmitBox.text;
				CrewMineShowMotto();
		}

		/// <summary>
		/// Builds one kick button per roster slot: slot 0 reuses the kick menu's first child, and
		/// the others are clones under the same parent.
		/// </summary>
		public virtual void AddCrewKickButtons ()
		{
				CrewKickButtons = new Button[CrewMembersLimit];
				CrewKickButtonTexts = new Text[CrewMembersLimit];

				Transform BaseK = CrewKickMenu.transform.GetChild(0);
				for (int i = 0; i < CrewMembersLimit; i++)
				{
						GameObject Kick = null;
						if (i == 0)
						{
								Kick = BaseK.gameObject;
						}
						else
						{
								Kick = Instantiate(BaseK.gameObject);
								Kick.transform.SetParent(BaseK.parent);

								// Cloned buttons get unit scale and zero z after reparenting so
								// they lie flat in the UI layer.
								Kick.GetComponent<RectTransform>().localScale = Vector3.one;
								Kick.GetComponent<RectTransform>().localPosition = new Vector3(Kick.GetComponent<RectTransform>().localPosition.x, Kick.GetComponent<RectTransform>().localPosition.y, 0);
						}
						Kick.name = "KickButton" + i;
						CrewKickButtons[i] = Kick.GetComponent<Button>();
						CrewKickButtonTexts[i] = Kick.transform.GetChild(0).gameObject.GetComponent<Text>();
						// Each listener carries its own index i, so CrewKickButtons[i] kicks
						// YourCrew.Members[i], matching the row order InCrew draws.
						AddButtonListener(CrewKickButtons[i], CrewKickButtonEvent, i);
				}
		}
}
