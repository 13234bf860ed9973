using System.Collections.Generic;

// The game's title, its page and its diamond packs
public static class App
{
	public static string Name = "Puck Clicker";
	public static string EvbebexURL = "puckclicker";

	public class Product
	{
		public string ID;
		public string Description;

		public Product(string I, string D) { ID = I; Description = D; }

		public virtual string DescriptionLocalized() { return Loc.L(Description); }
	}

	public static List<Product> IAPProducts = new List<Product>{
		new Product("diamonds0", "A handful of diamonds"),
		new Product("diamonds1", "A pouch of diamonds"),
		new Product("diamonds2", "A sack of diamonds"),
		new Product("diamonds3", "A chest of diamonds"),
		new Product("diamonds4", "Pro pack: a vault of diamonds and the golden puck")
	};
}
