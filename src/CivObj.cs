using System;
using UnityEngine;

// One position of the team (offense or defense, the opponent's as "e" + id), or a stat label
[Serializable]
public class CivObj
{
	public string id;
	public string type;		// "stat", "offense" or "defense"
	public string subType;
	public string name = "";
	public string nameGerman = "";
	public string nameSpanish = "";
	public string nameFrench = "";
	public string nameJapanese = "";
	public string nameRussian = "";
	public string nameChinese = "";
	public string abbreviation = "";
	public string suffix;
	public Sprite image;
	public int UnlockIndex;
	public float costScale = 1f;
	public int initOwned;
	public int owned;		// the level
	public bool signed;
	public bool superstar;
	public bool yourTeam = true;
	public bool isPercentage;
	public int[] weightRange;
	public int[] heightRange;
	public Stat[] stats;
	public string[] offensiveCovers;	// defense: the offense ids it covers
	public string[] defensiveCovers;	// offense: the defense ids covering it
	public string nameFirst = "";
	public string nameLast = "";
	public int age;
	public int weight;
	public int height;

	// Recruits on the sign view, shared with the counterpart
	public string[] signableNameFirsts;
	public string[] signableNameLasts;
	public int[] signableAges;
	public int[] signableWeights;
	public int[] signableHeights;
	public float[] signableOveralls;
	public int signableSuperstar;
	public float[] signableCostScalars;

	public Func<string> effectText;
	public IndexCallback init;

	// Cash for the first level step and output at level 1, before costScale and stats
	const float BaseCost = 4f;
	const float BaseOutput = 20f;

	public CivObj(string Type) {
		type = Type.ToLower();
		suffix = Loc.L("PPS");
		effectText = () => suffix.ToUpper() + ": " + efficiency();
		init = (int Index) => { owned = initOwned; };
	}

	public virtual int limit() { return int.MaxValue; }

	// Cash for the next level, as its row shows it
	public virtual Super cost() {
		return Super.Even(BaseCost * costScale * Super.Pow(Menus.Tune("TuneCostGrowth"), owned));
	}

	public virtual float statAverage() {
		if(stats == null || stats.Length == 0) return 0;
		float Sum = 0;
		for(int i = 0; i < stats.Length; i++) Sum += stats[i].Value;
		return Sum / stats.Length;
	}

	public virtual Super baseEfficiency() { return Base(owned); }
	Super Base(int Level) {
		// Nothing at level 0 or while unsigned; the opponent's players need no signing
		if(Level <= 0 || (yourTeam && !signed)) return new Super(0f);
		Super Output = BaseOutput * Super.Pow(Menus.Tune("TuneEffectGrowth"), Level - 1);
		if(type == "defense") Output *= Menus.Tune("TuneDefenseScalar");
		return Output;
	}

	// Points per tap for the kicker, per second for the rest; a defender's is taken from what it covers
	public virtual Super efficiency() { return Total(owned); }
	Super Total(int Level) {
		// Each stat point adds 1% of base divided by the stat count
		Super Output = Base(Level) * (statAverage() * 0.01f);
		// The opponent signs no superstars; defense counts two on either side
		int Supers = yourTeam ? Game.NumberOfSuperstars(type == "offense") : (type == "offense" ? 0 : 2);
		Output *= 1 + Supers * Menus.Tune("TuneSuperstarBonus") * 0.01f;
		if(Game.SkillActive[3] && id == "quarterback") Output *= 1 + Game.SkillAmounts[3] * 0.01f;
		if(Game.SkillActive[4] && yourTeam && type == "offense" && id != "kicker") Output *= 1 + Game.SkillAmounts[4] * 0.01f;
		if(Game.SkillActive[5] && id == "equarterback") Output *= 1 - Game.SkillAmounts[5] * 0.01f;
		return Output;
	}

	public virtual Super efficiencyBoost() { return Total(owned + 1) - efficiency(); }

	// The tap play raises tap points as AddKickPoints pays them
	public virtual Super effectEfficiency() {
		if(id == "kicker" && Game.SkillActive[2]) return efficiency() * (1 + Game.SkillAmounts[2] * 0.01f);
		return efficiency();
	}

	// What the other side's covering defenders take away, only around a match
	public virtual Super negativeEfficiency() {
		Super Taken = new Super(0f);
		if(defensiveCovers == null || !(Game.InGame || Game.StartingGame || Game.OpponentFound)) return Taken;
		for(int i = 0; i < defensiveCovers.Length; i++)
			Taken -= Game.civData[(yourTeam ? "e" : "") + defensiveCovers[i]].efficiency();
		return Taken;
	}
}
