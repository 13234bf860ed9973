public partial class Game : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Refreshes the score display first, then checks the full-team achievement, then redraws only
    /// the pane named by ActivePane. If ActivePane matches none of the five names, only the score
    /// and the achievement check run.
    /// </summary>
    public virtual void UpdatePanes()
    {
        this.UpdateScore();
        // Counts the entries in both the offense and defense lists whose signed flag is set, so
        // the total can be compared with the combined list sizes below.
        int NumberBought = 0;

        
        foreach (CivObj obj in offenseData)
        {
            if (obj.signed)
            {
                ++NumberBought;
            }


        }
         
        
         
        
        foreach (CivObj obj in defenseData)
        {
            if (obj.signed)
            {
                ++NumberBought;
            }


        }
         
         
    
        // The achievement fires only when the count equals offenseData.Count plus
        // defenseData.Count, meaning every entry is signed. If both lists were empty, 0 would
        // equal 0 and it would fire as well.
        if (NumberBought == global::Game.offenseData.Count + global::Game.defenseData.Count) Menu.Achievement("fullTeam", 100);
    
        
        
        // Pane names are compared as exact strings, so the values set elsewhere must match these
        // literals, including their case.
        if (this.ActivePane == "Offense")
        { 
            // Last holds the previous entry in list order. The unlock rules below look at it, so
            // list order decides which row can open the next one.
            CivObj Last = null;
            
             
            
            // The first entry always takes the final branch because Last is still null, so it is
            // always shown. A hidden row skips UpdatePurchaseRow, so its contents stay as they
            // were until it becomes visible again.
            foreach (CivObj obj in offenseData)
            {
                // The row right after an entry with id "kicker" is shown once that kicker has
                // owned above 1, whatever its UnlockIndex says. This check comes before the week
                // check, so it takes priority.
                if (Last != null && Last.owned > 1 && Last.id == "kicker")
                {
                    this.Rows[obj.id].Row.SetActive(true);
                    this.UpdatePurchaseRow(obj);
                }
                else if (Last != null && this.TotalWeek()+1 < obj.UnlockIndex)
                {
                    // The row is hidden while TotalWeek()+1 is below its UnlockIndex. For example,
                    // with TotalWeek() at 2 and UnlockIndex 4, 3 < 4 hides it; with UnlockIndex 3
                    // it is shown.
                    this.Rows[obj.id].Row.SetActive(false);
                }
                else
                {
                    this.Rows[obj.id].Row.SetActive(true);
                    this.UpdatePurchaseRow(obj);
                }
                Last = obj;
    
    
            }
        }
        else
        {
            if (this.ActivePane == "Defense")
            {
                
                // The header shows the defense value with a leading minus sign, followed by the
                // localized "OPPS" label.
                this.DefenseHeaderValue.text = "-" + this.CalculateDefense() + " " + Loc.L("OPPS");
                
                
                CivObj Last = null;
                 
                
                foreach (CivObj obj in defenseData)
                {
                    // Defense uses the same week-based unlock as offense but has no kicker
                    // exception. The first entry is always shown.
                    if (Last != null && this.TotalWeek()+1 < obj.UnlockIndex)
                    {
                        this.Rows[obj.id].Row.SetActive(false);
                    }
                    else
                    {
                        this.Rows[obj.id].Row.SetActive(true);
                        this.UpdatePurchaseRow(obj);
                    }
                    
                    Last = obj;
        
        
                }
            }
            else
            {
                // Store and Profile both refresh through UpdateStore, so any controls the profile
                // pane shows are the same ones UpdateStore sets.
                if (this.ActivePane == "Store")
                {
                    this.UpdateStore();
                }
                else
                {
                    if (this.ActivePane == "Profile")
                    {
                        this.UpdateStore();
                    }
                    else
                    {
                        if (this.ActivePane == "Stadium")
                        {
                            // Stadium rows are keyed "StadiumRow0" upward. The first
                            // NumberOfStadiumUpgrades indices are stadium upgrades paid with Cash.
                            // The next BallTextures.Length indices are balls paid with the integer
                            // "Currency" value.
                            RowData UpgradeRow;
                            
                            // The store labels are refreshed here too before the stadium rows are
                            // drawn.
                            this.UpdateStore();
                            
                            int i = 0;
                            
                            // For example, with 3 upgrades and 4 ball textures, i runs 0 to 6.
                            // Rows 0–2 are upgrades, and rows 3–6 are balls 0–3.
                            for (; i < this.NumberOfStadiumUpgrades + this.BallTextures.Length; i++)
                            {
                                
                                UpgradeRow = this.Rows["StadiumRow" + i];
                                if (i < this.NumberOfStadiumUpgrades)
                                {
                                    Super cost;
                                    cost = this.StadiumCost(i);
                                    
                                    UpgradeRow.ReqAmounts[0].text = Super.SuperString(cost);
                                    
                                    // A saved flag named "StadiumStadiumRow"+i marks an upgrade as
                                    // bought. Once it is set, the button is hidden, but the cost
                                    // and description are still written.
                                    if (Saver.GetBoolean("StadiumStadiumRow" + i))
                                    {
                                        UpgradeRow.PurchaseButton.gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        UpgradeRow.PurchaseButton.gameObject.SetActive(true);
                                        // Affordable upgrades get a fully opaque label and the
                                        // cash colour. Unaffordable ones are disabled and dimmed
                                        // to half alpha.
                                        if (Saver.GetSuper("Cash") >= cost)
                                        {
                                            UpgradeRow.PurchaseButton.interactable = true;
                                            UpgradeRow.PurchaseValueText.color = UpgradeRow.PurchaseValueText.color.WithAlpha(1.0f);
                                            UpgradeRow.ReqAmounts[0].color = this.SufficientCostColorCash;
                                        }
                                        else
                                        {
                                            UpgradeRow.PurchaseButton.interactable = false;
                                            UpgradeRow.PurchaseValueText.color = UpgradeRow.PurchaseValueText.color.WithAlpha(0.5f);
                                            UpgradeRow.ReqAmounts[0].color = this.InsufficientCostColor;
                                        }
                                    }
                                    // The bonus grows by two points per row: i=0 shows +1%, i=1
                                    // shows +3%, and i=2 shows +5%.
                                    UpgradeRow.Description.text = "+"+(i*2+1)+"% "+Loc.L("PPS");
                                    UpgradeRow.PurchaseValueText.text = Loc.L("Get").ToUpper();
                                }
                                else
                                {
                                    int Cost;
                                    // The ball index is i minus the upgrade count, so BallCost and
                                    // the "BallOwned" keys count balls from 0.
                                    Cost = this.BallCost(i-this.NumberOfStadiumUpgrades);
                                    
                                    UpgradeRow.ReqAmounts[0].text = ToUnit(Cost);
                                    UpgradeRow.ReqImages[0].sprite = this.RowDiamondIcon;
                                    
                                    UpgradeRow.Description.text = string.Empty;
                                    
                                    // The label is reset to full alpha before the checks below.
                                    // Only the unaffordable branch dims it again.
                                    UpgradeRow.PurchaseValueText.color = UpgradeRow.PurchaseValueText.color.WithAlpha(1.0f);
                                    
                                    // A ball can be used without paying if its "BallOwned" flag is
                                    // saved, or if it is the last ball and "ProPack" is set, or if
                                    // it is ball 0. Ball 0 therefore always shows "Use".
                                    if (Saver.GetBoolean("BallOwned" + (i-this.NumberOfStadiumUpgrades))
                                        || (Saver.GetBoolean("ProPack") && i == this.NumberOfStadiumUpgrades + this.BallTextures.Length-1)
                                        || i-this.NumberOfStadiumUpgrades == 0)
                                    {
                                        
                                        UpgradeRow.PurchaseValueText.text = Loc.L("Use").ToUpper();
                                        UpgradeRow.PurchaseButton.interactable = true;
                                        // Owned balls hide their cost amount and diamond icon,
                                        // leaving only the "Use" label.
                                        UpgradeRow.ReqAmounts[0].gameObject.SetActive(false);
                                        UpgradeRow.ReqImages[0].gameObject.SetActive(false);
                                    }
                                    else
                                    {
                                        
                                        UpgradeRow.PurchaseValueText.text = Loc.L("Get").ToUpper();
                                        UpgradeRow.ReqAmounts[0].gameObject.SetActive(true);
                                        UpgradeRow.ReqImages[0].gameObject.SetActive(true);

                                        // Affordability is checked against the saved integer
                                        // "Currency" value, not against Cash.
                                        if (Saver.GetInt("Currency") >= Cost)
                                        {
                                            UpgradeRow.PurchaseButton.interactable = true;
                                            
                                            
                                            UpgradeRow.PurchaseValueText.color = UpgradeRow.PurchaseValueText.color.WithAlpha(1.0f);
                                            UpgradeRow.ReqAmounts[0].color = this.SufficientCostColorDiamonds;
                                        }
                                        else
                                        {
                                            UpgradeRow.PurchaseButton.interactable = false;
                                            
                                            UpgradeRow.PurchaseValueText.color = UpgradeRow.PurchaseValueText.color.WithAlpha(0.5f);
                                            UpgradeRow.ReqAmounts[0].color = this.InsufficientCostColor;
                                        }
                                    }

                                    // The last ball's row appears only when "ProPack" is saved;
                                    // otherwise it is hidden, even though the state above was
                                    // still written to it.
                                    if (!Saver.GetBoolean("ProPack") && i == this.NumberOfStadiumUpgrades + this.BallTextures.Length-1) UpgradeRow.Row.SetActive(false);
                                    else UpgradeRow.Row.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
     
    public virtual void UpdateStore()
    {
        // The diamond count is read once, and that value is used for every affordability check in
        // this method.
        int diamonds = Saver.GetInt("Currency");
        
        // With no cached video the row is hidden. Otherwise the label shows either the cash payout
        // times "TuneVideoCashScalar" or the rounded "TuneVideoDiamonds" value, depending on
        // StoreVideoCash.
        if (!Menu.CachedVideo())
        {
            this.StoreVideoRow.SetActive(false);
        }
        else
        {
            if (this.StoreVideoCash) this.StoreVideoRowName.text = "+"+(this.StoreCashPayout()*Menus.Tune("TuneVideoCashScalar"));
            else this.StoreVideoRowName.text = "+"+UnityEngine.Mathf.Round(Menus.Tune("TuneVideoDiamonds"));
        }
        
        
        
        int i = 0;
        
        for (; i < this.StoreIAPTitles.Length; i++)
        {
            int amount;
            // Each pack amount is the tuned value for that index, rounded up to a whole number.
            amount = ((int)UnityEngine.Mathf.Ceil(Menus.Tune("TuneIAPAmount" + i)));
            // During a sale, 5% is added using Mathf.Round, which rounds halves to the even
            // number. For example, 100 becomes 105, while 10 stays 10 because Round(0.5) is 0.
            if (this.SaleTimeRemaining > 0) amount = amount+((int)UnityEngine.Mathf.Round(amount*0.05f));
            
            this.StoreIAPTitles[i].text = "+"+amount;
        }
        
        // The same rounded tuned value is used for the label and for the comparison below, so the
        // displayed price and the enable rule stay consistent.
        this.StoreCashCost.text = ""+UnityEngine.Mathf.Round(Menus.Tune("TuneStoreCashDiamondsRequired"));
        
        if (diamonds >= UnityEngine.Mathf.Round(Menus.Tune("TuneStoreCashDiamondsRequired")))
        {
            this.StoreCashButton.interactable = true;
            this.StoreCashCost.color = this.SufficientCostColorDiamonds;
            
            
            this.StoreCashValue.color = this.StoreCashValue.color.WithAlpha(1.0f);
        }
        else
        {
            this.StoreCashButton.interactable = false;
            this.StoreCashCost.color = this.InsufficientCostColor;
            
            this.StoreCashValue.color = this.StoreCashValue.color.WithAlpha(0.5f);
        }
        
        
        this.StoreDoublerCost.text = ""+UnityEngine.Mathf.Round(Menus.Tune("TuneStoreDoublerDiamondsRequired"));
        
        // Once "Doubler" is saved, the button is hidden and the cost and value labels are reset to
        // their full-opacity look.
        if (Saver.GetBoolean("Doubler"))
        {
            this.StoreDoublerButton.gameObject.SetActive(false);
            this.StoreDoublerCost.color = this.SufficientCostColorDiamonds;
            
            this.StoreDoublerValue.color = this.StoreDoublerValue.color.WithAlpha(1.0f);
        }
        else
        {
            this.StoreDoublerButton.gameObject.SetActive(true);
            if (diamonds >= UnityEngine.Mathf.Round(Menus.Tune("TuneStoreDoublerDiamondsRequired")))
            {
                this.StoreDoublerButton.interactable = true;
                this.StoreDoublerCost.color = this.SufficientCostColorDiamonds;
                
                this.StoreDoublerValue.color = this.StoreDoublerValue.color.WithAlpha(1.0f);
            }
            else
            {
                this.StoreDoublerButton.interactable = false;
                this.StoreDoublerCost.color = this.InsufficientCostColor;
                
                this.StoreDoublerValue.color = this.StoreDoublerValue.color.WithAlpha(0.5f);
            }
        }
        
        
        // The refresh cost comes from StoreRefreshCostDiamonds, which scales with
        // SkillCooldownActive().
        this.StoreRefreshCost.text = ""+this.StoreRefreshCostDiamonds();
        // When SkillCooldownActive() returns 0 there is nothing to refresh, so the button is
        // disabled whatever the player's diamonds are.
        if (this.SkillCooldownActive() == 0)
        {
            this.StoreRefreshButton.interactable = false;
            this.StoreRefreshCost.color = this.SufficientCostColorDiamonds;
            
            this.StoreRefreshValue.color = this.StoreRefreshValue.color.WithAlpha(0.5f);
        }
        else
        {
            if (diamonds >= this.StoreRefreshCostDiamonds())
            {
                this.StoreRefreshButton.interactable = true;
                this.StoreRefreshCost.color = this.SufficientCostColorDiamonds;
                
                this.StoreRefreshValue.color = this.StoreRefreshValue.color.WithAlpha(1.0f);
            }
            else
            {
                this.StoreRefreshButton.interactable = false;
                this.StoreRefreshCost.color = this.InsufficientCostColor;
                
                this.StoreRefreshValue.color = this.StoreRefreshValue.color.WithAlpha(0.5f);
            }
        }
        
        
        
        // Real-money prices are filled only after Menus.UnibillIsReady. Until then the price
        // labels keep whatever text they already had. Price keys are "diamonds"+i, matching the
        // label index.
        if (Menus.UnibillIsReady)
        {
            i = 0;
            
            for (; i < this.StoreIAPCosts.Length; i++)
            {
                this.StoreIAPCosts[i].text = Menu.PurchasableItemCost("diamonds" + i);
            }
        }
    }
    
    
    /// <summary>
    /// The cost is SkillCooldownActive() times the rounded fixed tune. For example, 3 times 5 gives
    /// 15 diamonds, and a zero result makes the cost 0.
    /// </summary>
    public virtual float StoreRefreshCostDiamonds() { return this.SkillCooldownActive()*UnityEngine.Mathf.Round(Menus.Tune("TuneStoreRefreshDiamondsRequiredFixed")); }
     
    
    /// <summary>
    /// For each achievement index, the method reads the stars already earned, computes the next
    /// goal for that tier, and compares it with a live statistic. It then redraws that
    /// achievement's row and flags notifications the first time a goal becomes reachable.
    /// </summary>
    public virtual void TickAchievements()
    {
        int i = 0;
        
        for (; i < this.AchievementsSuffixes.Length; i++)
        {
            Super GoalAmount;
            GoalAmount = default(Super);
            
            
            int j;
            // j is the number of stars already claimed for this achievement. The goal formulas use
            // j+1 or j so that each claimed tier raises the next goal.
            j = Saver.GetInt("Achievement" + i);
            
            Super TestAmount;
            TestAmount = default(Super);
            
            if (i == 0)
            {
                // Index 0 grows steeply: with growth 1 and tune 1, j=0 gives 500, and j=1 gives
                // 1000 squared, which is 1,000,000. It is compared with lifetime "TotalCash".
                GoalAmount = Super.Pow(500*Menus.Tune("TuneCostGrowth")*(j+1),(j+1))*Menus.Tune("TuneAchievement0");
                TestAmount = Saver.GetSuper("TotalCash");
            }
            else
            {
                if (i == 1)
                {
                    // Index 1 is 5·(j+1) raised to the tuned power. With power 1, the goals are 5,
                    // 10, 15 wins as stars accrue.
                    GoalAmount = new Super(UnityEngine.Mathf.Pow((float) (5*(j+1)),Menus.Tune("TuneAchievement1")));
                    TestAmount = new Super((float) Saver.GetInt("totalWins"));
                }
                else
                {
                    if (i == 2)
                    {
                        GoalAmount = new Super(UnityEngine.Mathf.Pow((float) (1*(j+1)),Menus.Tune("TuneAchievement2")));
                        TestAmount = new Super((float) Saver.GetInt("TotalChampionships"));
                        
                    }
                    else
                    {
                        if (i == 3)
                        {
                            // Indices 3 and 4 rise geometrically by 500 or 300 times the effect
                            // growth per tier. They are compared with points this tick and with
                            // the kicker's efficiency.
                            GoalAmount = Super.Pow(500*Menus.Tune("TuneEffectGrowth"),(j+1))*Menus.Tune("TuneAchievement3");
                            TestAmount = this.YourPointsThisTick;
                        }
                        else
                        {
                            if (i == 4)
                            {
                                GoalAmount = Super.Pow(300*Menus.Tune("TuneEffectGrowth"),(j+1))*Menus.Tune("TuneAchievement4");
                                TestAmount = global::Game.civData["kicker"].efficiency();
                            }
                            else
                            {
                                if (i == 5)
                                {
                                    GoalAmount = new Super(UnityEngine.Mathf.Pow((float) (1000*(j+1)),Menus.Tune("TuneAchievement5")));
                                    TestAmount = new Super((float) Saver.GetInt("Taps"));
                                }
                                else
                                {
                                    if (i == 6)
                                    {
                                        GoalAmount = new Super(UnityEngine.Mathf.Pow((float) (10*(j+1)),Menus.Tune("TuneAchievement6")));
                                        
                                        int sold;
                                        // The count starts at -1, so the total owned across both
                                        // lists is reduced by one. For example, 11 owned gives a
                                        // tested value of 10.
                                        sold = -1;
                                        
                                         
                                        foreach (CivObj Civilization in offenseData)
                                        {
                            				sold = sold + Civilization.owned;
                            				
                            				
                                        }
                                         
                                        foreach (CivObj Civilization in defenseData)
                                        {
                            				sold = sold + Civilization.owned;
                            				
                            				
                                        }
                                         
                                        TestAmount = new Super((float) sold);
                                    }
                                    else
                                    {
                                        if (i == 7)
                                        {
                                            // Indices 7 and 8 use j·5 rather than j+1, so at j=0
                                            // the power term is 0 for a positive tune. The first
                                            // goals are then 1 video and 10 plays.
                                            GoalAmount = new Super(1+UnityEngine.Mathf.Pow((float) (j*5),Menus.Tune("TuneAchievement7")));
                                            TestAmount = new Super((float) Saver.GetInt("TotalVideos"));
                                        }
                                        else
                                        {
                                            if (i == 8)
                                            {
                                                GoalAmount = new Super(10+UnityEngine.Mathf.Pow((float) (j*5),Menus.Tune("TuneAchievement8")));
                                                TestAmount = new Super((float) Saver.GetInt("TotalPlays"));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Indices outside 0–8 reach this point with default(Super) for both the goal and the
            // tested value.
            GoalAmount = Super.Even(GoalAmount);
            
            
            RowData ThisAchievement;
            ThisAchievement = this.Rows["AchievementsRow" + i];
            // The "_XXX_" placeholder in the row's title text is replaced with the formatted goal,
            // and the whole title is upper-cased.
            ThisAchievement.Name.text = this.AchievementsSuffixes[i].Replace("_XXX_",Super.SuperString(GoalAmount)).ToUpper();
            // Progress is clamped to the range 0 to goal, so overshooting still shows as
            // goal/goal.
            ThisAchievement.Description.text = Super.Clamp(TestAmount,0.0f,GoalAmount).ToString()+"/"+Super.SuperString(GoalAmount);
            ThisAchievement.PurchaseValueText.text = "+"+(j+1);
            int l;
            l = 0;
            
            // The first j stars are shown filled and the rest unfilled. With j=2 and 3 stars,
            // stars 0 and 1 are filled.
            for (; l < ThisAchievement.Stars.Length; l++) if (l < j) ThisAchievement.Stars[l].sprite = this.AchievementsStarFilled; else ThisAchievement.Stars[l].sprite = this.AchievementsStarUnfilled;
            
            // Rows keep an active button until the claimed count reaches the number of stars.
            // Beyond that, the row is shown as complete.
            if (Saver.GetInt("Achievement" + i) < ThisAchievement.Stars.Length)
            {
                if (TestAmount >= GoalAmount)
                {
                    // A new flash coroutine is started on every call while the goal stays met.
                    StartCoroutine(this.FlashAchievementButton(ThisAchievement.PurchaseButton));
                    
                    ThisAchievement.PurchaseButton.interactable = true;
                    
                    ThisAchievement.ReqAmounts[0].color = ThisAchievement.ReqAmounts[0].color.WithAlpha(1);
                    
                    ThisAchievement.PurchaseValueText.color = ThisAchievement.PurchaseValueText.color.WithAlpha(1);
                    
                    ThisAchievement.PurchaseValueIcon.color = ThisAchievement.PurchaseValueIcon.color.WithAlpha(1);
                    
                    // AchievementsSeen makes the notifications turn on only once per reachable
                    // goal. It is cleared in the else branch, so the next goal to become reachable
                    // raises them again.
                    if (!this.AchievementsSeen[i])
                    {
                        this.AchievementsSeen[i] = true;
                        this.NotificationAchievements.SetActive(true);
                        this.NotificationProfile.SetActive(true);
                    }
                }
                else
                {
                    ThisAchievement.PurchaseButton.interactable = false;
                    
                    
                    // The button image is forced back to full alpha, because a flash that stopped
                    // part-way can leave it at half alpha.
                    ThisAchievement.PurchaseButton.image.color = ThisAchievement.PurchaseButton.image.color.WithAlpha(1);

                    
                    
                    ThisAchievement.ReqAmounts[0].color = ThisAchievement.ReqAmounts[0].color.WithAlpha(0.5f);

                    this.AchievementsSeen[i] = false;
                    
                    
                    ThisAchievement.PurchaseValueText.color = ThisAchievement.PurchaseValueText.color.WithAlpha(0.5f);

                    
                    
                    ThisAchievement.PurchaseValueIcon.color = ThisAchievement.PurchaseValueIcon.color.WithAlpha(0.5f);

                }
            }
            else
            {
                ThisAchievement.PurchaseButton.gameObject.SetActive(false);
                ThisAchievement.Name.text = "100%";
                ThisAchievement.Description.text = string.Empty;
            }
        }
    }
        
    /// <summary>
    /// Alternates the button image between half and full alpha five times, 0.2 seconds per step,
    /// for about 2 seconds. Each step checks interactable first, so once the button is disabled the
    /// remaining steps are skipped without waiting.
    /// </summary>
    public virtual System.Collections.IEnumerator FlashAchievementButton(UnityEngine.UI.Button TheButton)
    {
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(0.5f);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(1);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(0.5f);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(1);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(0.5f);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(1);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(0.5f);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(1);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(0.5f);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
        
        if (TheButton.interactable)
        {
            TheButton.image.color = TheButton.image.color.WithAlpha(1);
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
    }
    
    /// <summary>
    /// The payout is TuneCostGrowth raised to TotalPractice()+1, times the scalar. For example,
    /// with growth 1.1 and TotalPractice() at 1, it is 1.21 times the scalar.
    /// </summary>
    public virtual Super StoreCashPayout() { return Super.Pow(Menus.Tune("TuneCostGrowth"),this.TotalPractice()+1)*Menus.Tune("TuneStoreCashPayoutScalar"); }
  
    public virtual void UpdateScore()
    {
        // The cash label is updated in every state. The rest depends on whether a match is
        // running.
        this.ScoreCash.text = Saver.GetSuper("Cash").ToString();
        
        if (global::Game.InGame)
        {
            this.ScoreMatchYou.text = this.ScoreYou.ToString();
            this.ScoreMatchOpp.text = this.ScoreOpp.ToString();
        }
        else
        {
            Super PracticeLength;
            PracticeLength = this.PracticeLength();
            
            if (global::Game.StartingGame == false)
            {
                this.ScorePracticeProgress.text = this.ProgressRemaining.ToString();
                // The fill is the completed fraction of the practice. With a length of 100 and 25
                // remaining, it is (100−25)/100 = 0.75.
                this.ScorePracticeFill.fillAmount = Super.ToFloat((PracticeLength-this.ProgressRemaining)*1.0f/PracticeLength);
            }
            else
            {
                // While a game is starting, the progress shows 0 and the bar is drawn full.
                this.ScorePracticeProgress.text = "0";
                this.ScorePracticeFill.fillAmount = 1.0f;
            }
            
            // Drop thresholds are evenly spaced, at (N−drops)/N of the length. With 4 drops per
            // level and 1 already dropped, cash drops once remaining/length falls below 0.75, and
            // the next threshold becomes 0.5. No drops happen until TotalPractice() exceeds 1.
            if (this.ProgressRemaining / PracticeLength < 1.0f/this.CashDropsPerLevel*(this.CashDropsPerLevel-Saver.GetInt("CashDrops")) && TotalPractice() > 1)
            {
                StartCoroutine(DropCash(this.PickupsIndex));
                Saver.SetInt("CashDrops",Saver.GetInt("CashDrops") + 1);
            }
            
            // When progress reaches zero or below, a new session starts. The SessionTransitioning
            // check keeps repeated calls from starting another one while that flag is set.
            if (!(this.ProgressRemaining > 0.0f) && !this.SessionTransitioning) StartCoroutine(this.NewSession(true));
        }
    }
}
