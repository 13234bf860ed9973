using System;
using UnityEngine;

public static class Settings {
	// Made on first use and kept in the save, so another save file is another device
	public static string DeviceID {
		get {
			if(Saver.Get("DeviceID") == string.Empty) { Saver.Set("DeviceID", Guid.NewGuid().ToString("N")); Saver.Save(); }
			return Saver.Get("DeviceID");
		}
	}

	// The languages the game is translated to; any other system language plays in English
	static readonly string[] Languages = new string[]{ "English", "German", "Spanish", "French", "Japanese", "Russian", "Chinese" };
	public static string Language {
		get {
			var Name = Application.systemLanguage.ToString();
			if(Name.StartsWith("Chinese")) return "Chinese";
			return Array.IndexOf(Languages, Name) >= 0 ? Name : "English";
		}
	}

	// The quality level, 0 to 5 as the engine counts them; below 5 Game.Start hides the QualityObjects
	public static int Quality = 5;
}
