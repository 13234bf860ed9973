// The objects the game's scene would hold, made in code (there are no scene files): the camera
// object carrying Game and Menus, every scene field of both filled, and the prefabs and templates
// with the children the code looks up by path or index.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
	// Arrays at the length the code indexes; the Skill arrays hold one entry per play (8)
	static readonly Dictionary<string, int> Lengths = new Dictionary<string, int> {
		{ "BallTextures", 12 }, { "BossSongs", 1 }, { "CountdownNumbers", 3 }, { "CrewBoardsWeeklyPrizeAmounts", 4 },
		{ "CrewOutTabs", 2 }, { "CrewInTabs", 4 }, { "ScorePracticeBoxes", 8 }, { "PopupIcons", 3 },
		{ "StoreIAPNotifications", 5 }, { "StoreIAPTitles", 5 }, { "StoreIAPCosts", 5 }, { "StoreIAPDescriptions", 5 }
	};
	const int Plays = 8, ScoreDots = 20, Pluses = 10;

	// Where the scene keeps an object: its name, its parent's name
	static readonly Dictionary<string, string> Parents = new Dictionary<string, string> {
		{ "OffenseScroll", "OffenseMenu" }, { "DefenseScroll", "DefenseMenu" }, { "PlayerStatsParent", "PlayerMenu" },
		{ "PlayerSignParent", "PlayerMenu" }, { "StadiumRowParent", "StadiumMenu" }, { "AchievementsRowParent", "AchievementsMenu" },
		{ "StoreRowParent", "StoreMenu" }, { "BankRowParent", "BankMenu" }, { "ChampionRetiredRow", "ChampionMenu" },
		{ "CrewOutMenu", "CrewMenu" }, { "CrewInMenu", "CrewMenu" }, { "CrewJoinRow", "CrewJoinMenu" },
		{ "CrewMineMembersRow", "CrewMineMenu" }, { "CrewChooseIconButton", "CrewChooseIconMenu" }, { "CrewChatMessageObject", "CrewChatMenu" },
		{ "PopupText", "PopupObject" }, { "PopupNo", "PopupObject" }, { "LoginInput", "LoginMenu" },
		{ "StoreVideoRow", "StoreRowParent" }, { "StoreRowRate", "StoreRowParent" }, { "StoreRowFacebook", "StoreRowParent" },
		{ "StoreRowTwitter", "StoreRowParent" }
	};
	// Objects the code knows by another name than their field's
	static readonly Dictionary<string, string> Names = new Dictionary<string, string> { { "CrewSearchInput", "CrewJoinSearchInput" } };
	// The buttons held as fields: each click hands Menus the name the game's handler tests
	static readonly Dictionary<string, string> Presses = new Dictionary<string, string> {
		{ "MainButtonOffense", "MainButtonsOffense" }, { "MainButtonDefense", "MainButtonsDefense" }, { "MainButtonSkills", "MainButtonsSkills" },
		{ "MainButtonCrew", "MainButtonsCrew" }, { "MainButtonStore", "MainButtonsStore" }, { "MainButtonStadium", "MainButtonsStadium" },
		{ "MainButtonProfile", "MainButtonsProfile" }, { "StoreCashButton", "StoreCash" }, { "StoreDoublerButton", "StoreDoubler" },
		{ "StoreRefreshButton", "StoreRefresh" }, { "StoreRowRate", "StoreRate" }, { "StoreRowFacebook", "StoreFacebook" },
		{ "StoreRowTwitter", "StoreTwitter" }, { "PlayerButtonsSign", "PlayerButtonsSign" }, { "PlayerButtonsStats", "PlayerButtonsStats" },
		{ "CrewCreateButton", "CrewCreateButton" }, { "CrewSearchButton", "CrewJoinSearchButton" }, { "CrewSearchCancelButton", "CrewJoinSearchCancel" },
		{ "GameOverExitButton", "GameOverBonusExit" }
	};
	// Those buttons by the name they hand on
	public static Dictionary<string, Button> Pressable = new Dictionary<string, Button>();
	// Menus the code opens on demand start closed
	static readonly string[] Open = { "ScoreMenu", "ScorePracticeMenu", "PlusesMenu" };

	static List<GameObject> Roots = new List<GameObject>();

	public static Game Build()
	{
		EngineLoop.Reset();
		Roots.Clear();
		var Main = Make(typeof(GameObject), "Main Camera") as GameObject;
		Main.tag = "MainCamera";
		Main.SetActive(false);
		Main.AddComponent<Camera>();
		var TheGame = Main.AddComponent<Game>();
		var TheMenus = Main.AddComponent<Menus>();
		var Named = new Dictionary<string, GameObject>();
		foreach (var Owner in new object[] { TheGame, TheMenus })
			foreach (var F in Owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
			{
				if (F.Name == "Balls" || F.Name == "BallsOpp") continue;
				var Type = F.FieldType.IsArray ? F.FieldType.GetElementType() : F.FieldType;
				if (!typeof(UnityEngine.Object).IsAssignableFrom(Type)) continue;
				if (!F.FieldType.IsArray)
				{
					F.SetValue(Owner, Make(Type, F.Name));
					continue;
				}
				int Length;
				if (!Lengths.TryGetValue(F.Name, out Length)) Length = F.Name.StartsWith("Skill") ? Plays : 0;
				var Items = Array.CreateInstance(Type, Length);
				for (int i = 0; i < Length; i++) Items.SetValue(Make(Type, F.Name + i), i);
				F.SetValue(Owner, Items);
			}
		foreach (var Root in Roots) Named[Root.name] = Root;
		foreach (var Pair in Names) Named[Pair.Key].name = Pair.Value;

		// The scene's layout: panes hold their rows, plays their parts, the store its rows
		foreach (var Pair in Parents) Named[Pair.Key].transform.SetParent(Named[Pair.Value].transform);
		foreach (var Root in Roots)
		{
			if (Root.GetComponent<AudioSource>() != null) Root.transform.SetParent(TheGame.AudioSourceParent);
			if (Root.name.StartsWith("PopupIcons")) Root.transform.SetParent(TheMenus.PopupObject.transform);
			if (Root.name.StartsWith("SkillRows")) Root.transform.SetParent(TheGame.SkillsMenu.transform);
			else if (Root.name.StartsWith("Skill") && char.IsDigit(Root.name[Root.name.Length - 1])) Root.transform.SetParent(Named["SkillRows" + Root.name[Root.name.Length - 1]].transform);
		}
		for (int i = 0; i < TheGame.StoreIAPTitles.Length; i++)
		{
			var Row = Part(TheGame.StoreRowParent.gameObject, "StoreIAPRow" + i, typeof(Image));
			foreach (var Item in new Component[] { TheGame.StoreIAPTitles[i], TheGame.StoreIAPCosts[i], TheGame.StoreIAPDescriptions[i] }) Item.transform.SetParent(Row.transform);
			TheGame.StoreIAPNotifications[i].transform.SetParent(Row.transform);
		}
		TheGame.StoreSaleBanner.transform.SetParent(Part(TheGame.StoreMenu, "StoreSaleBannerPanel").transform);

		// Prefabs are not in the scene: they wait inactive for Instantiate
		Row(TheGame.RowPrefab, false, "RowNamePanel/RowNameModifier", "RowDescriptionPanel/RowDescriptionModifier", "RowLevelPanel/RowLevelValue");
		Row(TheGame.RowPlayerPrefab, false, "RowLevelPanel/RowLevelValue");
		Row(TheGame.RowSignPrefab, false, "RowAgeTitle", "RowAgeValue", "RowWeightTitle", "RowWeightValue", "RowHeightTitle", "RowHeightValue", "RowOverallTitle", "RowOverallValue", "RowLevelTitle", "RowLevelValue");
		Row(TheGame.RowStadiumPrefab, false);
		TheGame.RowStadiumPrefab.tag = "StadiumRow";
		Row(TheGame.RowAchievementsPrefab, true);
		TheGame.Cash.SetActive(false);
		TheGame.Cash.AddComponent<Collider>();
		TheGame.Cash.layer = 20;
		Part(TheGame.Cash, "CashShadow", typeof(MeshRenderer)).renderer.sharedMaterial = Placeholder();

		// The puck on its tee, its shadow and its reflection
		var Ball = TheGame.Ball.gameObject;
		Ball.transform.position = new Vector3(0, -0.69f, 3);
		foreach (var Type in new[] { typeof(MeshRenderer), typeof(MeshFilter), typeof(Rigidbody), typeof(Collider) }) Ball.AddComponent(Type);
		Ball.renderer.sharedMaterial = TheGame.BallMat;
		Part(Ball, "BallShadow", typeof(MeshRenderer), typeof(Shadow)).renderer.sharedMaterial = Placeholder();
		var Reflection = Part(null, "BallReflection", typeof(MeshRenderer), typeof(MeshFilter), typeof(PuckReflection));
		Reflection.GetComponent<PuckReflection>().Target = TheGame.Ball;
		TheGame.Field.AddComponent<MeshRenderer>();

		// The children the code finds by index or path
		for (int i = 0; i < Pluses; i++) Part(TheGame.PlusesMenu, "Plus" + i, typeof(Text), typeof(Gradienta));
		for (int i = 0; i < ScoreDots; i++) Part(TheGame.ScoreDotsParent, "ScoreDot" + i, typeof(Image));
		foreach (var Box in TheGame.ScorePracticeBoxes) Box.gameObject.AddComponent<CanvasGroup>();
		TheGame.VersusWeek.gameObject.AddComponent<Gradienta>();
		TheGame.GameOverResult.gameObject.AddComponent<Gradienta>();
		var Badges = new List<Image>();
		foreach (var Badge in new[] { TheGame.NotificationDefense, TheGame.NotificationSkills, TheGame.NotificationStore, TheGame.NotificationStadium, TheGame.NotificationAchievements, TheGame.NotificationProfile })
			Badges.Add(Badge.AddComponent<Image>());
		TheGame.NotificationBadges = Badges.ToArray();
		var Retired = TheGame.ChampionRetiredRow;
		foreach (var Path in new[] { "ChampionRetiredNamePanel/ChampionRetiredNameFirst", "ChampionRetiredNamePanel/ChampionRetiredNameLast", "ChampionRetiredPosition" }) Part(Retired, Path, typeof(Text));
		for (int i = 0; i < 13; i++)
		{
			var Board = Part(TheGame.CrewBoardsMenu, "Panel/CrewBoardsMask/CrewBoardsRowHolder/BoardRow" + i);
			Part(Board, "Number", typeof(Text));
			Part(Board, "NameBox/CrewBoardsName", typeof(Text));
			Part(Board, "ValueBox", typeof(Image));
			Part(Board, "ValueBox/CrewBoardsValue", typeof(Text));
			Part(Board, "CrewBoardsIcon", typeof(Image));
			Part(Board, "CrewBoardsIcon/CrewBoardsTag", typeof(Text));
		}
		var Join = TheGame.CrewJoinRow;
		Join.AddComponent<RectTransform>();
		foreach (var Path in new[] { "PurchaseCenter/MessageMask/PurchaseCenterTop", "PurchaseCenter/MessageMask/PurchaseCenterTop2", "PurchaseCenter/PurchaseCenterValue", "PurchaseCenter/Stats/MembersBox/Members", "PurchaseCenter/Stats/CareerBox/Career", "PurchaseCenter/Stats/WeeklyBox/Weekly" }) Part(Join, Path, typeof(Text));
		Part(Join, "PurchaseCenter/PurchaseCenterImage", typeof(Image));
		Part(Join, "PurchaseCenter/PurchaseCenterImage/CrewTag", typeof(Text));
		Part(Join, "PurchaseButtonPositive", typeof(Image), typeof(Button));
		TheGame.CrewMineMembersRow.AddComponent<Image>();
		foreach (var Path in new[] { "Name", "Weekly", "Career" }) Part(TheGame.CrewMineMembersRow, Path, typeof(Text));
		TheGame.CrewChooseIconButton.AddComponent<Image>();
		TheGame.CrewChooseIconButton.AddComponent<Button>();
		TheGame.CrewChatMessageObject.AddComponent<Text>();
		Part(TheGame.CrewKickMenu, "KickButton/KickButtonText", typeof(Text));
		Part(TheGame.CrewKickMenu, "KickButton", typeof(Image), typeof(Button));

		// The scene's own wiring: the resume dialog's button closes it, the buttons held as fields hand on their names
		TheGame.ResumeExit.onClick.AddListener(() => TheGame.ResumeMenu.SetActive(false));
		Pressable.Clear();
		foreach (var Pair in Presses)
		{
			var Pressed = Pair.Value;
			Pressable[Pressed] = Named[Pair.Key].GetComponent<Button>() ?? Named[Pair.Key].AddComponent<Button>();
			Pressable[Pressed].onClick.AddListener(() => TheMenus.ButtonPressed(Pressed));
		}
		foreach (var Root in Roots) if (Root.name.EndsWith("Menu") && Array.IndexOf(Open, Root.name) < 0) Root.SetActive(false);
		Main.SetActive(true);
		return TheGame;
	}

	// A scene object by name, active or not: the objects made here and everything under them
	public static GameObject Find(string Name)
	{
		foreach (var Root in Roots.ToArray())
		{
			var Found = Find(Root.transform, Name);
			if (Found != null) return Found.gameObject;
		}
		return null;
	}

	// Every object of that name, the scene's and those the game made, in creation order
	public static List<GameObject> FindAll(string Name) { return GameObject.All.FindAll(Each => Each.name == Name); }

	static Transform Find(Transform T, string Name)
	{
		if (T.name == Name) return T;
		foreach (Transform Child in T)
		{
			var Found = Find(Child, Name);
			if (Found != null) return Found;
		}
		return null;
	}

	// An object named after its field, with that component, or a blank asset
	static UnityEngine.Object Make(Type Type, string Name)
	{
		if (Type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(Type)) return Resources.Load(Name, Type);
		var Made = new GameObject(Name);
		Roots.Add(Made);
		if (Type == typeof(GameObject)) return Made;
		if (Type == typeof(Transform)) return Made.transform;
		if (typeof(Selectable).IsAssignableFrom(Type)) Made.AddComponent<Image>();
		return Made.AddComponent(Type);
	}

	static Material Placeholder() { return (Material)Resources.Load("Placeholder", typeof(Material)); }

	// The child at Path under Parent (a new root without one), made where missing, with the components
	static GameObject Part(GameObject Parent, string Path, params Type[] Components)
	{
		Transform At = Parent == null ? null : Parent.transform;
		GameObject Made = null;
		foreach (var Name in Path.Split('/'))
		{
			if (Name == "") continue;
			var Child = At == null ? null : At.Find(Name);
			if (Child == null)
			{
				Made = new GameObject(Name);
				if (At == null) Roots.Add(Made);
				else Made.transform.SetParent(At);
				Child = Made.transform;
			}
			At = Child;
		}
		foreach (var Type in Components) if (At.GetComponent(Type) == null) At.gameObject.AddComponent(Type);
		return At.gameObject;
	}

	// A row prefab: the parts every kind has, the kind's own parts, and stars for achievements
	static void Row(GameObject Prefab, bool Stars, params string[] Texts)
	{
		Prefab.SetActive(false);
		Part(Prefab, "", typeof(Image), typeof(Button));
		Part(Prefab, "RowImage", typeof(Image));
		foreach (var Path in new[] { "RowNamePanel/RowName", "RowDescriptionPanel/RowDescription", "PurchaseButton/PurchaseButtonValue", "PurchaseButton/Requirements/Amount" }) Part(Prefab, Path, typeof(Text));
		foreach (var Path in Texts) Part(Prefab, Path, typeof(Text));
		Part(Prefab, "PurchaseButton", typeof(Image), typeof(Button));
		Part(Prefab, "PurchaseButton/Requirements/Image", typeof(Image));
		if (Stars)
		{
			for (int i = 0; i < 6; i++) Part(Prefab, "RowStars/Star" + i, typeof(Image));
			Part(Prefab, "PurchaseButton/PurchaseButtonIcon", typeof(Image));
		}
	}
}
