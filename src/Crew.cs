/*
 * Plain serializable record of one team, filled by ParseYourCrew for the player's own team and by
 * ParseUnfilled for listed teams.
 */
using System;

// A team as the server describes it
[Serializable]
public class Crew
{
	public int ID;
	public string Name;
	public int IndexYou;
	public int IndexAdmin;
	public bool IsAdmin;
	public int Career;
	public int Weekly;
	public CrewMember[] Members;
	public string InviteCode;
	public int Icon;
	public string Tag;
	public string Motto;
	public bool IsPrivate;
	public string FoundingDate;
	public string AdminName;
}
