// Stands in for the game's server (game-server.example, opponents.example): a console program that
// answers the team, chat, board, medal, opponent and time endpoints the game's scripts call, from
// state it keeps in memory. Hashes (scra) are not checked. Start: dotnet run --project stubs/GameServer -- PORT
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public class GameServer
{
	class Player
	{
		public int ID;
		public string Name = "";
		public string Secret;
		public int Weekly;
		public long WeeklyWeek;
		public int Career;
		public Team Team;
	}

	class Team
	{
		public int ID;
		public string Name, Tag, Motto, InviteCode, FoundingDate;
		public int Icon;
		public bool IsPrivate;
		public Player Coach;
		public List<Player> Members = new List<Player>();
		public List<Message> Messages = new List<Message>();
	}

	class Message
	{
		public int ID;
		public string Name, Text;
	}

	const int MembersLimit = 20;
	const int WeekSeconds = 604800;

	HttpListener Listener = new HttpListener();
	Dictionary<string, Player> Players = new Dictionary<string, Player>();
	List<Team> Teams = new List<Team>();
	Random Dice = new Random();
	int LastPlayerID, LastTeamID, LastMessageID;

	public GameServer(int Port)
	{
		Listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
	}

	public static void Main(string[] args)
	{
		GameServer Server = new GameServer(int.Parse(args[0]));
		Server.Start();
		Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + args[0] + "/");
		Thread.Sleep(Timeout.Infinite);
	}

	public void Start()
	{
		Listener.Start();
		new Thread(Loop) { IsBackground = true }.Start();
	}

	void Loop()
	{
		while (Listener.IsListening)
		{
			HttpListenerContext Context;
			try { Context = Listener.GetContext(); }
			catch (Exception) { continue; }
			ThreadPool.QueueUserWorkItem(_ => Serve(Context));
		}
	}

	void Serve(HttpListenerContext Context)
	{
		try
		{
			string Body;
			using (StreamReader Reader = new StreamReader(Context.Request.InputStream, Encoding.UTF8)) Body = Reader.ReadToEnd();
			Dictionary<string, string> Form = new Dictionary<string, string>();
			foreach (string Pair in (Context.Request.Url.Query.TrimStart('?') + "&" + Body).Split('&'))
			{
				if (Pair == "") continue;
				int Equals = Pair.IndexOf('=');
				if (Equals < 0) Form[WebUtility.UrlDecode(Pair)] = "";
				else Form[WebUtility.UrlDecode(Pair.Substring(0, Equals))] = WebUtility.UrlDecode(Pair.Substring(Equals + 1));
			}
			string Endpoint = Context.Request.Url.Segments.Last();
			string Reply;
			lock (this) Reply = Answer(Endpoint, Form);
			Console.WriteLine(Endpoint + " -> " + (Reply ?? "404"));
			byte[] Bytes = Encoding.UTF8.GetBytes(Reply ?? "Not found");
			Context.Response.StatusCode = Reply == null ? 404 : 200;
			Context.Response.ContentType = "text/plain; charset=utf-8";
			Context.Response.ContentLength64 = Bytes.Length;
			Context.Response.OutputStream.Write(Bytes, 0, Bytes.Length);
			Context.Response.Close();
		}
		catch (Exception E) { Console.WriteLine(E.Message); }
	}

	string Answer(string Endpoint, Dictionary<string, string> Form)
	{
		Func<string, string> F = Key => Form.ContainsKey(Key) ? Form[Key] : "";
		Player You;
		if (!Players.TryGetValue(F("DeviceID"), out You))
		{
			You = new Player { Secret = Guid.NewGuid().ToString("N").Substring(0, 16) };
			if (F("DeviceID") != "") Players[F("DeviceID")] = You;
			You.ID = ++LastPlayerID;
		}
		if (F("PlayerName") != "") You.Name = F("PlayerName");
		Team Yours = You.Team;
		bool YoursAsked = Yours != null && Yours.ID.ToString() == F("CrewID");

		switch (Endpoint)
		{
		case "ServerTime.php":
			return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();

		case "CrewUnfilled.php":
			return string.Join("~", Teams.Where(T => !T.IsPrivate && T.Members.Count < MembersLimit).Select(ListedText));

		case "CrewSearch.php":
			Team Found = Teams.Find(T => T.InviteCode.Equals(F("InviteCode"), StringComparison.OrdinalIgnoreCase));
			return Found == null ? "0" : ListedText(Found);

		case "FindOpponent.php":
			List<Player> Others = Players.Values.Where(P => P != You && P.Name != "").ToList();
			if (Others.Count == 0) return "0";
			Player Rival = Others[Dice.Next(Others.Count)];
			if (Rival.Team == null) return "1`" + Rival.Name + "```0";
			return "1`" + Rival.Name + "`" + Rival.Team.Tag + "`" + Rival.Team.Name + "`" + Rival.Team.Icon;

		case "CrewCheck.php":
			return Yours == null ? "-1:" + You.Secret : "1:" + CrewText(Yours, You) + ":" + You.Secret;

		case "CrewCreate.php":
			string Name = F("Name"), Tag = F("Tag"), Motto = F("Motto");
			int Icon;
			if (Name.Length > 40) return "2";
			if (!int.TryParse(F("Icon"), out Icon) || Icon < 0 || Icon > 99) return "3";
			if (!Name.Any(char.IsLetterOrDigit) || !Name.All(C => char.IsLetterOrDigit(C) || C == ' ')) return "4";
			if (Tag.Length > 3 || !Tag.All(C => char.IsLetterOrDigit(C) || C == ' ')) return "5";
			if (Motto.Length > 60) return "6";
			if (Tag.Trim().ToUpperInvariant() == "ORG") return "7";
			if (Motto.IndexOfAny("^;:~`".ToCharArray()) >= 0) return "8";
			if (Teams.Exists(T => T.Name.Trim().Equals(Name.Trim(), StringComparison.OrdinalIgnoreCase))) return "10";
			if (Yours != null) return "11";
			string Code;
			do Code = new string(Enumerable.Range(0, 8).Select(I => "ABCDEFGHJKLMNPQRSTUVWXYZ23456789"[Dice.Next(32)]).ToArray());
			while (Teams.Exists(T => T.InviteCode == Code));
			Team Created = new Team { ID = ++LastTeamID, Name = Name, Tag = Tag, Motto = Motto, Icon = Icon, IsPrivate = F("Private") == "1", InviteCode = Code, FoundingDate = DateTime.UtcNow.ToString("yyyy-MM-dd"), Coach = You };
			Teams.Add(Created);
			Join(You, Created);
			return CrewText(Created, You);

		case "CrewJoin.php":
			Team Joined = Teams.Find(T => T.ID.ToString() == F("CrewID"));
			if (Joined == null || Joined.IsPrivate && !Joined.InviteCode.Equals(F("InviteCode"), StringComparison.OrdinalIgnoreCase)) return "-1";
			if (Joined != Yours)
			{
				if (Joined.Members.Count >= MembersLimit) return "-2";
				Leave(You);
				Join(You, Joined);
			}
			return "1:" + CrewText(Joined, You);

		case "CrewLeave.php":
			Leave(You);
			return "1";

		case "CrewKick.php":
			if (!YoursAsked || Yours.Coach != You) return "-1";
			Player Kicked = Yours.Members.Find(P => P != You && P.ID.ToString() == F("KickNum"));
			if (Kicked == null) return "-2";
			Leave(Kicked);
			return CrewText(Yours, You);

		case "CrewMottoP.php":
			if (!YoursAsked || Yours.Coach != You) return "-1";
			Yours.Motto = F("CrewMotto");
			Yours.IsPrivate = F("CrewPrivacy") == "1";
			return "1";

		case "CrewAdvance.php":
			int Weekly, Career;
			if (!int.TryParse(F("Progress"), out Weekly) || !int.TryParse(F("Progress2"), out Career)) return "-1:" + You.Secret;
			You.Weekly = WeeklyOf(You) + Weekly;
			You.WeeklyWeek = Week();
			You.Career += Career;
			return "1:" + You.Secret;

		case "SendMessage.php":
		case "GetMessages.php":
			if (!YoursAsked) return "-1:" + You.Secret;
			if (Endpoint == "SendMessage.php" && F("Message") != "") Yours.Messages.Add(new Message { ID = ++LastMessageID, Name = You.Name, Text = F("Message") });
			int LastMID;
			int.TryParse(F("LastMID"), out LastMID);
			List<Message> Unread = Yours.Messages.Where(M => M.ID > LastMID).ToList();
			return "1:" + (Unread.Count > 0 ? Unread.Last().ID : LastMID) + ":" + string.Join(";", Unread.Select(M => M.Name + "," + M.Text)) + ":" + You.Secret;

		case "CrewBoards.php":
			bool IsCareer = F("IsCareer") == "1";
			List<Team> Ranked = Teams.OrderByDescending(T => IsCareer ? T.Members.Sum(P => P.Career) : T.Members.Sum(WeeklyOf)).ThenBy(T => T.ID).ToList();
			int Rank = Ranked.IndexOf(Yours) + 1;
			Func<int, string> Row = Index => Index >= 0 && Index < Ranked.Count ? ListedText(Ranked[Index]) : "0";
			// The top ten, then your team, the one above it and the one below it (the game swaps the first two).
			string Around = Rank > 10 ? Row(Rank - 1) + "~" + Row(Rank - 2) + "~" + Row(Rank) : "0~0~0";
			return string.Join("~", Enumerable.Range(0, 10).Select(Row)) + "`" + Around + "`" + Rank + "`" + Ranked.Count + "`" + SecondsToWeekEnd();
		}
		return null;
	}

	void Join(Player Member, Team Joined)
	{
		Joined.Members.Add(Member);
		Member.Team = Joined;
	}

	void Leave(Player Member)
	{
		Team Left = Member.Team;
		if (Left == null) return;
		Left.Members.Remove(Member);
		Member.Team = null;
		if (Left.Members.Count == 0) Teams.Remove(Left);
		else if (Left.Coach == Member) Left.Coach = Left.Members[0];
	}

	// ParseYourCrew: ID;Name;IndexYou;IndexAdmin;ID,Name,Weekly,Career^…;InviteCode;MemberCount;Icon;Tag;Motto;Private;FoundingDate;ConquestSecondsRemaining
	string CrewText(Team Crew, Player You)
	{
		string Members = string.Join("^", Crew.Members.Select(P => P.ID + "," + P.Name + "," + WeeklyOf(P) + "," + P.Career));
		return string.Join(";", Crew.ID, Crew.Name, Crew.Members.IndexOf(You), Crew.Members.IndexOf(Crew.Coach), Members, Crew.InviteCode, Crew.Members.Count, Crew.Icon, Crew.Tag, Crew.Motto, Crew.IsPrivate ? 1 : 0, Crew.FoundingDate, SecondsToWeekEnd());
	}

	// ParseUnfilled: AdminName;Name;MemberCount;Icon;Tag;Motto;ID;Private;Weekly,Career
	string ListedText(Team Crew)
	{
		return string.Join(";", Crew.Coach.Name, Crew.Name, Crew.Members.Count, Crew.Icon, Crew.Tag, Crew.Motto, Crew.ID, Crew.IsPrivate ? 1 : 0, Crew.Members.Sum(WeeklyOf) + "," + Crew.Members.Sum(P => P.Career));
	}

	// Weekly medals count for the week (from Monday 00:00 UTC) they were won in.
	int WeeklyOf(Player Member)
	{
		return Member.WeeklyWeek == Week() ? Member.Weekly : 0;
	}

	static long Week()
	{
		return (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 4 * 86400) / WeekSeconds;
	}

	static long SecondsToWeekEnd()
	{
		return WeekSeconds - (DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 4 * 86400) % WeekSeconds;
	}
}
