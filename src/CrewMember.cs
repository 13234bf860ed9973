/*
 * Serializable record of one member's ID, name, weekly and career scores.
 */
using System;

[Serializable]
public class CrewMember
{
	public int ID;
	public string Name;
	public int Weekly;
	public int Career;
}
