/*
 * Handles the game's economy and kick loop: buying and upgrading players, stats, stadium items and
 * balls, and crediting in-app packs and rewarded videos. Every balance change goes through AddCash
 * or AddCurrency, which clamp at zero, store the result in Saver and refresh a label; purchases
 * then call UpdatePanes and FlashParticles for feedback. A kick from KickBall scores through
 * AddKickPoints, launches the ball with physics, and starts the TrackBall and SpawnBall
 * coroutines, while DropCash and CountPickup handle cash pickups. Tutorial shows each numbered
 * hint once, remembers it with a Saver flag, and drives the FlashButton blink coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class Game : MonoBehaviour{

	/// <summary>
	/// Buys one more of an already signed player: plays the sound at a random pitch, charges its
	/// current cost(), adds one to owned in civData, then refreshes panes and particles. An
	/// unsigned player is shown instead of bought. The count from canPurchase goes to
	/// FinishPurchase, which in this class returns it unchanged.
	/// </summary>
	public virtual void doPurchase(CivObj purchaseObj,int num,bool ConfirmedSkip){
		num=canPurchase(purchaseObj,num);

		
		if(civData[purchaseObj.id].signed){

			UpgradeSound.pitch=Random.Range(0.9f,1.2f);
			UpgradeSound.Play();
			AddCash(-purchaseObj.cost());
			civData[purchaseObj.id].owned=civData[purchaseObj.id].owned+1;
			
			FinishPurchase(purchaseObj,num);
			UpdatePanes();

			FlashParticles(Rows [purchaseObj.id].Image.GetComponent (typeof(RectTransform)) as RectTransform,UpgradeParticles);

			// Only the purchase that brings the kicker to two owned asks for hint 3, and Tutorial
			// shows it at most once.
			if(purchaseObj.id=="kicker" && purchaseObj.owned==2)
				Tutorial(3);
		}else{
			ShowPlayer(purchaseObj);
		}
	}
	/// <summary>
	/// Only one flash runs at a time: the running FlashParticlesExecute is stopped by name before
	/// the new one starts. The system is handed over through the ThePart field because the string
	/// form of StartCoroutine carries a single argument, here the rectangle.
	/// </summary>
	public virtual void FlashParticles(RectTransform TheRect,ParticleSystem WhichOnes){
		ThePart=WhichOnes;
		StopCoroutine("FlashParticlesExecute");
		StartCoroutine("FlashParticlesExecute",TheRect);
	}
	public virtual IEnumerator FlashParticlesExecute(RectTransform TheRect){
		// Copies the field at start, so a later FlashParticles call that changes ThePart does not
		// change which system this run stops.
		ParticleSystem PartToUse=ThePart;
		PartToUse.Stop ();
		PartToUse.gameObject.SetActive(true);

		Vector3[] TempArray=new Vector3[4];
		TheRect.GetWorldCorners(TempArray);

		// The average of the four world corners is the rectangle's centre, where the burst plays.
		PartToUse.transform.position=(TempArray[0]+TempArray[1]+TempArray[2]+TempArray[3])/4;

		PartToUse.Play();

		// Particles keep playing until the row leaves the hierarchy or the popup or versus menu
		// opens.
		while(TheRect.gameObject.activeInHierarchy&&Menus.PopupMenu.activeSelf==false&&VersusMenu.activeSelf==false){
			yield return null;
		}

		PartToUse.Stop ();
		PartToUse.gameObject.SetActive(false);
	}
	public virtual int FinishPurchase(CivObj purchaseObj,int num){
		return num;
	}
	//
	//	OFF-GAME CASH UPGRADE
	public virtual void PurchaseStat(int num,string RowID){
		UpgradeSound.Play();

		// The price grows with the lifetime count of stat upgrades across all players, not this
		// player's. The counter is read before it is bumped, so this purchase is priced at the old
		// count.
		AddCash(-StatUpgradeCost( Saver.GetInt("TotalStatUpgrades"),VisiblePlayer.stats[int.Parse(RowID)].Value));
		Saver.SetInt("TotalStatUpgrades",Saver.GetInt("TotalStatUpgrades")+1);

		// RowID is the stat's index as text; the same text also selects the PlayerRow row for the
		// particles.
		VisiblePlayer.stats[int.Parse(RowID)].Value=VisiblePlayer.stats[int.Parse(RowID)].Value+1;

		FlashParticles(Rows ["PlayerRow"+RowID].Image.GetComponent (typeof(RectTransform)) as RectTransform,UpgradeParticles);

		ShowPlayer(VisiblePlayer);
		
	}
	public virtual void PurchaseStadium(string RowID){
		UpgradeSound.Play();
		// Row indexes below NumberOfStadiumUpgrades are stadium upgrades paid in cash; higher ones
		// map to balls paid in currency. With 5 upgrades, StadiumRow7 means ball 2.
		int RowIndex=int.Parse(RowID.Replace("StadiumRow",string.Empty));
		if(RowIndex<NumberOfStadiumUpgrades){
			Saver.Set("Stadium"+RowID,true);
			AddCash(-StadiumCost(RowIndex));
			// Achievement maxStadium is granted when every flag from 0 to
			// NumberOfStadiumUpgrades-1 is set. The key is Stadium plus the row ID, hence the
			// StadiumStadiumRow prefix.
			bool check=true;
			for(int x=0;x<NumberOfStadiumUpgrades;x++){
				if(!Saver.GetBoolean("StadiumStadiumRow"+x)){
					check=false;
					break;
				}
			}
			if(check){
				Menu.Achievement("maxStadium",100);
			}
		}else{
			//Balls
			int RowIndexBall=RowIndex-NumberOfStadiumUpgrades;
			// Ball 0 is never charged, and an owned ball is equipped again without cost.
			if(!Saver.GetBoolean("BallOwned"+RowIndexBall)&&RowIndexBall!=0){
				Saver.Set("BallOwned"+RowIndexBall,true);
				AddCurrency(-BallCost(RowIndexBall));
			}
			EquipBall (RowIndexBall);
		}
		UpdatePanes();
	}
	public virtual void EquipBall(int Index){
		// Persists the choice and swaps the shared ball material's texture, so Index must lie
		// within BallTextures.
		Saver.SetInt("BallEquipped",Index);
		print(Index);
		BallMat.mainTexture=BallTextures[Index];
	}
	//
	//	ACHIEVEMENTS
	public virtual void PurchaseAchievement(int num,string RowID){
		UpgradeSound.Play();
		// Pays the next tier in currency before raising it: a row claimed twice before pays 3 and
		// its stored tier becomes 3, so each claim pays one more than the last.
		AddCurrency(Saver.GetInt("Achievement"+RowID)+1);
		Saver.SetInt("Achievement"+RowID,Saver.GetInt("Achievement"+RowID)+1);
		Saver.Save();

		TickAchievements();
		
	}
	public virtual void PopupGetMoreGold (bool Which){
		if(Which){
		}
	}
	public virtual void AddCurrency(int Amount){
		// Clamps the stored Currency at zero, so spending more than is held saves 0: 5 plus -8
		// gives 0.
		int NewW=(int)Mathf.Clamp(Saver.GetInt("Currency")+Amount,0,Mathf.Infinity);
		Saver.Set("Currency",NewW);
		// Only gains from 1 to 99 count toward the totalDiamonds score.
		if(Amount>0&&Amount<100)
			Menus.Score("totalDiamonds",Amount);

		// Matching is by amount alone: any gain equal to the rounded-up TuneIAPAmount4 equips the
		// last texture in BallTextures.
		if(Amount==Mathf.Ceil(Menus.Tune("TuneIAPAmount4"))){
			EquipBall(BallTextures.Length-1);
		}
		ScoreDiamonds.text=ToUnit(NewW);

		// Saves at once, unlike AddCash, AddWeekly and AddCareer, which only set their values.
		Saver.Save ();
	}
	public virtual void AddCash(Super AmountToAdd){
		// Works in Super values with the same clamp at zero; the label is read back from Saver
		// after the write.
		Super NewCash=Super.Clamp(Saver.GetSuper("Cash")+AmountToAdd,0,Mathf.Infinity);
		Saver.Set("Cash",NewCash);
		ScoreCash.text=Saver.GetSuper("Cash").ToString();
	}
	public virtual void AddWeekly(int Amount){
		// Same clamp-at-zero update for WeeklyRewards, shown on the medals label.
		int NewW=(int)Mathf.Clamp(Saver.GetInt("WeeklyRewards")+Amount,0,Mathf.Infinity);
		Saver.Set("WeeklyRewards",NewW);
		ScoreMedals.text=ToUnit(NewW);
	}
	public virtual void AddCareer(int Amount){
		// Same clamp-at-zero update for CareerRewards, shown on the trophies label.
		int NewW=(int)Mathf.Clamp(Saver.GetInt("CareerRewards")+Amount,0,Mathf.Infinity);
		Saver.Set("CareerRewards",NewW);
		ScoreTrophies.text=ToUnit(NewW);
	}
	//
	//	IAP
	public virtual void CompletePurchase(string message){

		// Maps product messages diamonds0 to diamonds4 to tuned amounts rounded up; any other
		// message leaves Value at 0.
		int Value=0;
		if(message=="diamonds0"){
			Value=(int)Mathf.Ceil(Menus.Tune("TuneIAPAmount0"));
		}else if(message=="diamonds1"){
			Value=(int)Mathf.Ceil(Menus.Tune("TuneIAPAmount1"));
		}else if(message=="diamonds2"){
			Value=(int)Mathf.Ceil(Menus.Tune("TuneIAPAmount2"));
		}else if(message=="diamonds3"){
			Value=(int)Mathf.Ceil(Menus.Tune("TuneIAPAmount3"));
		}else if(message=="diamonds4"){
			Value=(int)Mathf.Ceil(Menus.Tune("TuneIAPAmount4"));
			// The last pack also sets ProPack and calls ReturnStadiumProPack while
			// GoldBallOnStadiumMenu is set.
			Saver.Set("ProPack",true);
			if(GoldBallOnStadiumMenu)
				ReturnStadiumProPack();
		}

		// An active sale adds 5 percent, rounded, and ends the sale: a pack of 200 pays 210.
		if(SaleTimeRemaining>0){
			SaleTimeRemaining=0;
			Value+=(int)Mathf.Round(Value*.05f);
		}
		AddCurrency(Value);

	}
	public virtual void RatedApp(){
		AddCurrency(20);
	}
	/// <summary>
	/// Rolls a fresh identity and stats of 50 to 69 for the player, then gives the civData entry
	/// with the same name but a different type its own independent rolls, using the first player's
	/// weight and height ranges. Such a partner entry must exist, as TheOtherKid is used without a
	/// check.
	/// </summary>
	public virtual void GeneratePlayer(CivObj purchaseObj){
		purchaseObj.nameFirst=GenerateNameFirst(purchaseObj);
		purchaseObj.nameLast=GenerateNameLast(purchaseObj);
		purchaseObj.age=GenerateAge(purchaseObj);
		purchaseObj.weight=GenerateWeight(purchaseObj);
		purchaseObj.height=GenerateHeight(purchaseObj);
		for(int x=0;x<purchaseObj.stats.Length;x++)
			purchaseObj.stats[x].Value=Random.Range(50,70);
		
		CivObj TheOtherKid=null;
        foreach(string Key in civData.Keys){ 
			if(civData[Key].name==purchaseObj.name&&civData[Key].type!=purchaseObj.type){
				TheOtherKid=civData[Key];
				break;
			}
		}
		TheOtherKid.nameFirst=GenerateNameFirst(purchaseObj);
		TheOtherKid.nameLast=GenerateNameLast(purchaseObj);
		TheOtherKid.age=GenerateAge(purchaseObj);
		TheOtherKid.weight=GenerateWeight(purchaseObj);
		TheOtherKid.height=GenerateHeight(purchaseObj);
		for(int x=0;x<purchaseObj.stats.Length;x++)
			TheOtherKid.stats[x].Value=Random.Range(50,70);
	}
	public virtual string GenerateNameFirst(CivObj purchaseObj){
		// First names always come from the male list; integer Random.Range excludes its upper
		// bound, so every index is valid.
		return Names.FirstNamesMale[Random.Range(0,Names.FirstNamesMale.Length)];
	}
	public virtual string GenerateNameLast(CivObj purchaseObj){
		return Names.LastNames[Random.Range(0,Names.LastNames.Length)];
	}
	public virtual int GenerateAge(CivObj purchaseObj){
		// Ages run from 20 to 24.
		return Random.Range(20,25);
	}
	public virtual int GenerateWeight(CivObj purchaseObj){
		// Integer Random.Range excludes weightRange[1] itself; heights follow the same rule.
		return Random.Range(purchaseObj.weightRange[0],purchaseObj.weightRange[1]);
	}
	public virtual int GenerateHeight(CivObj purchaseObj){
		return Random.Range(purchaseObj.heightRange[0],purchaseObj.heightRange[1]);
	}


	//
	//	login requested
	public virtual void LoginSubmitted(){
		// The first ad is skipped when ProfileNameEntry is set.
		if(!ProfileNameEntry)
			Menu.FirstAd();
		//name for display
		string[] NameSplit = System.Text.RegularExpressions.Regex.Split (Menus.PlayerName, " ");
		// One word becomes the last name; otherwise the first word is the first name and the rest,
		// rejoined with spaces, the last name: Ann Mary Lee gives Ann and Mary Lee.
		civData["kicker"].nameFirst=string.Empty;
		civData["kicker"].nameLast=string.Empty;
		if(NameSplit.Length==1){
			civData["kicker"].nameLast=NameSplit[0];
		}else if(NameSplit.Length>1){
			civData["kicker"].nameFirst=NameSplit[0];
			for(int x=1;x<NameSplit.Length;x++){
				if(civData["kicker"].nameLast!=string.Empty)
					civData["kicker"].nameLast+=" ";
				civData["kicker"].nameLast+=NameSplit[x];
			}
		}
		// The middlelinebacker entry mirrors the kicker's name.
		civData["middlelinebacker"].nameFirst=civData["kicker"].nameFirst;
		civData["middlelinebacker"].nameLast=civData["kicker"].nameLast;
		Tutorial(0);
	}
	//	
	//	TUTORIAL AND HELP MESSAGES
	public virtual void Tutorial(int Index){
		// Each hint shows once and only in English. The SeenTutorial flag is saved even for
		// indexes without a message, so those are marked seen too.
		if(Saver.GetBoolean("SeenTutorial"+Index)==false&&Settings.Language=="English"){
			if(Index==0)
				Menu.Popup("Welcome, rookie! Today is your first day of Training. Tap the puck to shoot.",2);
			else if(Index==1)
				Menu.Popup("Scoring earns you points and cash. Keep earning cash until you can afford to level up your center.",2);
			else if(Index==2){
				Menu.Popup("You earn a big payout after each successful day of Training. Use this cash to level up your center.",2);
				StartCoroutine("FlashButton",Rows ["kicker"].PurchaseButton);
			}else if(Index==3){
				Menu.Popup("Support players generate points and cash automatically. Earn more cash so you can draft a winger.",2);
				// Hints 3 to 5 pass the blinking highlight along a chain: each stops FlashButton
				// and restores full alpha on the previous button, since stopping can leave it at
				// 0.3.
				StopCoroutine("FlashButton");
				Color ColorFinal=Rows["kicker"].PurchaseButton.image.color;
				ColorFinal.a=1;
				Rows["kicker"].PurchaseButton.image.color=ColorFinal;
				StartCoroutine("FlashButton",Rows ["quarterback"].PurchaseButton);
			}else if(Index==4){
				Menu.Popup("View and upgrade a player's stats by tapping on their position box.",2);
				StopCoroutine("FlashButton");
				Color ColorFinal=Rows["quarterback"].PurchaseButton.image.color;
				ColorFinal.a=1;
				Rows["quarterback"].PurchaseButton.image.color=ColorFinal;
				StartCoroutine("FlashButton",Rows ["quarterback"].RowButton);
				PlayerStatsTutorialPrompt=true;	
			}else if(Index==5){
				Menu.Popup("Continue earning points and upgrading players until you have finished training. It is almost game day!",2);
				StopCoroutine("FlashButton");
				Color ColorFinal=Rows["quarterback"].RowButton.image.color;
				ColorFinal.a=1;
				Rows["quarterback"].RowButton.image.color=ColorFinal;
				StartCoroutine("FlashButton",PlayerBack);
			}else if(Index==6){
				Menu.Popup("Today is game day! You will be matched with another player. Outscore your opponent to continue on to your next match!",2);
			}else if(Index==7){
				Menu.Popup("You were defeated! Continue training to earn more cash and level up your players. When you are ready, tap 'REMATCH' for another chance at victory.",2);
			}else if(Index==8){
				Menu.Popup("You are victorious! Your opponents are only getting tougher from here. Keep competing and you just might earn a spot in the playoffs!",2);
			}else if(Index==9){
				Menu.Popup("Defense wins championships. You can now draft defensive players to limit your opponents' offense.",2);
				StartCoroutine("FlashButton",MainButtonDefense );
			}else if(Index==10){
				Menu.Popup("If you want to be an elite squad, you'll need a strong Playbook. You can now run plays to improve your offense and defense!",2);
				StartCoroutine("FlashButton",MainButtonSkills );
			}else if(Index==11){
				Menu.Popup("Over time you can purchase new pucks and upgrades for your stadium.",2);
				StartCoroutine("FlashButton",MainButtonStadium );
			}else if(Index==12){
				Menu.Popup("Sometimes you will have the option to earn bonus items by watching a video!",2);
			}else if(Index==13){
				Menu.Popup("You aren't earning medals because you are not part of a team. Form a team now to earn more cash and compete for weekly prizes!",2);
				StartCoroutine("FlashButton",MainButtonCrew);
			}else if(Index==14){
				Menu.Popup("Visit the Shop any time to earn special bonuses!",2);
				StartCoroutine("FlashButton",MainButtonStore);
			}else if(Index==15){
				Menu.Popup("Diamond packs are on sale! Visit the store to get extra diamonds in each pack!",2);
			}else if(Index==16){
				Menu.Popup("A superstar is available! Your offense/defense gains an extra "+Mathf.Round(Menus.Tune("TuneSuperstarBonus"))+"% PPS for every superstar on the squad.",2);
			}else if(Index==17){
				Menu.Popup("Tap 'SIGN NEW' to view new players available to join your squad in the future. Some players are Superstars who can boost your entire offense or defense.",2);
			}else if(Index==18){
				Menu.Popup("Some of your players have retired from the league. You will need to sign new prospects to replace them.",2);
			}else if(Index==19){
				Menu.Popup("Congratulations! You are the champions! Enjoy your offseason and get ready for even more intense competition in 2017.",2);
			}else if(Index==20){
				Menu.Popup("Occasionally you will have a chance to watch a training video to earn tons of cash and diamonds!",2);
			}else if(Index==21){
				Menu.Popup("To maximize performance you must have a balanced team. Draft players, build your defense, and upgrade under-leveled teammates.",2);
			}else if(Index==22){
				Menu.Popup("If a player is being defended, you will see a red number next to their PPS. A strong defense can completely shut down an opponent's offense.",2);
			}else if(Index==23){
				Menu.Popup("For more tips, visit the Profile menu and tap the HELP button!",2);
			}else if(Index==24){
				Menu.Popup("Stat upgrades boost PPS by percentage. As a result, stat boosts will have a much larger impact on PPS as your players level up.",2);
			}else if(Index==25){
				Menu.Popup("If a defender overpowers an offensive player, 50% of any spillover counts against the team's overall PPS.",2);
			}else if(Index==26){
				Menu.Popup("Your defense is underleveled compared to your offense. Be sure to train up your defense as well to maximize your chance at victory!",2);
			}
			Saver.Set("SeenTutorial"+Index,true);
			Saver.Save ();
		}
	}
	public virtual IEnumerator FlashButton(Button TheButton){
		// Blinks between 0.3 and full alpha every 0.15 seconds, keeping the colour's RGB; it ends
		// only through StopCoroutine.
		while(true){
			Color ColorFinal=TheButton.image.color;
			float Alpha;

			Alpha=.3f;
			ColorFinal.a=Alpha;
			TheButton.image.color=ColorFinal;
			yield return new WaitForSeconds(.15f);
			Alpha=1;
			ColorFinal.a=Alpha;
			TheButton.image.color=ColorFinal;
			yield return new WaitForSeconds(.15f);
		}
	}
	//
	//	SPAWN NEW BALLS
	public virtual IEnumerator SpawnBall(bool YourBall){
		// Returns SpawnBallGenerator's enumerator; nothing happens until it is run with
		// StartCoroutine.
		return new SpawnBallGenerator(YourBall,this).GetEnumerator();
	}
	//
	//	KICK BALLS
	public virtual void KickBall(bool YourBall){
		GameObject TheBall;
		float SideModifier=0;
		if(YourBall){
			Tutorial(1);
			TheBall=Balls[BallIndex].gameObject;
			BallsKicked[BallIndex]=true;
			// After six counted kicks, the next one checks for a cash drop and resets the counter
			// to 0 before it rises to 1, so checks come every sixth kick. A drop needs practice 7,
			// or practice 6 once SeenThisGame is set.
			if(KicksSinceCash>=6 ){
				if((Saver.GetBoolean("SeenThisGame")&&Saver.GetInt("SeasonPractice")==6)||Saver.GetInt("SeasonPractice")==7)
					StartCoroutine(DropCash(PickupsIndex));
				KicksSinceCash=0;
			}
			KicksSinceCash++;

			KickSource.pitch=Random.Range(0.9f,1.2f);
			KickSource.Play();
		}else{//opponent
			TheBall=BallsOpp[BallIndexOpp].gameObject;
			BallsKickedOpp[BallIndexOpp]=true;
			OppBalOnTee=false;
			// Opponent balls get a sideways push of the negated OpponentSide.
			SideModifier=1f*OpponentSide*-1f;
		}
		Vector3 BallPosition=TheBall.transform.position;
		// Lifts the ball to the height of Ball and shrinks it to 0.4 before launch.
		BallPosition.y=Ball.position.y;
		TheBall.transform.position=BallPosition;
		TheBall.transform.localScale=Vector3.one*.4f;

		AddKickPoints(YourBall);//also increments It

		//launch physics
		TheBall.rigidbody.isKinematic = false;
		TheBall.collider.enabled=true;
		Vector2 TheVector;
		TheVector.x=0;
		float AmountOfVariation=.5f;
		// With AmountOfVariation 0.5, sideways speed is up to 2.3 × 0.5 × 70 = 80.5 before the
		// division by 20, so about ±4.
		TheVector.x+=Random.Range(-2.3f,2.3f)*(1-AmountOfVariation)*70;
		TheBall.rigidbody.useGravity=true;
		float Lob;
		Lob=Random.Range(0,1.5f);

		// Lob from 0 to 1.5 puts TheVector.y between 200 and 500; after the 0.28 factor and
		// division by 20, upward speed runs 2.8 to 7 and forward speed is 20.
		TheVector.y=200+Lob*200;
		TheBall.rigidbody.velocity=new Vector3(TheVector.x,TheVector.y/2*.7f*.8f,400)/20+new Vector3(SideModifier,0,0);

		TheBall.rigidbody.angularVelocity=new Vector3(Random.Range(-10f,10f),TheVector.x/8);
		// TrackBall later shrinks and hides this ball while SpawnBall readies the next one.
		StartCoroutine(TrackBall(TheBall.transform,YourBall));
		StartCoroutine(SpawnBall(YourBall));
	}
	public virtual void AddKickPoints(bool YourBall){
		Super Efficiency=new Super(0);

		if(YourBall){
			// A player kick is worth the kicker's efficiency, raised by SkillAmounts[2] percent
			// while skill 2 is active: 100 with 25 gives 125.
			Efficiency=civData["kicker"].efficiency();
			if(SkillActive[2])
				Efficiency*=1+(SkillAmounts[2]*0.01f);
			KickPointsThisTick+=Efficiency;
			
			It+=Efficiency;
			
		}
		//new in-game messaging
		if(InGame){
			// In a match the value goes to that side's score, the opponent's taken from ekicker.
			// Outside a match, before SeenThisGame is set, any kick draws the kicker's plain
			// efficiency from ProgressRemaining, floored at zero.
			if(YourBall)
				ScoreYou+=Efficiency;
			else
				ScoreOpp+=civData["ekicker"].efficiency();
		}else{
			if(!Saver.GetBoolean("SeenThisGame"))
				ProgressRemaining=Super.Clamp(ProgressRemaining-civData["kicker"].efficiency(),0,Mathf.Infinity);
		}

		
		//NEW PLUS THING COORDS
		if(YourBall && ScoreRematch.gameObject.activeSelf==false&&SessionTransitioning==false){
			Vector3 worldPosition3 = camera.WorldToScreenPoint(Ball .position+new Vector3(0,.2f,0));
			PlusThing(Efficiency,new Vector2(worldPosition3.x,worldPosition3.y),false, new Color(.33f,.59f,1)) ;
		}
		
		
		
		
		UpdatePanes();
	}
	//extra player mult
	public virtual float ExtraPlayerMultiplier(){
		
		// Sums two lerps that climb from 1 toward a player count as weeks pass, measured against
		// the total player count; defense only starts counting after DefenseAllowedWeek. Lerp
		// clamps t, so with 4 offense entries, 2 defense, week 10 and DefenseAllowedWeek 5 both
		// terms reach their ends: 3 + 2 = 5.
		float offenseMult=(offenseData.Count-1)*1f;//-1 becuase always have a kicker
		float defenseMult=(defenseData.Count)*1f;
		float maxAmount=offenseMult+defenseMult;
		return Mathf.Lerp(1,offenseMult,(TotalWeek()/maxAmount))+//.lerp(x,y,t) -> x+(t*(y-x))
			Mathf.Lerp(1,defenseMult,Mathf.Clamp(TotalWeek()-DefenseAllowedWeek,0,Mathf.Infinity)/maxAmount);
	}
	//
	//	DROP CASH
	public virtual IEnumerator DropCash(int Index){
		// Returns DropCashGenerator's enumerator for StartCoroutine to run.
		return new DropCashGenerator(Index,this).GetEnumerator();
	}
	//
	//	COUNT PICKUP
	public virtual IEnumerator CountPickup(int Index){
		// The base value gains skill 1's percent, doubles under Doubler and gains the crew bonus
		// percent, then is jittered by 0.8 to 1.2 and rounded: 100 with 10 percent skill, doubler
		// and 5 percent crew centres on 231.
		Super PickupAmount=PickupValues[Index];

		if(SkillActive[1])
			PickupAmount*= 1+((SkillAmounts[1])*.01f);
		if(Saver.GetBoolean("Doubler"))
			PickupAmount*=2f;
		PickupAmount*= 1+(CrewBonusPercentage*.01f);
		
		Super PickupTotal=Super.Round(PickupAmount* Random.Range(.8f,1.2f));
		// Counts toward lifetime TotalCash as well as spendable cash.
		Saver.Add("TotalCash",PickupTotal);
		AddCash(PickupTotal);
		
		// The slot is marked free before the fly-away animation starts.
		PickupsLive[Index]=false;
		
		Transform PickupTransform=Pickups[Index].transform;
		Vector3 ScreenPos=camera.WorldToScreenPoint(PickupTransform.position);
		PlusThing(PickupTotal,new Vector2(ScreenPos.x,ScreenPos.y),true, new Color(.69f,1,.28f)) ;
		
		Vector3 StartScale=PickupTransform.localScale;
		Vector3 StartPos=PickupTransform.position;
		float f=0;
		while(f<1){
			// The target, a point near the screen's top-left corner, is recomputed each frame from
			// the canvas scale; the move takes a quarter second.
			Vector3 CounterPos=camera.ScreenToWorldPoint(new Vector3(120*TheCanvas.scaleFactor,Screen.height-40*TheCanvas.scaleFactor,.5f));
			PickupTransform.position=Vector3.Lerp(StartPos,CounterPos,f);
			PickupTransform.localScale=Vector3.Lerp(StartScale,StartScale*.1f,f);
			yield return null;
			f+=Time.deltaTime*4;
		}
		PickupTransform.gameObject.SetActive(false);
	}

	//////
	//	TRACK BALL TO SET PARTICLES AND DESTROY
	public virtual IEnumerator TrackBall(Transform Obj,object YourBall){
		// Flies until the ball passes z 29 or 1.5 seconds elapse, swapping to BallLODMesh after
		// 0.3 seconds and shrinking linearly with distance: 5 units of travel halve it.
		float Counter=0;
		bool ReplaceMesh=false;
		bool ShownParts=false;
		float StartingSize=Obj.localScale.x;
		float StartingPosition=Obj.position.z;

		var PartSystem=ParticlesYou;
		// YourBall arrives as object and is cast to bool to pick the side's particles.
		if((bool)YourBall)
			PartSystem=ParticlesYou;
		else
			PartSystem=ParticlesOpp;
		
		while(Obj.position.z<29 && Counter<1.5f){
			Counter+=Time.deltaTime;
			if(Counter>0.3f&&ReplaceMesh==false ){
				ReplaceMesh=true;
				(Obj.gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh=BallLODMesh;
			}
			//shrink ball
			Obj.localScale=Vector3.one*StartingSize*(1-(Obj.position.z-StartingPosition)/10f);
			
			yield return null;
		}
		//some particles
		PartSystem.Stop();
		PartSystem  .transform.position=Obj.position;
		PartSystem.Play();
		//get small
		yield return new WaitForSeconds(.3f);
		StartingSize=Obj.localScale.x;
		for(float f=0;f<1;){

			Obj.transform.localScale=Vector3.one*Mathf.Lerp(StartingSize,0,f);
			
			yield return null;
			f+=Time.deltaTime*2;
		}
		Obj.gameObject.SetActive(false);

	}
	//	
	//	NEW 'SESSION'
	public virtual IEnumerator NewSession(bool Progress){
		// Returns NewSessionGenerator's enumerator; StartNewSession runs it.
		return new NewSessionGenerator(Progress,this).GetEnumerator();
	}
	///////	

	///////	FLASH SCORE BOX
	public virtual IEnumerator FlashDot(int Index){
		while(true){
			// Toggles the dot every 0.2 seconds until the coroutine is stopped.
			ScoreDots[Index].gameObject.SetActive(!ScoreDots[Index].gameObject.activeSelf);
			yield return new WaitForSeconds(.2f);
		}
	}
	///////
	public virtual Super StatUpgradeCost(int TotalStatUpgrades,int Level){
		// Compounds by the product of two tuned factors per upgrade ever bought and scales by 1
		// percent per stat level above 40: factor 1.1, 2 prior upgrades and level 50 give 1.21 ×
		// 1.1 = 1.331.
		return Super.Pow(Menus.Tune("TuneCostGrowth")*Menus.Tune("TuneStatUpgradeScalar"),TotalStatUpgrades) * (1+(Level-40)*.01f);
	}
	public virtual int TotalPractice(){
		// Counts practices from the start, 7 per week and WeeksInYear weeks per year, with weeks
		// stored from 1: with 16 weeks, year 1, week 3, practice 2 gives 2 + 14 + 112 = 128.
		return Saver.GetInt("SeasonPractice")+(Saver.GetInt("SeasonWeek")-1)*7+Saver.GetInt("SeasonYear")*WeeksInYear *7;
	}
	public virtual int TotalWeek(){
		// Zero-based week count: year 1, week 3 with 16 weeks a year gives 18.
		return Saver.GetInt("SeasonWeek")-1+Saver.GetInt("SeasonYear")*WeeksInYear;
	}

	///////	ADVANCE WEEK AND RUN MATCH
	public virtual IEnumerator StartMatch(string TheTextToUse,bool IsRaid){
		// Forwards to ExecuteStartMatch; nothing runs until it is started.
		return ExecuteStartMatch(TheTextToUse,IsRaid);
	}
	public virtual int GenerateOpponent(bool IsRaid){
		int RaidAmount=0;
		if(IsRaid)
			RaidAmount=1;
		// A raid looks one week back; the week is floored at 1, scaled by OpponentSkew and
		// truncated: week 4 with skew 1.5 gives 5 × 1.5 = 7.5, so 7.
		return (int)(Mathf.Clamp(TotalWeek()+1-RaidAmount,1,Mathf.Infinity)*OpponentSkew ());
	}
	///////	
	
	public virtual void StartNewSession(bool Progress){
		StartCoroutine(NewSession(Progress));
	}

	////////
	//	BOT SCORE
	public virtual IEnumerator ExecutePointsOpp(){
		while(true){
			// Each second adds the opponent's offense through SmoothPoints; the loop ends only
			// when stopped.
			StartCoroutine(SmoothPoints(false,CalculateOffense(false)));
			yield return new WaitForSeconds(1);
		}
	}

	public virtual void CompletedRewardedVideo(int Amount){

		// The open screen picks the reward: on game over, diamonds plus a crew payout with medals
		// doubled whenever any payout exists; from the store's cash row, scaled store cash;
		// otherwise diamonds.
		if(GameOverMenu.activeSelf){
			AddCurrency( (int)Mathf.Round(Menus.Tune("TuneVideoDiamonds")));
			if(GameOverPayoutMedalsValue>0 || GameOverPayoutTrophiesValue>0)
				StartCoroutine(CrewAdvance(GameOverPayoutMedalsValue*2,GameOverPayoutTrophiesValue));
		}else if(StoreVideoCash){
			AddCash(StoreCashPayout()*Menus.Tune("TuneVideoCashScalar"));
		}else{
			AddCurrency( (int)Mathf.Round(Menus.Tune("TuneVideoDiamonds")));
		}

	}

	public virtual string ConvertWeight(int Weight){
		return ConvertWeight(Weight,true);
	}
	public virtual string ConvertWeight(int Weight,bool ShowUnits){
		string TheString;
		// English shows pounds as stored; other languages convert at 0.45 kg per pound, rounded:
		// 200 gives 90.
		if(Settings.Language=="English"){
			TheString=Weight+"";
			if(ShowUnits)
				TheString+=" "+Loc.L("Lbs").ToUpper();
		}else{
			TheString=Mathf.Round(Weight*.45f)+"";
			if(ShowUnits)
				TheString+=" "+Loc.L("Kg").ToUpper();
		}
		return TheString;
	}
	public virtual string ConvertHeight(int Inches){
		string TheString;
		if(Settings.Language=="English"){//feet and inches
			// Feet and inches: 74 gives 6 feet 2.
			TheString=Mathf.Floor(Inches*1f/12)+"'"+(Inches%12)+"\"";
		}else{
			// Russian, German and Japanese use centimetres, others metres with two decimals: 74
			// inches is 188 cm or 1.88, with a decimal comma in French and Spanish.
			int TheCM=(int)Mathf.Round(Inches*2.54f);
			if(Settings.Language=="Russian" || Settings.Language=="German" || Settings.Language=="Japanese")	//centimeters
				TheString=Mathf.Round(TheCM)+Loc.L("Centimeters");
			else{
				//meters
				TheString=(TheCM*.01f).ToString("F2")+Loc.L("Meters");
				if(Settings.Language=="French" || Settings.Language=="Spanish")
					TheString=TheString.Replace(".",",");
			}
		}
		return TheString;
	}
}
