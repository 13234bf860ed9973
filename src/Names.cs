// Names that new players are given
public static class Names
{
	/// <summary>
	/// Fifty first names, matching the fifty last names below. The arrays are public and not
	/// readonly, so any code can replace or alter them.
	/// </summary>
	public static string[] FirstNamesMale = new string[]{
		"Adam", "Alex", "Ben", "Blake", "Brad", "Brian", "Carl", "Chris", "Cole", "Dan", "Dean", "Derek",
		"Dylan", "Eric", "Evan", "Frank", "Garrett", "Greg", "Hank", "Ian", "Jack", "Jake", "Jason", "Joel",
		"Josh", "Kevin", "Kyle", "Leo", "Luke", "Matt", "Max", "Mike", "Nate", "Nick", "Owen", "Paul",
		"Pete", "Ray", "Rob", "Ryan", "Sam", "Scott", "Sean", "Shane", "Steve", "Tom", "Travis", "Tyler", "Will", "Zach" };

	/// <summary>
	/// The list is not sorted: after Yates a second alphabetical run starts at Bergstrom, so it
	/// cannot be searched as an ordered list.
	/// </summary>
	public static string[] LastNames = new string[]{
		"Abbott", "Barnes", "Bishop", "Brennan", "Carver", "Dalton", "Donnelly", "Ellison", "Farrow", "Fletcher",
		"Garner", "Hadley", "Harlow", "Hollis", "Jensen", "Keller", "Kirby", "Lawson", "Lindgren", "Mercer",
		"Moreau", "Nolan", "Olsen", "Pearce", "Prescott", "Quill", "Radford", "Rowan", "Sandberg", "Sutton",
		"Thorne", "Tremblay", "Underhill", "Vance", "Walcott", "Whitaker", "Wilder", "Yates", "Bergstrom", "Caldwell",
		"Dupree", "Halvorsen", "Kowal", "Lachance", "Marsh", "Novak", "Pelletier", "Rasmussen", "Strand", "Talbot" };
}
