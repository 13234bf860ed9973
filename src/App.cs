/*
 * Holds the game's display name, the EvbebexURL string and the in-app purchase packs in a fixed
 * order. Each Product keeps its English description and translates it through Loc.L only when
 * asked.
 */
using System.Collections.Generic;

// The game's title, its page and its diamond packs
public static class App
{
	public static string Name = "Puck Clicker";
	public static string EvbebexURL = "puckclicker";

	public class Product
	{
		public string Description;

		public Product(string D) { Description = D; }

		public virtual string DescriptionLocalized() { return Loc.L(Description); }
	}

	public static List<Product> IAPProducts = new List<Product>{
		new Product("A handful of diamonds"),
		new Product("A pouch of diamonds"),
		new Product("A sack of diamonds"),
		new Product("A chest of diamonds"),
		new Product("Pro pack: a vault of diamonds and the golden puck")
	};
}
