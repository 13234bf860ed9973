// The start: does the engine's part. Builds the scene, runs the frame loop and reads commands,
// one a line, from standard input (see README.md); prints each popup as it shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	static bool PopupShown, Paused;
	static string PopupText;

	public static void Main()
	{
		Scene.Build();
		Frames(1);
		string Line;
		while ((Line = Console.ReadLine()) != null) if (!Command(Line)) return;
		Command("quit");
	}

	// One command; false once the game quits. As the engine does for a click, an exception in
	// the game's handler is logged and play goes on.
	public static bool Command(string Line)
	{
		try
		{
			return Run(Line);
		}
		catch (Exception E)
		{
			Debug.LogException(E);
			return true;
		}
	}

	static bool Run(string Line)
	{
		var Words = Line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (Words.Length == 0) return true;
		var Name = Words.Length > 1 ? Words[1] : "";
		switch (Words[0])
		{
			case "wait":
				// A paused app runs no frames: the time passes on the clock alone
				if (Paused) Thread.Sleep(TimeSpan.FromSeconds(float.Parse(Name, CultureInfo.InvariantCulture)));
				else Frames((int)Math.Round(float.Parse(Name, CultureInfo.InvariantCulture) / EngineLoop.Step));
				return true;
			case "tap":
				var At = new Vector2(Screen.width / 2f, Screen.height / 2f);
				if (Name != "")
				{
					var Aimed = Pick(Name);
					if (Aimed == null)
					{
						Console.WriteLine("no object " + Name);
						return true;
					}
					var Point = Game.TheGame.camera.WorldToScreenPoint(Aimed.transform.position);
					At = new Vector2(Point.x, Point.y);
				}
				Input.FeedTouch(At, TouchPhase.Began);
				Frames(1);
				Input.FeedTouch(At, TouchPhase.Ended);
				break;
			case "press":
				if (Scene.Pressable.ContainsKey(Name)) Use(Name, Scene.Pressable[Name]);
				else Game.Menu.ButtonPressed(Name);
				break;
			case "click":
				Click(Name, Words.Length > 2 && Words[2] == "info");
				break;
			case "type":
				var Field = Scene.Find(Name) == null ? null : Scene.Find(Name).GetComponent<InputField>();
				if (Field == null) Console.WriteLine("no input field " + Name);
				else
				{
					Field.text = Words.Length > 2 ? Words[2] : "";
					Game.Menu.InputChanged(Name);
				}
				break;
			case "show":
				Show(Name);
				return true;
			case "pause":
				EngineLoop.Pause(Paused = true);
				return true;
			case "resume":
				EngineLoop.Pause(Paused = false);
				break;
			case "quit":
				EngineLoop.Quit();
				return false;
			default:
				Console.WriteLine("unknown command: " + Line);
				return true;
		}
		Frames(1);
		return true;
	}

	// The purchase or row button of a row of Game.Rows, else the button or toggle object of that name;
	// as on a screen, a hidden or greyed one takes no click
	static void Click(string Name, bool Info)
	{
		Selectable Target = null;
		if (Game.TheGame.Rows.ContainsKey(Name)) Target = Info ? Game.TheGame.Rows[Name].RowButton : Game.TheGame.Rows[Name].PurchaseButton;
		else if (Pick(Name) != null) Target = (Selectable)Pick(Name).GetComponent<Button>() ?? Pick(Name).GetComponent<Toggle>();
		Use(Name, Target);
	}

	static void Use(string Name, Selectable Target)
	{
		if (Target == null) Console.WriteLine("no button " + Name);
		else if (!Target.gameObject.activeInHierarchy) Console.WriteLine(Name + " is hidden");
		else if (!Target.interactable) Console.WriteLine(Name + " is not interactable");
		else if (Target is Toggle) ((Toggle)Target).isOn = !((Toggle)Target).isOn;
		else ((Button)Target).onClick.Invoke();
	}

	// The scene object NAME, or NAME#N: the N-th (from 0) of that name, those the game made included
	static GameObject Pick(string Name)
	{
		int Hash = Name.LastIndexOf('#'), N;
		if (Hash < 0) return Scene.Find(Name);
		var All = Scene.FindAll(Name.Substring(0, Hash));
		return int.TryParse(Name.Substring(Hash + 1), out N) && N >= 0 && N < All.Count ? All[N] : null;
	}

	// A row of Game.Rows shows its texts in order, as on screen; else every object of that name, a line each
	static void Show(string Name)
	{
		var All = Scene.FindAll(Name);
		if (Game.TheGame.Rows.ContainsKey(Name) && !Game.TheGame.Rows[Name].Row.activeInHierarchy) Console.WriteLine(Name + ": hidden");
		else if (Game.TheGame.Rows.ContainsKey(Name))
		{
			var Texts = new List<string>();
			foreach (Text Each in Game.TheGame.Rows[Name].Row.GetComponentsInChildren(typeof(Text))) if (Each.text != "") Texts.Add(Each.text);
			Console.WriteLine(Name + ": " + string.Join(" | ", Texts));
		}
		else if (All.Count == 0) Console.WriteLine("no object " + Name);
		else for (int i = 0; i < All.Count; i++) Console.WriteLine((All.Count > 1 ? Name + "#" + i : Name) + ": " + Describe(All[i]));
	}

	static string Describe(GameObject Found)
	{
		if (!Found.activeInHierarchy) return "inactive";
		if (Found.GetComponent<Text>() != null) return Found.GetComponent<Text>().text;
		if (Found.GetComponent<InputField>() != null) return Found.GetComponent<InputField>().text;
		var Shown = "active at " + Format(Found.transform.position) + " scale " + Format(Found.transform.WorldScale);
		if (Found.renderer != null && Found.renderer.sharedMaterial != null)
			Shown += " material " + Found.renderer.sharedMaterial.name + " alpha " + Found.renderer.sharedMaterial.color.a.ToString("0.###", CultureInfo.InvariantCulture);
		if (Found.GetComponent<ParticleSystem>() != null) Shown += " emissionRate " + Found.GetComponent<ParticleSystem>().emissionRate.ToString(CultureInfo.InvariantCulture);
		return Shown;
	}

	static string Format(Vector3 V) { return string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", V.x, V.y, V.z); }

	static void Frames(int Count)
	{
		for (int i = 0; i < Count; i++)
		{
			EngineLoop.Frame();
			WatchPopup();
		}
	}

	static void WatchPopup()
	{
		var Popup = Menus.PopupMenu;
		var Text = Game.Menu.PopupText.text;
		if (Popup.activeSelf && (!PopupShown || Text != PopupText)) Console.WriteLine("POPUP: " + Text);
		PopupShown = Popup.activeSelf;
		PopupText = Text;
	}
}
