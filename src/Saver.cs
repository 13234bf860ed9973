using System;
using System.Globalization;
using UnityEngine;

// Typed values over PlayerPrefs. Every value is kept as text, so Get reads any key and numbers
// are written and read in the invariant culture.
public static class Saver {
	public static void Set (string Key, string Value) { PlayerPrefs.SetString(Key, Value); }
	public static void Set (string Key, bool Value) { Set(Key, Value.ToString()); }
	public static void Set (string Key, int Value) { Set(Key, Value.ToString(CultureInfo.InvariantCulture)); }
	public static void Set (string Key, float Value) { Set(Key, Value.ToString("R", CultureInfo.InvariantCulture)); }
	// Mantissa and exponent as "1.229617E4", which reads back exactly at any exponent
	public static void Set (string Key, Super Value) { Set(Key, Value.Mantissa.ToString("R", CultureInfo.InvariantCulture) + "E" + Value.TotalExponent.ToString(CultureInfo.InvariantCulture)); }
	public static void SetInt (string Key, int Value) { Set(Key, Value); }
	public static void SetInt (string Key, float Value) { Set(Key, (int)Math.Round(Value)); }

	// "" when the key was never set
	public static string Get (string Key) { return PlayerPrefs.GetString(Key); }
	public static int GetInt (string Key) {
		int Value;
		return int.TryParse(Get(Key), NumberStyles.Integer, CultureInfo.InvariantCulture, out Value) ? Value : 0;
	}
	public static bool GetBoolean (string Key) { return Get(Key) == "True"; }
	public static Super GetSuper (string Key) {
		var Text = Get(Key);
		var E = Text.LastIndexOf('E');
		float Mantissa;
		int Exponent = 0;
		if(E >= 0 && !int.TryParse(Text.Substring(E + 1), NumberStyles.Integer, CultureInfo.InvariantCulture, out Exponent)) return new Super(0f);
		if(!float.TryParse(E >= 0 ? Text.Substring(0, E) : Text, NumberStyles.Float, CultureInfo.InvariantCulture, out Mantissa)) return new Super(0f);
		return new Super(Mantissa, Exponent);
	}
	// Reads what DateTime.ToString() wrote, or "01/01/2011 01:01:01"; a key never set is that same long past date
	public static DateTime GetDate (string Key) {
		DateTime Date;
		if(DateTime.TryParse(Get(Key), out Date)) return Date;
		if(DateTime.TryParse(Get(Key), CultureInfo.InvariantCulture, DateTimeStyles.None, out Date)) return Date;
		return new DateTime(2011, 1, 1, 1, 1, 1);
	}

	public static void Add (string Key, Super Value) { Set(Key, GetSuper(Key) + Value); }
	public static void Save () { PlayerPrefs.Save(); }
}
