/*
 * Registers the game's named tuning defaults and routes UI input-field and button events by name
 * to the game's handlers. It also defines small helper objects and coroutine generators that other
 * parts of the Game class use. ButtonWasPressed is one long if/else chain: at each level it tries
 * the Menu.Begins group tests first and the exact Name comparisons inside them, so a button is
 * handled by the first branch that matches and no later branch is reached for it. Several handlers
 * read values registered in InitializeTune back through Menus.Tune, such as store diamond costs
 * and the resume cash scale. The closure and action classes bind a row, key or index to a Game
 * method so it can be called later with no arguments, and the generator classes carry the state
 * for respawning balls, paying resume cash and a cash drop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;


public partial class Game : MonoBehaviour
{
    /// <summary>
    /// Registers every tuning key with its default through Menus.TuneAdd. Handlers in this file
    /// read some back with Menus.Tune: the store's cash and doubler prices and ResumeGenerator's
    /// TuneCostGrowth and TuneResumeCashScalar. Those reads depend on these registrations having
    /// run first.
    /// </summary>
    public virtual void InitializeTune (  ) 
    { 
        Menus.TuneAdd("TuneConquestWeek", 0);
        // The five IAP amounts are numbered 0 to 4 and rise from 200 to 20000 with the index.
        Menus.TuneAdd("TuneIAPAmount0", 200);
        Menus.TuneAdd("TuneIAPAmount1", 600);
        Menus.TuneAdd("TuneIAPAmount2", 2500);
        Menus.TuneAdd("TuneIAPAmount3", 8000);
        Menus.TuneAdd("TuneIAPAmount4", 20000);
        // The three practice-curve points rise from 1.5 through 1.75 to 2.
        Menus.TuneAdd("TunePracticeCurveStart", 1.5f);
        Menus.TuneAdd("TunePracticeCurveMiddle", 1.75f);
        Menus.TuneAdd("TunePracticeCurveEnd", 2);
        // TuneCostGrowth (1.12) is the base that ResumeGenerator raises to the power
        // TotalPractice() + 1 when it computes the resume reward.
        Menus.TuneAdd("TuneEffectGrowth", 1.08f);
        Menus.TuneAdd("TuneCashScalar", 0.05f);
        Menus.TuneAdd("TuneCostGrowth", 1.12f);
        Menus.TuneAdd("TuneStatUpgradeScalar", 2);
        Menus.TuneAdd("TunePracticeScalar", 11);
        // The four weekly prizes fall with their number, from 500 for the first to 10 for the
        // fourth.
        Menus.TuneAdd("TuneWeeklyPrize1", 500);
        Menus.TuneAdd("TuneWeeklyPrize2", 100);
        Menus.TuneAdd("TuneWeeklyPrize3", 50);
        Menus.TuneAdd("TuneWeeklyPrize4", 10);
        Menus.TuneAdd("TuneStadiumCostScalar", 10000);
        Menus.TuneAdd("TuneStadiumCostGrowth", 10);
        // TuneStoreCashDiamondsRequired (100) and TuneStoreDoublerDiamondsRequired (2500) are the
        // diamond charges that the StoreCash and StoreDoubler branches of ButtonWasPressed take,
        // after rounding.
        Menus.TuneAdd("TuneStoreCashDiamondsRequired", 100);
        Menus.TuneAdd("TuneStoreCashPayoutScalar", 500);
        Menus.TuneAdd("TuneStoreActionPayout", 20);
        Menus.TuneAdd("TuneStoreDoublerDiamondsRequired", 2500);
        Menus.TuneAdd("TuneStoreRefreshDiamondsRequired", 10);
        Menus.TuneAdd("TuneStoreSaleInterval", 7200);
        // The nine achievement keys, numbered 0 to 8, all hold 1.5 except TuneAchievement6, which
        // holds 3.
        Menus.TuneAdd("TuneAchievement0", 1.5f);
        Menus.TuneAdd("TuneAchievement1", 1.5f);
        Menus.TuneAdd("TuneAchievement2", 1.5f);
        Menus.TuneAdd("TuneAchievement3", 1.5f);
        Menus.TuneAdd("TuneAchievement4", 1.5f);
        Menus.TuneAdd("TuneAchievement5", 1.5f);
        Menus.TuneAdd("TuneAchievement6", 3);
        Menus.TuneAdd("TuneAchievement7", 1.5f);
        Menus.TuneAdd("TuneAchievement8", 1.5f);
        Menus.TuneAdd("TuneSuperstarCost", 200);
        Menus.TuneAdd("TuneSuperstarBonus", 10);
        Menus.TuneAdd("TuneAsyncRaidNotification", 1f);
        Menus.TuneAdd("TuneResumeCashScalar", 1f);
        Menus.TuneAdd("TuneVideoDiamonds", 5);
        Menus.TuneAdd("TuneVideoCashScalar", 0.2f);
        // Unlike its neighbours, this key has no Tune prefix, so any Menus.Tune call for it must
        // use exactly this spelling.
        Menus.TuneAdd("BallCostGrowthScalar", 5);
        Menus.TuneAdd("TuneSignBaseCostGrowth", 5f);
        Menus.TuneAdd("TuneDefenseScalar", 0.85f);
        // This is the only entry registered as a string: twelve comma-separated numbers held under
        // one key instead of a single value.
        Menus.TuneAdd("TuneOpponentCurve", "0,5.0,10,5.4,17,6.7,25,6.9,100,8.0,200,8.0");
        // Registered separately from TuneStoreRefreshDiamondsRequired above, with the same default
        // of 10.
        Menus.TuneAdd("TuneStoreRefreshDiamondsRequiredFixed", 10);
    }

    /// <summary>
    /// Routes text-change events from the crew screens to the validator that matches the field's
    /// name. Any name other than these three is ignored.
    /// </summary>
    public virtual void InputFieldChanged ( string Name ) 
    { 
        if ( Name == "CrewCreateName" )
        {
            CrewCheckName();
        }
        else
        {
            if ( Name == "CrewCreateTag" )
            {
                CrewCheckTag();
            }
            else
            {
                // This last test has no else, so an unknown field name falls through and the
                // method does nothing.
                if ( Name == "CrewJoinSearchInput" )
                {
                    CrewCheckSearchCode();
                }
            }
        }
    }

    /// <summary>
    /// Central dispatcher for every button press, keyed by the button's name. The order of tests
    /// decides which handler wins. For example, ScoreRematch and ScoreProfile are only checked
    /// after both the MainButtons and the Player group tests have failed, and the Store, Bank,
    /// Profile and More buttons sit deeper still. A name that matches no branch does nothing.
    /// </summary>
    public virtual void ButtonWasPressed ( string Name ) 
    { 
        // While Menu.Begins("MainButtons") holds, only the seven main-button names below are acted
        // on, and any other Name in this branch is ignored.
        if ( Menu.Begins("MainButtons") )
        {
            if ( Name == "MainButtonsOffense" )
            {
                // Each main button selects the pane named by its suffix. DismissButton further
                // down goes through the same PaneSelect, passing "None".
                PaneSelect("Offense");
            }
            else
            {
                if ( Name == "MainButtonsDefense" )
                {
                    PaneSelect("Defense");
                }
                else
                {
                    if ( Name == "MainButtonsSkills" )
                    {
                        PaneSelect("Skills");
                    }
                    else
                    {
                        if ( Name == "MainButtonsCrew" )
                        {
                            PaneSelect("Crew");
                        }
                        else
                        {
                            if ( Name == "MainButtonsStore" )
                            {
                                PaneSelect("Store");
                            }
                            else
                            {
                                if ( Name == "MainButtonsStadium" )
                                {
                                    PaneSelect("Stadium");
                                }
                                else
                                {
                                    if ( Name == "MainButtonsProfile" )
                                    {
                                        PaneSelect("Profile");
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Player-screen group: closing the screen, switching between the stats and sign views,
            // and sharing the visible player.
            if ( Menu.Begins("Player") )
            {
                if ( Name == "PlayerBack" )
                {
                    // The string overload of StopCoroutine only stops coroutines that were started
                    // with the same name string, so FlashButton must have been started by name for
                    // this to take effect.
                    StopCoroutine("FlashButton");
                    // Color is a value type, so the alpha is changed on a copy and the whole color
                    // is written back; assigning to image.color.a directly would not compile. Both
                    // the quarterback row's purchase button and the back button end fully opaque.
                    Color purchaseColor = Rows["quarterback"].PurchaseButton.image.color;
                    purchaseColor.a = 1f;
                    Rows["quarterback"].PurchaseButton.image.color = purchaseColor;
                    Color backColor = PlayerBack.image.color;
                    backColor.a = 1;
                    PlayerBack.image.color = backColor;
                    // The player menu is hidden only after both button alphas are restored.
                    PlayerMenu.SetActive(false);
                }
                else
                {
                    if ( Name == "PlayerButtonsStats" )
                    {
                        // The stats and sign buttons both act on VisiblePlayer, the player
                        // currently on screen.
                        ShowPlayer(VisiblePlayer);
                    }
                    else
                    {
                        if ( Name == "PlayerButtonsSign" )
                        {
                            ShowSign(VisiblePlayer);
                        }
                        else
                        {
                            if ( Name == "PlayerButtonsShare" )
                            {
                                // The share call passes only the game's page address, built from
                                // App.EvbebexURL, with no player details.
                                Menu.ShareFacebook("http://evbebex.com/" + App.EvbebexURL + "/");
                            }
                            else
                            {
                                if ( Name == "PlayerButtonsTweet" )
                                {
                                    // Builds the tweet from the visible player's abbreviation,
                                    // upper-cased first and last names, converted weight and
                                    // height, and average stat. ToString("F1") keeps one decimal
                                    // place, so an average of 72.46 appears as "72.5".
                                    Menu.ShareTwitter("My " + VisiblePlayer.abbreviation + " in " + App.Name + " - " + VisiblePlayer.nameFirst.ToUpper() + " " + VisiblePlayer.nameLast.ToUpper() + " - " + ConvertWeight(VisiblePlayer.weight) + " - " + ConvertHeight(VisiblePlayer.height) + " - " + VisiblePlayer.statAverage().ToString("F1") + " overall. Play now for free! http://evbebex.com/" + App.EvbebexURL);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                if ( Name == "ScoreRematch" )
                {
                    // The rematch button is deactivated before NewSession(true) starts, so it
                    // cannot be clicked again while that coroutine runs.
                    ScoreRematch.gameObject.SetActive(false);
                    StartCoroutine(NewSession(true));
                }
                else
                {
                    if ( Name == "ScoreProfile" )
                    {
                        // Builds the label from the localized, upper-cased caption and the "code"
                        // value held by Saver, then opens the profile menu.
                        ProfileFriendCode.text = Loc.L("MY FRIEND CODE").ToUpper() + ": " + Saver.Get("code");
                        ProfileMenu.SetActive(true);
                    }
                    else
                    {
                        // Crew screens: the sub-groups are tested in the order CrewOut, CrewJoin,
                        // CrewCreate, CrewIn, CrewMine. The chat-send and motto-submit names are
                        // checked only when none of them matches.
                        if ( Menu.Begins("Crew") )
                        {
                            if ( Menu.Begins("CrewOut") )
                            {
                                if ( Menu.Begins("CrewOutTab") )
                                {
                                    // Tab buttons pass the result of Menu.Trim() as the category,
                                    // so the category comes from Menu, not from Name.
                                    ChangeNotInCrewCategory(Menu.Trim());
                                }
                            }
                            else
                            {
                                if ( Menu.Begins("CrewJoin") )
                                {
                                    if ( Name == "CrewJoinSearchCancel" )
                                    {
                                        // Cancel is handled synchronously, unlike the search,
                                        // which runs as a coroutine.
                                        SearchCrewCancel();
                                    }
                                    else
                                    {
                                        if ( Name == "CrewJoinSearchButton" )
                                        {
                                            // Searching and creating run as coroutines, so the
                                            // handler returns at once and their results arrive on
                                            // later frames.
                                            StartCoroutine(SearchCrew());
                                        }
                                    }
                                }
                                else
                                {
                                    if ( Menu.Begins("CrewCreate") )
                                    {
                                        if ( Name == "CrewCreateIcon" )
                                        {
                                            // Opens the icon chooser without changing any crew
                                            // data.
                                            CrewChooseIconMenu.SetActive(true);
                                        }
                                        else
                                        {
                                            if ( Name == "CrewCreateButton" )
                                            {
                                                StartCoroutine(CrewCreate());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if ( Menu.Begins("CrewIn") )
                                        {
                                            if ( Menu.Begins("CrewInTab") )
                                            {
                                                // Same pattern as the CrewOut tabs, but it feeds
                                                // ChangeInCrewCategory.
                                                ChangeInCrewCategory(Menu.Trim());
                                            }
                                        }
                                        else
                                        {
                                            if ( Menu.Begins("CrewMine") )
                                            {
                                                if ( Name == "CrewMineLeave" )
                                                {
                                                    // Leaving goes through CrewLeaveButtonEvent; the
                                                    // kick and motto buttons below only open their
                                                    // menus.
                                                    CrewLeaveButtonEvent();
                                                }
                                                else
                                                {
                                                    if ( Name == "CrewMineKick" )
                                                    {
                                                        CrewKickMenu.SetActive(true);
                                                    }
                                                    else
                                                    {
                                                        if ( Name == "CrewMineMotto" )
                                                        {
                                                            CrewMottoMenu.SetActive(true);
                                                            // The motto menu is opened first and then prefilled
                                                            // from YourCrew, so the toggle and text box show the
                                                            // crew's current privacy setting and motto.
                                                            CrewMottoPrivacy.isOn = YourCrew.IsPrivate;
                                                            CrewMottoSubmitBox.text = YourCrew.Motto;
                                                        }
                                                        else
                                                        {
                                                            if ( Name == "CrewMineInviteEmail" )
                                                            {
                                                                // The email, text and tweet invites all embed the
                                                                // stored CrewInviteCode. Only the email body also
                                                                // appends the links from Menus.GenerateAllLinks,
                                                                // after a newline.
                                                                string subject = "Join my team in " + App.Name;
                                                                string body = "Join my team in " + App.Name + " with invite code " + Saver.Get("CrewInviteCode") + ". It's free!\n";
                                                                body = body + Menus.GenerateAllLinks();
                                                                Menus.SendEmail(subject,body);
                                                            }
                                                            else
                                                            {
                                                                if ( Name == "CrewMineInviteText" )
                                                                {
                                                                    Menus.SendText("Join my team in " + App.Name + " with invite code " + Saver.Get("CrewInviteCode") + ". It's free! http://evbebex.com/" + App.EvbebexURL + "/");
                                                                }
                                                                else
                                                                {
                                                                    if ( Name == "CrewMineInviteTweet" )
                                                                    {
                                                                        Menu.ShareTwitter("Join my team in " + App.Name + " with invite code " + Saver.Get("CrewInviteCode") + ". It's free! http://evbebex.com/" + App.EvbebexURL + "/");
                                                                    }
                                                                    else
                                                                    {
                                                                        if ( Name == "CrewMineInviteShare" )
                                                                        {
                                                                            // This share passes only the game's page address and
                                                                            // no invite code.
                                                                            Menu.ShareFacebook("http://evbebex.com/" + App.EvbebexURL + "/");
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                if ( Name == "CrewChatSend" )
                                                {
                                                    // Only an empty string or a single space is
                                                    // rejected. Any other text, including two or more
                                                    // spaces, starts CrewChatSend.
                                                    if ( CrewChatInput.text == string.Empty || CrewChatInput.text == " " )
                                                    {
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        StartCoroutine(CrewChatSend());
                                                    }
                                                }
                                                else
                                                {
                                                    if ( Name == "CrewMottoSubmit" )
                                                    {
                                                        // The motto is submitted by a coroutine, so the
                                                        // handler returns before the submission finishes.
                                                        StartCoroutine(CrewMottoSubmitExecute());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // GameOver group: the exit button only hides the menu, while the
                            // bonus-video button also switches the payout labels to the bonus
                            // amounts.
                            if ( Menu.Begins("GameOver") )
                            {
                                if ( Name == "GameOverBonusExit" )
                                {
                                    GameOverMenu.SetActive(false);
                                }
                                else
                                {
                                    if ( Name == "GameOverBonusVideo" )
                                    {
                                        // WatchingVideo is set before the video coroutine starts,
                                        // and the stored TotalVideos count goes up by one on every
                                        // press.
                                        WatchingVideo = true;
                                        Saver.SetInt("TotalVideos",Saver.GetInt("TotalVideos") + 1);
                                        StartCoroutine(Menu.RunVideo());
                                        GameOverBonusMenu.SetActive(false);
                                        GameOverExitButton.interactable = true;
                                        // The bonus payout labels are copied over the normal ones,
                                        // so once the bonus menu is hidden and the exit button
                                        // enabled, the screen shows the bonus amounts.
                                        GameOverPayoutDiamonds.text = GameOverPayoutBonusDiamonds.text;
                                        GameOverPayoutTrophies.text = GameOverPayoutBonusTrophies.text;
                                        GameOverPayoutMedals.text = GameOverPayoutBonusMedals.text;
                                    }
                                }
                            }
                            else
                            {
                                if ( Menu.Begins("Store") )
                                {
                                    if ( Name == "StoreVideo" )
                                    {
                                        // Sets the counter to half of StoreVideoTrigger (a trigger
                                        // of 10 gives 5), then hides the video row and refreshes
                                        // the panes before the video coroutine begins.
                                        StoreVideoCounter = (StoreVideoTrigger / 2);
                                        StoreVideoRow.SetActive(false);
                                        UpdatePanes();
                                        StartCoroutine(Menu.RunVideo());
                                    }
                                    else
                                    {
                                        if ( Name == "StoreCash" )
                                        {
                                            // Pays StoreCashPayout() in cash, then charges
                                            // diamonds by passing a negative amount to
                                            // AddCurrency; with the default tune of 100 the call
                                            // is AddCurrency(-100). Mathf.Round rounds to the
                                            // nearest whole number, with exact halves going to the
                                            // even neighbour, before the int cast.
                                            AddCash(StoreCashPayout());
                                            AddCurrency((int)(-(Mathf.Round(Menus.Tune("TuneStoreCashDiamondsRequired")))));
                                        }
                                        else
                                        {
                                            if ( Name == "StoreDoubler" )
                                            {
                                                // Stores the Doubler flag and charges
                                                // TuneStoreDoublerDiamondsRequired (2500 by
                                                // default), then refreshes the panes so the change
                                                // shows.
                                                Saver.Set("Doubler",true);
                                                AddCurrency((int)(-(Mathf.Round(Menus.Tune("TuneStoreDoublerDiamondsRequired")))));
                                                UpdatePanes();
                                            }
                                            else
                                            {
                                                if ( Name == "StoreRefresh" )
                                                {
                                                    // Charges StoreRefreshCostDiamonds() and then writes
                                                    // the same fixed timestamp string as the use date of
                                                    // every skill index, from 0 to SkillSprites.Length -
                                                    // 1.
                                                    AddCurrency((int)(-StoreRefreshCostDiamonds()));
                                                    for (int i = 0; i < SkillSprites.Length; i++)
                                                    {
                                                        SetSkillUseDate(i,"01/01/2011 01:01:01");
                                                    }
                                                    
                                                    // Saver.Save() runs right after the loop, so the
                                                    // rewritten use dates are saved before the panes
                                                    // redraw.
                                                    Saver.Save();
                                                    UpdatePanes();
                                                }
                                                else
                                                {
                                                    if ( Name == "StoreRate" )
                                                    {
                                                        // The rate, Facebook and Twitter rewards each run as
                                                        // their own coroutine.
                                                        StartCoroutine(StoreRatePressed());
                                                    }
                                                    else
                                                    {
                                                        if ( Name == "StoreFacebook" )
                                                        {
                                                            StartCoroutine(StoreFacebookPressed());
                                                        }
                                                        else
                                                        {
                                                            if ( Name == "StoreTwitter" )
                                                            {
                                                                StartCoroutine(StoreTwitterPressed());
                                                            }
                                                            else
                                                            {
                                                                // Any remaining Store button that matches the
                                                                // StoreIAP group buys the product named "diamonds"
                                                                // followed by the result of Menu.Trim().
                                                                if ( Menu.Begins("StoreIAP") )
                                                                {
                                                                    Menu.Purchase("diamonds" + Menu.Trim());
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // BankBack and ProfileBank move the IAP rows between
                                    // StoreRowParent and BankRowParent, one row per entry in
                                    // App.IAPProducts, so both menus show the same row objects.
                                    if ( Name == "BankBack" )
                                    {
                                        BankMenu.SetActive(false);
                                        ProfileMenu.SetActive(true);
                                        for (int i = 0; i < App.IAPProducts.Count; i++)
                                        {
                                            // Each pass takes the bank's first child and appends
                                            // it to the end of the store list. With bank rows A,
                                            // B, C, the store ends with A, B, C in that order.
                                            Transform child = BankRowParent.GetChild(0);
                                            child.SetParent(StoreRowParent);
                                            // SetParent without a second argument keeps the world
                                            // transform, so local scale and z change with the new
                                            // parent. Resetting scale to one and z to zero keeps
                                            // the moved rows at normal size and depth.
                                            child.localScale = Vector3.one;
                                            Vector3 position = child.localPosition;
                                            position.z = 0;
                                            child.localPosition = position;
                                            child.SetSiblingIndex(StoreRowParent.childCount - 1);
                                        }
                                    }
                                    else
                                    {
                                        if ( Name == "AchievementsBack" )
                                        {
                                            // Closing achievements returns to the profile menu
                                            // instead of leaving no menu open.
                                            AchievementsMenu.SetActive(false);
                                            ProfileMenu.SetActive(true);
                                        }
                                        else
                                        {
                                            if ( Name == "DismissButton" )
                                            {
                                                // Deselects all panes by passing "None" and raises
                                                // DismissActive.
                                                PaneSelect("None");
                                                DismissActive = true;
                                            }
                                            else
                                            {
                                                if ( Menu.Begins("Profile") )
                                                {
                                                    if ( Name == "ProfileBack" )
                                                    {
                                                        // Only ProfileBack closes the profile menu here; the
                                                        // other profile buttons open a different view or
                                                        // leave it open.
                                                        ProfileMenu.SetActive(false);
                                                    }
                                                    else
                                                    {
                                                        if ( Name == "ProfileLeaderboards" )
                                                        {
                                                            Menu.ShowLeaderboards();
                                                        }
                                                        else
                                                        {
                                                            if ( Name == "ProfileAchievements" )
                                                            {
                                                                // Opening achievements also hides the achievement
                                                                // and profile notification badges and refreshes the
                                                                // panes.
                                                                AchievementsMenu.SetActive(true);
                                                                ProfileMenu.SetActive(false);
                                                                NotificationAchievements.SetActive(false);
                                                                NotificationProfile.SetActive(false);
                                                                UpdatePanes();
                                                            }
                                                            else
                                                            {
                                                                if ( Name == "ProfileBank" )
                                                                {
                                                                    BankMenu.SetActive(true);
                                                                    ProfileMenu.SetActive(false);
                                                                    for (int i = 0; i < App.IAPProducts.Count; i++)
                                                                    {
                                                                        // Each pass takes the store's last child and inserts
                                                                        // it at index 0 of the bank. With the store ending
                                                                        // A, B, C, row C moves first, then B is placed in
                                                                        // front of it, then A, so the bank reads A, B, C and
                                                                        // BankBack restores the same order.
                                                                        Transform child = StoreRowParent.GetChild(StoreRowParent.childCount - 1);
                                                                        child.SetParent(BankRowParent);
                                                                        child.localScale = Vector3.one;
                                                                        Vector3 position = child.localPosition;
                                                                        position.z = 0;
                                                                        child.localPosition = position;
                                                                        child.SetSiblingIndex(0);
                                                                    }
                                                                }
                                                                else
                                                                {
                                                                    if ( Name == "ProfileMusic" )
                                                                    {
                                                                        // The stored flag is flipped first and ToggleMute
                                                                        // runs afterwards, so it runs after the saved value
                                                                        // has changed. The sound button below follows the
                                                                        // same order.
                                                                        Saver.Set("MuteMusic",!Saver.GetBoolean("MuteMusic"));
                                                                        ToggleMute();
                                                                    }
                                                                    else
                                                                    {
                                                                        if ( Name == "ProfileSound" )
                                                                        {
                                                                            Saver.Set("MuteSound",!Saver.GetBoolean("MuteSound"));
                                                                            ToggleMute();
                                                                        }
                                                                        else
                                                                        {
                                                                            if ( Name == "ProfileName" )
                                                                            {
                                                                                // ProfileNameEntry is raised before Menu.Login
                                                                                // starts.
                                                                                ProfileNameEntry = true;
                                                                                Menu.Login();
                                                                            }
                                                                            else
                                                                            {
                                                                                if ( Name == "ProfileHelp" )
                                                                                {
                                                                                    // Opens the support page at the address built from
                                                                                    // App.EvbebexURL.
                                                                                    Application.OpenURL("http://evbebex.com/" + App.EvbebexURL + "/support/");
                                                                                }
                                                                                else
                                                                                {
                                                                                    if ( Name == "ProfileMoreFootballShowdown2015" )
                                                                                    {
                                                                                        // Each ProfileMore button maps to a numbered key
                                                                                        // passed to Menu.MoreLink, More0 to More10 in the
                                                                                        // order of these branches. The mapping is by
                                                                                        // position, so inserting a branch means checking the
                                                                                        // numbers after it.
                                                                                        Menu.MoreLink("More0");
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        if ( Name == "ProfileMoreBasketballShowdown2015" )
                                                                                        {
                                                                                            Menu.MoreLink("More1");
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            if ( Name == "ProfileMoreSoccerShowdown2015" )
                                                                                            {
                                                                                                Menu.MoreLink("More2");
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                if ( Name == "ProfileMoreShootingShowdown2" )
                                                                                                {
                                                                                                    Menu.MoreLink("More3");
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    if ( Name == "ProfileMoreCivCrafter" )
                                                                                                    {
                                                                                                        Menu.MoreLink("More4");
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        if ( Name == "ProfileMoreCivMiner" )
                                                                                                        {
                                                                                                            Menu.MoreLink("More5");
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            if ( Name == "ProfileMoreGuncrafter" )
                                                                                                            {
                                                                                                                Menu.MoreLink("More6");
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                if ( Name == "ProfileMoreMonsterCrafter" )
                                                                                                                {
                                                                                                                    Menu.MoreLink("More7");
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    if ( Name == "ProfileMoreFootballClicker" )
                                                                                                                    {
                                                                                                                        Menu.MoreLink("More8");
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        if ( Name == "ProfileMoreSoccerClicker" )
                                                                                                                        {
                                                                                                                            Menu.MoreLink("More9");
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            if ( Name == "ProfileMoreBasketballClicker" )
                                                                                                                            {
                                                                                                                                Menu.MoreLink("More10");
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Builds the tap-points label from the localized caption, upper-cased, and the
    /// effectEfficiency() value of the "kicker" entry in civData.
    /// </summary>
    internal string KickerTapPointsText() => Loc.L("Tap Points").ToUpper() + ": " + civData["kicker"].effectEfficiency().ToString();
    /// <summary>
    /// Five parameterless wrappers, one per crew slot from 0 to 4. Each forwards its fixed index to
    /// JoinCrewButton, for callers that cannot pass an argument.
    /// </summary>
    internal void JoinCrew0() => JoinCrewButton(0);
    internal void JoinCrew1() => JoinCrewButton(1);
    internal void JoinCrew2() => JoinCrewButton(2);
    internal void JoinCrew3() => JoinCrewButton(3);
    internal void JoinCrew4() => JoinCrewButton(4);

    /// <summary>
    /// Pairs an IndexCallback with the index it should receive; CallbackAction later calls it with
    /// that index.
    /// </summary>
    [Serializable]
    internal class CallbackClosure
    {
        internal IndexCallback Callback;
        internal int Index;
    }

    /// <summary>
    /// Pairs a row with a string key. The action classes below read Row for the object and purchase
    /// quantity, and Key either whole or as its last character.
    /// </summary>
    [Serializable]
    internal class RowClosure
    {
        internal RowData Row;
        internal string Key;
    }

    [Serializable]
    internal class CallbackAction
    {
        internal CallbackClosure Closure;

        /// <summary>
        /// Only stores the closure; nothing is called until Invoke runs.
        /// </summary>
        public CallbackAction ( CallbackClosure closure ) { this.Closure = closure; }

        public void Invoke (  )
        {
            // Calls the stored callback with the stored index, so a closure built with Index 3
            // always calls Callback(3).
            Closure.Callback(Closure.Index);
        }
    }

    [Serializable]
    internal class PurchaseAction
    {
        internal Game Owner;
        internal RowClosure Closure;

        public PurchaseAction ( Game owner, RowClosure closure ) { this.Owner = owner; this.Closure = closure; }

        public void Invoke (  )
        {
            // Reads Row.Obj and Row.PurchaseQuantity when Invoke runs, not when the action is
            // built.
            Owner.doPurchase(Closure.Row.Obj, Closure.Row.PurchaseQuantity);
        }
    }

    [Serializable]
    internal class ShowPlayerAction
    {
        internal RowClosure Closure;
        internal Game Owner;

        public ShowPlayerAction ( RowClosure closure, Game owner ) { this.Closure = closure; this.Owner = owner; }

        public void Invoke (  )
        {
            // Shows the player held in the row's Obj.
            Owner.ShowPlayer(Closure.Row.Obj);
        }
    }

    [Serializable]
    internal class PurchaseStadiumAction
    {
        internal Game Owner;
        internal RowClosure Closure;

        public PurchaseStadiumAction ( Game owner, RowClosure closure ) { this.Owner = owner; this.Closure = closure; }

        public void Invoke (  )
        {
            // Passes the whole key to PurchaseStadium, unlike the three actions below, which pass
            // only its last character.
            Owner.PurchaseStadium(Closure.Key);
        }
    }

    [Serializable]
    internal class SignNewAction
    {
        internal Game Owner;
        internal RowClosure Closure;

        public SignNewAction ( Game owner, RowClosure closure ) { this.Owner = owner; this.Closure = closure; }

        public void Invoke (  )
        {
            // Substring(Length - 1) keeps only the key's last character, so a key of "abc3" passes
            // "3". An empty key gives a start index of -1, and Substring throws
            // ArgumentOutOfRangeException.
            Owner.SignNew(Closure.Key.Substring(Closure.Key.Length - 1));
        }
    }

    [Serializable]
    internal class PurchaseAchievementAction
    {
        internal Game Owner;
        internal RowClosure Closure;

        public PurchaseAchievementAction ( Game owner, RowClosure closure ) { this.Owner = owner; this.Closure = closure; }

        public void Invoke (  )
        {
            // Passes the row's PurchaseQuantity at invoke time together with the key's last
            // character, trimmed the same way as in SignNewAction.
            Owner.PurchaseAchievement(Closure.Row.PurchaseQuantity, Closure.Key.Substring(Closure.Key.Length - 1));
        }
    }

    [Serializable]
    internal class PurchaseStatAction
    {
        internal Game Owner;
        internal RowClosure Closure;

        public PurchaseStatAction ( Game owner, RowClosure closure ) { this.Owner = owner; this.Closure = closure; }

        public void Invoke (  )
        {
            // Same shape as PurchaseAchievementAction, but it calls PurchaseStat.
            Owner.PurchaseStat(Closure.Row.PurchaseQuantity, Closure.Key.Substring(Closure.Key.Length - 1));
        }
    }

    [Serializable]
    internal sealed class ResumeGenerator : Boo.Lang.GenericGenerator<WaitForSeconds>
    {
        /// <summary>
        /// The value passed in is stored unchanged here; it is limited to the range 0 to 600 only
        /// when the reward is computed.
        /// </summary>
        internal int Elapsed;
        internal Game Owner;

        public ResumeGenerator ( int Elapsed, Game self_ ) { this.Elapsed = Elapsed; this.Owner = self_; }

        /// <summary>
        /// Each enumeration starts a fresh Run, so enumerating the generator twice would compute
        /// and pay the reward twice.
        /// </summary>
        public override IEnumerator<WaitForSeconds> GetEnumerator() => Run();

        private IEnumerator<WaitForSeconds> Run (  )
        {
            // Waits one frame first. If StartingGame or InGame is true after that frame, the
            // coroutine ends without showing the menu or paying anything.
            yield return null;
            if ( Game.StartingGame || Game.InGame )
            {
                yield break;
            }

            // Reward = TuneCostGrowth^(TotalPractice() + 1) × clamp(Elapsed, 0, 600) × 0.2 ×
            // TuneResumeCashScalar. With the defaults 1.12 and 1, TotalPractice() at 0 and Elapsed
            // at 1000, this gives 1.12 × 600 × 0.2 × 1 = 134.4. A negative Elapsed clamps to 0 and
            // pays nothing.
            Super cash = Super.Pow(Menus.Tune("TuneCostGrowth"),(Owner.TotalPractice() + 1)) * (float) Mathf.Clamp(Elapsed, 0, 600) * 0.2f * Menus.Tune("TuneResumeCashScalar");
            Owner.ResumeMenu.SetActive(true);
            Owner.ResumeCashValue.text = "+" + cash.ToString();
            // The explanation panel is hidden for any language other than English.
            if ( Settings.Language != "English" )
            {
                Owner.ResumeExplanation.SetActive(false);
            }

            // The cash is added when the menu appears. The exit button is then disabled for 1.5
            // seconds, so the popup cannot be closed at once.
            Owner.AddCash(cash);
            Owner.ResumeExit.interactable = false;
            yield return new WaitForSeconds(1.5f);
            Owner.ResumeExit.interactable = true;
        }
    }

    [Serializable]
    internal sealed class SpawnBallGenerator : Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// True uses the player's ball pool, index and kicked flags; false uses the opponent's.
        /// </summary>
        internal bool YourBall;
        internal Game Owner;

        public SpawnBallGenerator ( bool YourBall, Game self_ ) { this.YourBall = YourBall; this.Owner = self_; }

        public override IEnumerator<object> GetEnumerator() => Run();

        /// <summary>
        /// Recycles the next ball from the chosen pool, puts it on the tee with physics off, and
        /// grows it in over about a third of a second. The player's first spawn is the exception
        /// and skips the animation.
        /// </summary>
        private IEnumerator<object> Run (  )
        {
            GameObject ball;
            int index;
            if ( YourBall )
            {
                // Round-robin index: with three balls, BallIndex 2 becomes 3 and wraps to 0, so
                // the pool is reused in order. The reused slot's kicked flag is cleared.
                Owner.BallIndex = Owner.BallIndex + 1;
                if ( Owner.BallIndex >= Owner.Balls.Length )
                {
                    Owner.BallIndex = 0;
                }

                ball = Owner.Balls[Owner.BallIndex].gameObject;
                Owner.BallsKicked[Owner.BallIndex] = false;
                index = Owner.BallIndex;
            }
            else
            {
                Owner.BallIndexOpp = Owner.BallIndexOpp + 1;
                if ( Owner.BallIndexOpp >= Owner.BallsOpp.Length )
                {
                    Owner.BallIndexOpp = 0;
                }

                ball = Owner.BallsOpp[Owner.BallIndexOpp].gameObject;
                // Only the opponent branch sets OppBalOnTee; the player branch sets no such flag
                // here.
                Owner.OppBalOnTee = true;
                Owner.BallsKickedOpp[Owner.BallIndexOpp] = false;
                index = Owner.BallIndexOpp;
            }

            ((MeshFilter) ball.gameObject.GetComponent(typeof(MeshFilter))).mesh = Owner.BallMesh;
            // Gravity, physics and collisions are switched off while the ball sits at the tee.
            ball.rigidbody.useGravity = false;
            ball.rigidbody.isKinematic = true;
            ball.collider.enabled = false;
            // The ball starts one unit above Ball, with Ball's rotation. An opponent ball is then
            // shifted 0.8 × OpponentSide in x, so an OpponentSide of -1 moves it by -0.8.
            ball.transform.position = Owner.Ball.position + new Vector3(0f,1f,0f);
            ball.transform.rotation = Owner.Ball.rotation;
            ball.gameObject.SetActive(true);
            if ( !YourBall )
            {
                float x = ball.transform.position.x + 0.8f * Owner.OpponentSide;
                Vector3 position = ball.transform.position;
                position.x = x;
                ball.transform.position = position;
            }

            // The player's first spawn skips the animation and is placed at Ball's height at once.
            if ( Owner.FirstSpawn && YourBall )
            {
                Vector3 position = ball.transform.position;
                position.y = Owner.Ball.position.y;
                ball.transform.position = position;
                ball.transform.localScale = Vector3.one * 0.1f;
            }
            else
            {
                // progress rises by Time.deltaTime × 3 each frame, so the loop lasts about a third
                // of a second. At progress 0.5 the ball sits 0.125 below Ball's height at scale
                // 0.2.
                for ( float progress = 0f; progress < 1f; progress += Time.deltaTime * 3f )
                {
                    // && binds tighter than ||, so this tests the chosen pool's kicked flag for
                    // this index. Once the flag is set, the loop keeps yielding until it ends but
                    // no longer moves or scales the ball.
                    if ( YourBall && !Owner.BallsKicked[index] || !YourBall && !Owner.BallsKickedOpp[index] )
                    {
                        Vector3 position = ball.transform.position;
                        position.y = Owner.Ball.position.y - (1f - progress) * 0.25f;
                        ball.transform.position = position;
                        ball.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one * 0.4f, progress);
                    }

                    yield return null;
                }

                // The loop stops before progress reaches 1, so this final step places the ball at
                // Ball's height and full size, unless it was kicked in the meantime.
                if ( YourBall && !Owner.BallsKicked[index] || !YourBall && !Owner.BallsKickedOpp[index] )
                {
                    Vector3 position = ball.transform.position;
                    position.y = Owner.Ball.position.y;
                    ball.transform.position = position;
                    ball.transform.localScale = Vector3.one * 0.4f;
                }
            }

            // This last scale assignment applies on every path through the method.
            ball.transform.localScale = Vector3.one * 0.4f;
            if ( YourBall )
            {
                // Clears the first-spawn flag of the side that just spawned.
                Owner.FirstSpawn = false;
            }
            else
            {
                Owner.FirstSpawnOpp = false;
            }
        }
    }

    [Serializable]
    internal sealed partial class DropCashGenerator : Boo.Lang.GenericGenerator<object>
    {
        /// <summary>
        /// Index and Owner are handed to every new DropCashEnumerator.
        /// </summary>
        internal int Index;
        internal Game Owner;

        public DropCashGenerator ( int Index, Game self_ ) { this.Index = Index; this.Owner = self_; }

        /// <summary>
        /// A new enumerator is built for each GetEnumerator call, so each run keeps its own fields.
        /// </summary>
        public override IEnumerator<object> GetEnumerator() => new DropCashEnumerator(Index, Owner);

        [Serializable]
        internal sealed partial class DropCashEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
        {
            /// <summary>
            /// Per-run state. The constructor sets only Index and Owner; the other fields start at
            /// their default values.
            /// </summary>
            internal Super Value;
            internal Transform Pickup;
            internal Transform PickupShadow;
            internal Material ShadowMaterial;
            internal float Drift;
            internal Vector3 SpinAxis;
            internal float Spin;
            internal float FallSpeed;
            internal int Index;
            internal Game Owner;

            /// <summary>
            /// Stores the drop index and the owning Game.
            /// </summary>
            public DropCashEnumerator ( int Index, Game self_ ) { this.Index = Index; this.Owner = self_; }
        }
    }
}
