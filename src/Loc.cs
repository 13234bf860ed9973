/*
 * Gives interface text from a fixed English table. The two-argument form runs the text through
 * Replace, so L("SkillDescription0", "4") gives "4 shots per second".
 */
using System.Collections.Generic;

// The interface text; a key with no entry is its own English text
public static class Loc
{
	static Dictionary<string, string> English = new Dictionary<string, string>{
		{"errorServer", "Could not reach the server. Try again later."},
		{"NoCode", "No team has that invite code"},
		{"TryLater", "Try again later"},
		{"Currency", "Cash"},
		{"Centimeters", " cm"},
		{"Meters", " m"},
		{"SkillTitle0", "Power Play"},
		{"SkillTitle1", "Cash Rush"},
		{"SkillTitle2", "Hot Stick"},
		{"SkillTitle3", "Wing Rush"},
		{"SkillTitle4", "Full Press"},
		{"SkillTitle5", "Shutdown"},
		{"SkillTitle6", "Double Shift"},
		{"SkillTitle7", "Line Change"},
		{"SkillDescription0", "@ shots per second"},
		{"SkillDescription6", "Doubles the next play"},
		{"SkillDescription7", "Refreshes the last play"},
		{"Stadium0", "Locker Room"},
		{"Stadium1", "Skate Sharpener"},
		{"Stadium2", "Scoreboard"},
		{"Stadium3", "Ice Resurfacer"},
		{"Stadium4", "Training Rink"},
		{"Stadium5", "Team Bus"},
		{"Stadium6", "Luxury Suites"},
		{"Stadium7", "Video Cube"}
	};

	/// <summary>
	/// Keys match case-sensitively: "errorServer" finds its entry, but "ErrorServer" comes back as
	/// itself. A null key makes TryGetValue throw ArgumentNullException.
	/// </summary>
	public static string L(string Key) {
		string Text;
		return English.TryGetValue(Key, out Text) ? Text : Key;
	}

	// The argument takes the place of @
	public static string L(string Key, string Arg) { return L(Key).Replace("@", Arg); }
}
