/*
 * Runs Game's timed coroutines: a per-frame pulse for notification badges, a half-second handoff
 * of kick points, and a one-second main tick that unlocks buttons by week, drives the store video
 * and sale timers, saves, and starts crew and raid checks. Skills stamp their use date from the
 * synced server clock. The crew calls read colon-separated answers whose second field replaces the
 * saved "Secret", and CrewAdvance hashes that saved value into its next request.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Hides every badge, then loops forever. t grows by four times the frame time, and each badge
    /// shown elsewhere gets alpha |sin t| and scale 0.5 + 0.7|sin t|. At t = π/2 a badge is opaque
    /// at 1.2 size, and at t = π it is transparent at 0.5, so one pulse lasts π/4, about 0.79
    /// seconds.
    /// </summary>
    IEnumerator BlinkBadges()
    {
        float t = 0f;
        for(int i = 0; i < NotificationBadges.Length; i++)
        	NotificationBadges[i].gameObject.SetActive(false);
        while(true)
        {
            t += Time.deltaTime*4;
            for(int i = 0; i < NotificationBadges.Length; i++)
            {
                if(NotificationBadges[i].gameObject.activeInHierarchy)
                {
                	float a = Mathf.Abs(Mathf.Sin(t));
                	Color c = NotificationBadges[i].color;
                	c.a = a;
                    NotificationBadges[i].color = c;
                    NotificationBadges[i].transform.localScale = Vector3.one*(Mathf.Abs(Mathf.Sin(t))*.7f+.5f);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// The saved total goes to SmoothKicks before it is overwritten, so points earned in one
    /// half-second reach SmoothKicks a full tick after that period ends. The running total then
    /// restarts at zero.
    /// </summary>
    IEnumerator SuperMinuteTicker()
    {
        while(true)
        {
            StartCoroutine(SmoothKicks(KickPointsLastTick));
            KickPointsLastTick = KickPointsThisTick;
            KickPointsThisTick = new Super(0);
            yield return new WaitForSeconds(.5f);
        }
    }

    IEnumerator MainTicker()
    {
        Super PointsThisTick;
        while(true)
        {
            SaveCounter++;
            // A tuned week of 0 turns the weekly reset off. Otherwise a change of tuned week
            // zeroes WeeklyRewards and stores the new week, so the reset happens once per change.
            // Tune throws if the key was never added.
            if(Menus.Tune("TuneConquestWeek")!=0)
            {
                if(Menus.Tune("TuneConquestWeek") != Saver.GetInt("ConquestWeek"))
                {
                    Saver.Set("WeeklyRewards",0);
                    Saver.SetInt("ConquestWeek",Menus.Tune("TuneConquestWeek"));
                    AddWeekly(0);
                }
            }
            TimeSinceLastAd++;
            AsyncRaidDataGrabCounter++;
            CashNotificationCounter++;
            // The video countdown advances only while a rewarded video is ready, nothing is in
            // play or transitioning, and the store is unlocked.
            if(Menu.CachedVideo() && !InGame && !SessionTransitioning && !OpponentFound && TotalWeek()+1 >= StoreAllowedWeek)
            {
            	StoreVideoCounter++;
            }
            // This tests equality, not at-least. The row is shown, and cash or diamonds are rolled
            // at even odds, only on the tick the counter hits StoreVideoTrigger.
            if(StoreVideoCounter==StoreVideoTrigger)
            {
            	StoreVideoCash = (Random.value <= .5f) ? false : true;
            	StoreVideoRow.SetActive(true);
            	StoreNotificationVideo.SetActive(true);
            	if(StoreVideoCash)
            	{
            		StoreVideoRowName.color = new Color32(210,255,139,255);
            		StoreVideoRowSprite.sprite = StoreRowCash;
            	}
            	else
            	{
            		StoreVideoRowName.color = new Color32(154,255,251,255);
            		StoreVideoRowSprite.sprite = StoreRowDiamonds;
            	}
            	Tutorial(20);
                NotificationStore.SetActive(true);
            }

            PointsThisTick = CalculateOffense(true);
            StartCoroutine(SmoothPoints(true,PointsThisTick));
            YourPointsThisTick = PointsThisTick;
            StartCoroutine(CrewTick());
            UpdatePanes();
            CheckSkills();
            // The week checks add one to TotalWeek(). With DefenseAllowedWeek 3, the button shows
            // once TotalWeek() reaches 2. Tutorial is called on every tick while the feature is
            // unlocked.
            if(TotalWeek()+1 >= DefenseAllowedWeek)
            {
                Tutorial(9);
                MainButtonDefense.gameObject.SetActive(true);
            }else MainButtonDefense.gameObject.SetActive(false);

            if(TotalWeek()+1 >= PlaysAllowedWeek)
            {
                Tutorial(10);
                MainButtonSkills.gameObject.SetActive(true);
            }else MainButtonSkills.gameObject.SetActive(false);

            if(TotalWeek()+1 >= StoreAllowedWeek)
            {
                Tutorial(14);
                MainButtonStore.gameObject.SetActive(true);
                // The sale cycle skips German and Russian. TimeSinceSale lives in the save, so it
                // keeps counting across sessions. Once it passes TuneStoreSaleInterval it
                // restarts, and a 240-second sale begins with the IAP badges lit.
                if(Settings.Language!="German" && Settings.Language!="Russian")
                {
                    Saver.SetInt("TimeSinceSale",Saver.GetInt("TimeSinceSale")+1);
                    if(Saver.GetInt("TimeSinceSale")>Menus.Tune("TuneStoreSaleInterval"))
                    {
                        Saver.SetInt("TimeSinceSale",0);
                        SaleTimeRemaining = 240;
                        NotificationStore.SetActive(true);
                        Tutorial(15);
                        for(var i = 0; i < StoreIAPNotifications.Length; i++)
                        {
                            StoreIAPNotifications[i].SetActive(true);
                        }
                    }
                }
                // The banner shows the time left after the decrement: 125 gives m = 2 and s = 5,
                // printed as "2:05". For the first nine ticks, while 239 down to 231 remain, it
                // shows the upper-cased "Sale" text instead.
                if(SaleTimeRemaining>0)
                {
                    SaleTimeRemaining--;
                    StoreSaleBanner.transform.parent.gameObject.SetActive(true);
                    var t = SaleTimeRemaining;
                    var m = Mathf.Floor(t/60);
                    var s = t%60;
                    var s_string = s.ToString();
                    if(s < 10)s_string = "0" + s.ToString();
                    if(SaleTimeRemaining > 230)StoreSaleBanner.text = Loc.L("Sale").ToUpper();else
                     StoreSaleBanner.text = m.ToString()+":"+s_string;
                }
                else
                {
                    // With no sale left, the banner and IAP badges are hidden again on every tick.
                    StoreSaleBanner.transform.parent.gameObject.SetActive(false);
                    for(var i = 0; i < StoreIAPNotifications.Length; i++)
                    {
                        StoreIAPNotifications[i].SetActive(false);
                    }
                }
            }
            else
            {
                MainButtonStore.gameObject.SetActive(false);
            }
            if(TotalWeek()+1 >= StadiumAllowedWeek)
            {
                Tutorial(11);
                MainButtonStadium.gameObject.SetActive(true);
            }else MainButtonStadium.gameObject.SetActive(false);
            // A tick whose incremented SaveCounter is still 1 or less only runs TickAchievements;
            // every later tick saves the game.
            if (SaveCounter > 1) SaveGame();
            else TickAchievements();
            StartCoroutine(new CheckAsyncRaid(this).GetEnumerator());
            // The two ifs without braces nest, so cash needs no transition, no opponent and an
            // owned quarterback, and civData must hold that key. In the inner test && binds before
            // ||, so cash drops when the game was seen with SeasonPractice 6, or whenever
            // SeasonPractice is 7.
            if(!SessionTransitioning && !OpponentFound)
            if(civData["quarterback"].owned > 0)
            {
                if(Saver.GetBoolean("SeenThisGame") && Saver.GetInt("SeasonPractice")==6 || Saver.GetInt("SeasonPractice")==7)
                StartCoroutine(DropCash(PickupsIndex));
            }
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// Without a synced server clock it shows the error and ends. Otherwise it stamps the use date
    /// in server time, then counts and saves the play before flashing.
    /// </summary>
    IEnumerator ActivateSkill(int Index)
    {
        if(!Menus.ServerTimeSynced)
        {
            Menu.Popup(Loc.L("errorServer"));
            yield return null;
        }
        else
        {
            SetSkillUseDate(Index,Menu.ServerTime().ToString());
            Saver.SetInt("TotalPlays",Saver.GetInt("TotalPlays")+1);
            Saver.Save();
            CheckSkills();
            StartCoroutine(FlashSkill(Index));
            // Skill 7 is never stored as LastSkill, so it cannot target itself.
            if(Index!=7)
            {
                Saver.SetInt("LastSkill",Index);
                Saver.Save();
            }
            // A pending doubler is spent by the next skill other than 6 or 7. That skill's
            // duration is doubled, and FixDurationAfterDelay is started for it.
            if(Index!=6 && Index!=7 && Saver.GetBoolean("SkillDoublerActive"))
            {
                Saver.Set("SkillDoublerActive",false);
                SkillDurations[Index] = SkillDurations[Index]*2;
                CheckSkills();
                StartCoroutine(FixDurationAfterDelay(Index));
            }
            // Skill 0 fires until SkillActive[0] turns false. Each pass adds kick points unless
            // StartingGame is set, then waits 1/SkillAmounts[0] seconds, so an amount of 4 gives a
            // kick every 0.25 s. The flag is read only after the wait, so at least one pass always
            // happens, and every sixth kick may drop cash.
            while(Index == 0)
            {
                if(!StartingGame)AddKickPoints(true);
                KicksSinceCash++;
                if(KicksSinceCash >= 6)
                {
                    if(Saver.GetBoolean("SeenThisGame") && Saver.GetInt("SeasonPractice")==6)StartCoroutine(DropCash(PickupsIndex));
                    KicksSinceCash = 0;
                }
                yield return new WaitForSeconds(1f/SkillAmounts[0]);
                if(!SkillActive[Index]) yield break;
            }
            // Skill 6 only arms the doubler for the next skill. Skill 7 sets the last skill's use
            // date back to a fixed past date.
            if(Index==6)
            {
                Saver.Set("SkillDoublerActive",true);
                CheckSkills();
            }
            else if(Index==7)
            {
                SetSkillUseDate(Saver.GetInt("LastSkill"),"01/01/2011 01:01:01");
                CheckSkills();
            }
        }
    }

    IEnumerator CrewTick()
    {
        // Before CrewAllowedWeek, a locked row showing that week replaces the crew menus. Debug
        // builds skip this lock.
        if(TotalWeek()+1 < CrewAllowedWeek && !Debug.isDebugBuild)
        {
            CrewLockedValue.text = CrewAllowedWeek.ToString();
            CrewRow.SetActive(true);
            CrewOutMenu.SetActive(false);
            CrewInMenu.SetActive(false);
            CrewLoadingWheel.SetActive(false);
        }
        else
        {
            CrewRow.SetActive(false);
            // The server is asked only once TimeSinceLastCrewButton reaches 60. The counter is
            // zeroed before the request, so later ticks do not repeat it.
            if(TimeSinceLastCrewButton>=60)
            {
                TimeSinceLastCrewButton = 0;
                CrewLoadingWheel.SetActive(true);
                CrewOutMenu.SetActive(false);
                CrewInMenu.SetActive(false);

                var form = new WWWForm();
                form.AddField("DeviceID",Settings.DeviceID);
                WWW download = new WWW("https://game-server.example/System/HockeyClicker/CrewCheck.php",form);
                yield return download;
                if (string.IsNullOrEmpty(download.error))
                {
                    // The first field is a status, and the second is saved as Secret at once. On
                    // "-1", the chat position, crew id and member count are cleared and
                    // CrewUnfilled starts. On "1", the second field is crew data for
                    // ParseYourCrew, and a third field replaces the secret just saved.
                    var parts = System.Text.RegularExpressions.Regex.Split(download.text, ":");
                    if(parts.Length<2)CrewFormatError("01");
                    else
                    {
                        Saver.Set("Secret",parts[1]);
                        if(parts[0] == "0")CrewFormatError("A1");
                        else if(parts[0] == "00")CrewFormatError("A2");
                        else if(parts[0] == "-1")
                        {
                            CrewChatLastMessageID = 0;
                            Saver.Set("CrewID",0);
                            Saver.Set("CrewMembers",0);
                            Saver.Set("Secret",parts[1]);
                            Saver.Save();
                            StartCoroutine(CrewUnfilled());
                        }
                        else if(parts[0] == "1" && ParseYourCrew(parts[1]))
                        {
                            Saver.Set("Secret",parts[2]);
                            InCrew();
                        }
                        else CrewFormatError("1");
                    }
                }
                else
                {
                    CrewConnectionError();
                }
            }
        }
    }

    IEnumerator CrewAdvance(int WeeklyEarned, int CareerEarned)
    {
        // "scra" is a nested MD5 hex hash of fixed strings, the device id, the escaped player
        // name, 3 × (WeeklyEarned + CareerEarned + 7) and the current Secret. For example, 10
        // weekly and 5 career put "66" into it. It uses the secret held before this answer
        // replaces it.
        var Seed = Menus.Hash(Menus.Hash(Menus.Hash("SALT_PLACEHOLDER_1"+Settings.DeviceID+"SALT_PLACEHOLDER_2")+"SALT_PLACEHOLDER_3")+Menus.Hash(Menus.NEscapeURL(Menus.PlayerName)+"SALT_PLACEHOLDER_4"+(3*(WeeklyEarned+CareerEarned+7))+Saver.Get("Secret")));
        WWWForm form = new WWWForm();
        form.AddField("DeviceID",Settings.DeviceID);
        form.AddField("PlayerName",Menus.NEscapeURL(Menus.PlayerName));
        form.AddField("Progress",WeeklyEarned.ToString());
        form.AddField("Progress2",CareerEarned.ToString());
        form.AddField("Secret",Saver.Get("Secret"));
        form.AddField("CivName","asdf");
        form.AddField("scra",Seed);

        WWW download = new WWW("https://game-server.example/System/HockeyClicker/CrewAdvance.php",form);
        yield return download;
        if (string.IsNullOrEmpty(download.error))
        {
            var parts = System.Text.RegularExpressions.Regex.Split(download.text, ":");
            // Any answer with two or more fields replaces Secret and adds the earnings locally. A
            // status of "-1" then also calls CrewAdvanceFailed. Shorter answers and network errors
            // only call CrewAdvanceFailed.
            if(parts.Length>=2)
            {
                Saver.Set("Secret",parts[1]);
                AddWeekly(WeeklyEarned);
                AddCareer(CareerEarned);
                Saver.Save();
                if(parts[0] == "-1")
                {
                    CrewAdvanceFailed(WeeklyEarned,CareerEarned);
                }
            }
            else CrewAdvanceFailed(WeeklyEarned,CareerEarned);
        }
        else
        {
            CrewAdvanceFailed(WeeklyEarned,CareerEarned);
        }
    }

	IEnumerator MenuCrewUnfilled()
	{
        WWW download = new WWW("https://game-server.example/System/HockeyClicker/CrewUnfilled.php");
        yield return download;
        if (string.IsNullOrEmpty(download.error)) {
        	print("CrewUnfilled(): "+download.text);
        	// An empty body shows the no-teams popup and the out-of-crew menu with the search
        	// reset. A body that ParseUnfilled accepts is listed from ParsedUnfilledCrew, and
        	// anything else is format error "0".
        	if(download.text==string.Empty)
        	{
        		Menu.Popup("No available teams. Create your own!");
        		CrewSearchButton.interactable = false;
        		CrewSearchCancelButton.interactable = false;
	        	CrewSearchInput.text = string.Empty;
	        	CrewLoadingWheel.SetActive(false);
	        	CrewOutMenu.SetActive(true);
        	}
        	else if(ParseUnfilled(download.text))
        	{
        		CrewSearchButton.interactable = false;
        		CrewSearchCancelButton.interactable = false;
	        	CrewSearchInput.text = string.Empty;
	        	ListJoinableCrews(ParsedUnfilledCrew,false);
        	}else CrewFormatError("0");
        } else CrewConnectionError();
	}
}
