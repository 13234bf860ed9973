public partial class Game : UnityEngine.MonoBehaviour {
    /// <summary>
    /// Fills the player card for Obj and opens it on the stats tab. Obj is stored in VisiblePlayer
    /// first because ShowSign, SignNew and SuperstarPresent all read that field rather than taking
    /// the player as an argument.
    /// </summary>
    public virtual void ShowPlayer(CivObj Obj) {
        VisiblePlayer = Obj;
        PlayerMenu.SetActive(true);
        PlayerStatsParent.SetActive(true);
        PlayerSignParent.SetActive(false);
        PlayerSubHeaderStats.SetActive(true);
        PlayerSubHeaderSign.SetActive(false);
        PlayerHeaderName.text = Obj.name.ToUpper();
        PlayerLevelValue.text = Obj.owned.ToString();
        // The portrait is copied from the roster row stored in Rows under the player's id, so that
        // row must already exist.
        PlayerImage.sprite = Rows[Obj.id].Image.sprite;
        PlayerAge.text = Obj.age.ToString();
        PlayerWeight.text = ConvertWeight(Obj.weight);
        PlayerHeight.text = ConvertHeight(Obj.height);
        PlayerNameFirst.text = Obj.nameFirst.ToUpper();
        PlayerNameLast.text = Obj.nameLast.ToUpper();
        PlayerSkillValue.text = Obj.statAverage().ToString("F1");
        if (Obj.id != "kicker")
            PlayerSubHeaderTitle.text = Loc.L("PPS");
        else
            PlayerSubHeaderTitle.text = Loc.L("PTS");
        // The stats tab is the active one here, so its button is disabled and its label dimmed to
        // alpha 0.2, while the sign button is enabled at full alpha; ShowSign applies the reverse.
        PlayerButtonsStats.interactable = false;
        UnityEngine.Color statsTextColor = PlayerButtonStatsText.color;
        statsTextColor.a = 0.2f;
        PlayerButtonStatsText.color = statsTextColor;
        PlayerButtonsSign.interactable = true;
        UnityEngine.Color signTextColor = PlayerButtonsSignText.color;
        signTextColor.a = 1f;
        PlayerButtonsSignText.color = signTextColor;
        // The sign button is hidden for the kicker and for any player owned fewer than 5 times.
        if (VisiblePlayer.id == "kicker" || Obj.owned < 5)
            PlayerButtonsSign.gameObject.SetActive(false);
        else
            PlayerButtonsSign.gameObject.SetActive(true);
        // Once owned reaches 50 the lock overlay is hidden and tutorials 24 (only if not yet seen)
        // and 17 are requested; below 50 the overlay covers the stats.
        if (Obj.owned >= 50) {
            PlayerLockMenu.SetActive(false);
            if (!Saver.GetBoolean("SeenTutorial24"))
                Tutorial(24);
            Tutorial(17);
        }
        else
            PlayerLockMenu.SetActive(true);
        Super basePps = Obj.baseEfficiency();
        PlayerSubHeaderBasePPS.text = basePps.ToString();
        PlayerSubHeaderSkill.text = Obj.statAverage().ToString("F1") + "%";
        PlayerSubHeaderTotal.text = Obj.efficiency().ToString();
        // There are always seven stat row slots; slots past the end of Obj.stats are hidden, so a
        // player with 4 stats shows rows 0 to 3.
        for (int i = 0; i < 7; i++) {
            RowData rowData = Rows["PlayerRow" + i];
            if (i < Obj.stats.Length) {
                rowData.Row.SetActive(true);
                rowData.Image.sprite = civData[Obj.stats[i].id].image;
                rowData.Name.text = civData[Obj.stats[i].id].name.ToUpper();
                rowData.Level.text = Obj.stats[i].Value.ToString();
                // The price depends on the global count of stat upgrades bought and on this stat's
                // current value, so every row is repriced whenever either changes.
                rowData.ReqAmounts[0].text = StatUpgradeCost(Saver.GetInt("TotalStatUpgrades"), Obj.stats[i].Value).ToString();
                string sign;
                // Offense players show the gain with a plus sign and all other types with a minus
                // sign.
                if (Obj.type == "offense")
                    sign = "+";
                else
                    sign = "-";
                // Each stat's share of the gain is one percent of base efficiency split evenly
                // over the stats; for example, a base of 200 with 4 stats gives 200 * 0.01 / 4 =
                // 0.5 per stat.
                Super perStatGain = basePps * 0.01f / Obj.stats.Length;
                string perStatText;
                if (perStatGain == new Super(0f))
                    perStatText = perStatGain.ToString();
                else
                    perStatText = (basePps * 0.01f / Obj.stats.Length).ToString();
                rowData.PurchaseValueText.text = sign + perStatText + " " + Obj.suffix;
                // The row can be bought only when saved cash covers the same cost shown in the
                // row; otherwise the button is disabled, the gain text is dimmed to half alpha and
                // the cost turns to the insufficient color.
                if (Saver.GetSuper("Cash") >= StatUpgradeCost(Saver.GetInt("TotalStatUpgrades"), Obj.stats[i].Value)) {
                    rowData.PurchaseButton.interactable = true;
                    UnityEngine.Color valueColor = rowData.PurchaseValueText.color;
                    valueColor.a = 1f;
                    rowData.PurchaseValueText.color = valueColor;
                    rowData.ReqAmounts[0].color = SufficientCostColorCash;
                }
                else {
                    rowData.PurchaseButton.interactable = false;
                    UnityEngine.Color valueColor = rowData.PurchaseValueText.color;
                    valueColor.a = 0.5f;
                    rowData.PurchaseValueText.color = valueColor;
                    rowData.ReqAmounts[0].color = InsufficientCostColor;
                }
            }
            else
                rowData.Row.SetActive(false);
        }
        // A player not yet signed cannot be viewed on the stats tab: the backdrop, sub-header, tab
        // buttons and spacer are hidden and the card switches straight to the sign list.
        if (!Obj.signed) {
            PlayerBackdrop.SetActive(false);
            PlayerSubHeader.SetActive(false);
            PlayerButtons.SetActive(false);
            PlayerSignSpacer.SetActive(false);
            ShowSign(VisiblePlayer);
        }
        else {
            PlayerBackdrop.SetActive(true);
            PlayerSubHeader.SetActive(true);
            PlayerButtons.SetActive(true);
            PlayerSignSpacer.SetActive(true);
        }
        // This flag fires tutorial 5 once and is then cleared, so later openings skip it.
        if (PlayerStatsTutorialPrompt) {
            PlayerStatsTutorialPrompt = false;
            Tutorial(5);
        }
    }
    /// <summary>
    /// Switches the card to the sign tab and lists the candidate recruits for Obj. The candidates
    /// are created once and shared with the counterpart, then a cash or diamond price is worked out
    /// and shown for each row.
    /// </summary>
    public virtual void ShowSign(CivObj Obj) {
        PlayerStatsParent.SetActive(false);
        PlayerSignParent.SetActive(true);
        PlayerSubHeaderStats.SetActive(false);
        PlayerSubHeaderSign.SetActive(true);
        PlayerLockMenu.SetActive(false);
        PlayerButtonsStats.interactable = true;
        UnityEngine.Color statsTextColor = PlayerButtonStatsText.color;
        statsTextColor.a = 1f;
        PlayerButtonStatsText.color = statsTextColor;
        PlayerButtonsSign.interactable = false;
        UnityEngine.Color signTextColor = PlayerButtonsSignText.color;
        signTextColor.a = 0.2f;
        PlayerButtonsSignText.color = signTextColor;
        PlayerSubHeaderBasePPS.text = Obj.baseEfficiency().ToString();
        PlayerSubHeaderSkill.text = Obj.statAverage().ToString("F1") + "%";
        PlayerSubHeaderTotal.text = Obj.efficiency().ToString();
        // The counterpart is the first civData entry with the same name but a different type,
        // which pairs a player's offense and defense entries.
        CivObj counterpart = null;
        foreach (string key in civData.Keys) {
            if (civData[key].name == Obj.name && civData[key].type != Obj.type) {
                counterpart = civData[key];
                break;
            }
        }
        // Candidates are generated only while signableNameFirsts is null; SignNew sets it back to
        // null, so a new list is drawn only after a signing and reopening the tab shows the same
        // recruits.
        if (Obj.signableNameFirsts == null) {
            Obj.signableNameFirsts = new string[NumberOfSignRows];
            Obj.signableNameLasts = new string[Obj.signableNameFirsts.Length];
            Obj.signableAges = new int[Obj.signableNameFirsts.Length];
            Obj.signableWeights = new int[Obj.signableNameFirsts.Length];
            Obj.signableHeights = new int[Obj.signableNameFirsts.Length];
            Obj.signableOveralls = new float[Obj.signableNameFirsts.Length];
            // The integer overload of Random.Range excludes its upper bound, so the superstar
            // index falls between 0 and the row count minus 2.
            Obj.signableSuperstar = UnityEngine.Random.Range(0, Obj.signableNameFirsts.Length - 1);
            Obj.signableCostScalars = new float[Obj.signableNameFirsts.Length];
            for (int i = 0; i < Obj.signableNameFirsts.Length; i++) {
                Obj.signableNameFirsts[i] = GenerateNameFirst(VisiblePlayer);
                Obj.signableNameLasts[i] = GenerateNameLast(VisiblePlayer);
                Obj.signableAges[i] = GenerateAge(VisiblePlayer);
                Obj.signableWeights[i] = GenerateWeight(VisiblePlayer);
                Obj.signableHeights[i] = GenerateHeight(VisiblePlayer);
                // The integer overloads give exactly 50 for a player never owned, and 50 to 59
                // otherwise, so ordinary candidates grade D or F.
                if (Obj.owned == 0)
                    Obj.signableOveralls[i] = UnityEngine.Random.Range(50, 51);
                else
                    Obj.signableOveralls[i] = UnityEngine.Random.Range(50, 60);
                // Once the player is owned, the chosen row becomes the superstar with overall 99
                // and age 19, which grades A.
                if (i == Obj.signableSuperstar && SuperstarPresent()) {
                    Tutorial(16);
                    Obj.signableOveralls[i] = 99f;
                    Obj.signableAges[i] = 19;
                }
                // Each candidate gets a random price multiplier from 0.8 to 1.2, applied to both
                // halves of its cash price below.
                Obj.signableCostScalars[i] = UnityEngine.Random.Range(0.8f, 1.2f);
            }
            // The counterpart is given the same array references, so both entries show the same
            // recruits and clearing either one in SignNew affects only that entry's field.
            counterpart.signableNameFirsts = Obj.signableNameFirsts;
            counterpart.signableNameLasts = Obj.signableNameLasts;
            counterpart.signableAges = Obj.signableAges;
            counterpart.signableWeights = Obj.signableWeights;
            counterpart.signableHeights = Obj.signableHeights;
            counterpart.signableOveralls = Obj.signableOveralls;
            counterpart.signableSuperstar = Obj.signableSuperstar;
            counterpart.signableCostScalars = Obj.signableCostScalars;
        }
        SignNameCosts = new Super[Obj.signableNameFirsts.Length];
        SignNameDiamondCosts = new int[SignNameCosts.Length];
        int ownedCount;
        System.Collections.Generic.List<CivObj> list;
        // Counts how many players of the same side (offense, or defense for every other type) are
        // owned at least once; this count sets the growth exponent of the base signing price.
        if (Obj.type == "offense") {
            ownedCount = 0;
            list = offenseData;
        }
        else {
            ownedCount = 0;
            list = defenseData;
        }
        foreach (CivObj civ in list) {
            if (civ.owned > 0)
                ownedCount++;
        }
        for (int j = 0; j < Obj.signableNameFirsts.Length; j++) {
            RowData rowData = Rows["SignRow" + j];
            rowData.Name.text = Obj.signableNameFirsts[j].ToUpper();
            rowData.Description.text = Obj.signableNameLasts[j].ToUpper();
            rowData.AgeValue.text = Obj.signableAges[j].ToString();
            rowData.WeightValue.text = ConvertWeight(Obj.signableWeights[j], false);
            rowData.HeightValue.text = ConvertHeight(Obj.signableHeights[j]);
            if (Obj.owned == 0)
                rowData.LevelValue.text = "1";
            else
                rowData.LevelValue.text = Obj.owned.ToString();
            if (Obj.signableOveralls[j] > 90f)
                rowData.OverallValue.text = "A";
            else if (Obj.signableOveralls[j] > 80f)
                rowData.OverallValue.text = "B";
            else if (Obj.signableOveralls[j] > 70f)
                rowData.OverallValue.text = "C";
            else if (Obj.signableOveralls[j] > 55f)
                rowData.OverallValue.text = "D";
            else
                rowData.OverallValue.text = "F";
            // The superstar row is priced in diamonds, the rounded tuned value checked against
            // saved Currency; every other row is priced in cash.
            if (SuperstarPresent() && j == Obj.signableSuperstar) {
                rowData.ReqImages[0].sprite = RowDiamondIcon;
                SignNameDiamondCosts[j] = (int)UnityEngine.Mathf.Round(Menus.Tune("TuneSuperstarCost"));
                rowData.ReqAmounts[0].text = SignNameDiamondCosts[j].ToString();
                rowData.RowImage.sprite = RowSuperstarSprite;
                if (UnityEngine.Mathf.Round(Menus.Tune("TuneSuperstarCost")) <= Saver.GetInt("Currency")) {
                    rowData.PurchaseButton.interactable = true;
                    UnityEngine.Color valueColor = rowData.PurchaseValueText.color;
                    valueColor.a = 1f;
                    rowData.PurchaseValueText.color = valueColor;
                    rowData.ReqAmounts[0].color = SufficientCostColorDiamonds;
                }
                else {
                    rowData.PurchaseButton.interactable = false;
                    UnityEngine.Color valueColor = rowData.PurchaseValueText.color;
                    valueColor.a = 0.5f;
                    rowData.PurchaseValueText.color = valueColor;
                    rowData.ReqAmounts[0].color = InsufficientCostColor;
                }
            }
            else {
                rowData.ReqImages[0].sprite = RowCashIcon;
                rowData.RowImage.sprite = RowSprite;
                // The base price is 20 times the tuned growth factor raised to one less than the
                // owned count, so with 1 owned player the base is 20.
                Super cost = 20f * Super.Pow(Menus.Tune("TuneSignBaseCostGrowth"), ownedCount - 1);
                int upgrades = Saver.GetInt("TotalStatUpgrades");
                // For every point of overall above 50, the price adds one upgrade cost per stat.
                // The upgrade index grows by 3 per point because of the (k - 50) * 2 term plus the
                // increment; starting from U total upgrades, overall 53 adds the costs at U, U + 3
                // and U + 6 for values 50, 51 and 52.
                for (int k = 50; k < Obj.signableOveralls[j]; k++) {
                    cost += StatUpgradeCost(upgrades + (k - 50) * 2, k) * Obj.stats.Length;
                    upgrades++;
                }
                cost = Super.Round(cost * Obj.signableCostScalars[j]);
                // The same sum is run on the counterpart's stats and the counterpart's overall for
                // this row, but it uses this player's price multiplier.
                Super counterpartCost = 20f * Super.Pow(Menus.Tune("TuneSignBaseCostGrowth"), ownedCount - 1);
                int counterpartUpgrades = Saver.GetInt("TotalStatUpgrades");
                for (int l = 50; l < counterpart.signableOveralls[j]; l++) {
                    counterpartCost += StatUpgradeCost(counterpartUpgrades + (l - 50) * 2, l) * counterpart.stats.Length;
                    counterpartUpgrades++;
                }
                counterpartCost = Super.Round(counterpartCost * Obj.signableCostScalars[j]);
                // If either entry is the kicker, both prices are multiplied by 6.
                if (Obj.id == "kicker" || counterpart.id == "kicker") {
                    cost *= 6f;
                    counterpartCost *= 6f;
                }
                cost = Super.Even(cost);
                counterpartCost = Super.Even(counterpartCost);
                // SignNameCosts stores the mean of the two prices, and this is what SignNew
                // deducts, while the row label and the affordability check use this player's price
                // alone.
                SignNameCosts[j] = (cost + counterpartCost) / 2f;
                rowData.ReqAmounts[0].text = Super.SuperString(cost);
                if (cost <= Saver.GetSuper("Cash")) {
                    rowData.PurchaseButton.interactable = true;
                    UnityEngine.Color valueColor = rowData.PurchaseValueText.color;
                    valueColor.a = 1f;
                    rowData.PurchaseValueText.color = valueColor;
                    rowData.ReqAmounts[0].color = SufficientCostColorCash;
                }
                else {
                    rowData.PurchaseButton.interactable = false;
                    UnityEngine.Color valueColor = rowData.PurchaseValueText.color;
                    valueColor.a = 0.5f;
                    rowData.PurchaseValueText.color = valueColor;
                    rowData.ReqAmounts[0].color = InsufficientCostColor;
                }
            }
        }
    }
    /// <summary>
    /// Superstars appear only once the visible player has been owned at least once, so a first
    /// signing never offers one.
    /// </summary>
    public virtual bool SuperstarPresent() {
        return VisiblePlayer.owned > 0;
    }
    /// <summary>
    /// Signs the candidate in row RowID for the visible player and its counterpart. It relies on
    /// ShowSign having filled the candidate arrays and the price arrays for the same player.
    /// </summary>
    public virtual void SignNew(string RowID) {
        CivObj counterpart = null;
        foreach (string key in civData.Keys) {
            if (civData[key].name == VisiblePlayer.name && civData[key].type != VisiblePlayer.type) {
                counterpart = civData[key];
                break;
            }
        }
        UpgradeSound.Play();
        // RowID is the row index as text; it indexes the candidate arrays and the price arrays
        // directly.
        int row = int.Parse(RowID);
        VisiblePlayer.nameFirst = VisiblePlayer.signableNameFirsts[row];
        VisiblePlayer.nameLast = VisiblePlayer.signableNameLasts[row];
        VisiblePlayer.age = VisiblePlayer.signableAges[row];
        VisiblePlayer.weight = VisiblePlayer.signableWeights[row];
        VisiblePlayer.height = VisiblePlayer.signableHeights[row];
        counterpart.nameFirst = VisiblePlayer.signableNameFirsts[row];
        counterpart.nameLast = VisiblePlayer.signableNameLasts[row];
        counterpart.age = VisiblePlayer.signableAges[row];
        counterpart.weight = VisiblePlayer.signableWeights[row];
        counterpart.height = VisiblePlayer.signableHeights[row];
        // A superstar row costs diamonds from SignNameDiamondCosts; every other row costs the cash
        // in SignNameCosts. Both entries then share the superstar flag.
        if (SuperstarPresent() && row == VisiblePlayer.signableSuperstar) {
            AddCurrency(-SignNameDiamondCosts[row]);
            VisiblePlayer.superstar = true;
        }
        else {
            AddCash(-SignNameCosts[row]);
            VisiblePlayer.superstar = false;
        }
        counterpart.superstar = VisiblePlayer.superstar;
        // Each stat is rolled separately for both entries as a float from the candidate's overall
        // up to overall + 20, then truncated; overall 50 yields values from 50 to 69.
        for (int i = 0; i < VisiblePlayer.stats.Length; i++) {
            VisiblePlayer.stats[i].Value = (int)UnityEngine.Random.Range(VisiblePlayer.signableOveralls[row], VisiblePlayer.signableOveralls[row] + 20f);
            counterpart.stats[i].Value = (int)UnityEngine.Random.Range(VisiblePlayer.signableOveralls[row], VisiblePlayer.signableOveralls[row] + 20f);
        }
        // Signing adds an owned level only when going from 0 to 1; re-signing an owned player does
        // not add one.
        if (VisiblePlayer.owned == 0) {
            VisiblePlayer.owned++;
            counterpart.owned++;
        }
        // Both entries are marked signed, and clearing the candidate names makes the next ShowSign
        // draw a new list.
        VisiblePlayer.signableNameFirsts = null;
        VisiblePlayer.signed = true;
        counterpart.signableNameFirsts = null;
        counterpart.signed = true;
        // ShowPlayer reopens the card on the stats tab. On the first signing ever, the menu is
        // then closed again and the saved flag is set.
        ShowPlayer(VisiblePlayer);
        Tutorial(4);
        if (!Saver.GetBoolean("SignedAPlayerBefore")) {
            Saver.Set("SignedAPlayerBefore", true);
            PlayerMenu.SetActive(false);
        }
        SaveGame();
        UpdatePanes();
    }
    public virtual System.Collections.IEnumerator FlashNotifications() { return BlinkBadges(); }
    /// <summary>
    /// Every half second, this starts a smoothing pass with the previous tick's kick points, then
    /// moves the current tick's total into the previous slot and resets it. The display therefore
    /// trails the running count by one tick.
    /// </summary>
    public virtual System.Collections.IEnumerator QuarterTick() {
        while (true) {
            StartCoroutine(SmoothKicks(KickPointsLastTick));
            KickPointsLastTick = KickPointsThisTick;
            KickPointsThisTick = new Super(0f);
            yield return new UnityEngine.WaitForSeconds(0.5f);
        }
    }
    public virtual System.Collections.IEnumerator Tick() { return MainTicker(); }
    /// <summary>
    /// Moves the shown rate halfway toward the target, waits a quarter second, then sets it to the
    /// target. Your own points from this tick are added on top of the rate in both header texts.
    /// </summary>
    public virtual System.Collections.IEnumerator SmoothKicks(Super This) {
        SmoothKicksPerSecond = Super.Lerp(SmoothKicksPerSecond, This, 0.5f);
        PerformancePPS.text = (SmoothKicksPerSecond + YourPointsThisTick).ToString();
        OffenseHeaderValue.text = PerformancePPS.text + " " + Loc.L("PPS");
        yield return new UnityEngine.WaitForSeconds(0.25f);
        SmoothKicksPerSecond = This;
        PerformancePPS.text = (SmoothKicksPerSecond + YourPointsThisTick).ToString();
        OffenseHeaderValue.text = PerformancePPS.text + " " + Loc.L("PPS");
    }
    /// <summary>
    /// Spreads one tick's points over about one second of frames: each frame adds its deltaTime
    /// share, applies it to your score (through AddPoints) or to the opponent's score, refreshes
    /// the display and tracks the running total.
    /// </summary>
    public virtual System.Collections.IEnumerator SmoothPoints(bool IsYou, Super PointsThisTick) {
        Super PointsToAdd = default(Super);
        Super PointsAdded = default(Super);
        for (float t = 0f; t < 1f; t += UnityEngine.Time.deltaTime) {
            PointsToAdd += PointsThisTick * UnityEngine.Time.deltaTime;
            if (PointsToAdd >= 1f || PointsToAdd <= 1f) {
                if (IsYou)
                    AddPoints(PointsToAdd);
                else if (InGame)
                    ScoreOpp = Super.Clamp(ScoreOpp + PointsToAdd, 0f, float.PositiveInfinity);
                UpdateScore();
                PointsAdded += PointsToAdd;
                PointsToAdd = new Super(0f);
            }
            yield return null;
        }
        // If the frame shares added up to less than the full tick amount, the shortfall is added
        // once at the end, so the total matches PointsThisTick.
        if (PointsThisTick > PointsAdded) {
            if (IsYou)
                AddPoints(PointsThisTick - PointsAdded);
            else
                ScoreOpp += PointsThisTick - PointsAdded;
            UpdateScore();
        }
    }
    /// <summary>
    /// During a game, points raise your score, which never drops below zero. Outside a game, unless
    /// SeenThisGame is set, they count down ProgressRemaining, which also stops at zero.
    /// </summary>
    public virtual void AddPoints(Super PointsToAdd) {
        if (InGame)
            ScoreYou = Super.Clamp(ScoreYou + PointsToAdd, 0f, float.PositiveInfinity);
        else if (!Saver.GetBoolean("SeenThisGame"))
            ProgressRemaining = Super.Clamp(ProgressRemaining - PointsToAdd, 0f, float.PositiveInfinity);
    }
}
