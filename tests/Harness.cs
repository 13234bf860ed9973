// Runs the game as the host joins it: the host's scene, the engine stand-in's loop, the host's
// commands; a fresh save per test, and the server stand-in on a free loopback port when asked.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	static GameServer Server;
	static string ServerUrl;
	protected readonly string SavePath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	protected Game G;
	protected StringWriter Out = new StringWriter(), Errors = new StringWriter();

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE", SavePath);
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Environment.SetEnvironmentVariable("GAME_LANGUAGE", null);
		Console.SetOut(Out);
		Console.SetError(Errors);
		EngineLoop.Reset();
		// Each test plays on a new account: the platform's boards are empty
		Services.GameServices.Scores.Clear();
	}

	// The game started as the host starts it: the scene, then one frame so that Start runs
	protected Game Launch()
	{
		// The statics the game keeps across its scene start as in a new process
		Game.InGame = Game.StartingGame = Game.OpponentFound = false;
		Menus.ServerTimeSynced = false;
		Shadow.FirstPuck = true;
		G = Scene.Build();
		EngineLoop.Frame();
		return G;
	}

	// Later launches of one install: the save is written, the objects are gone, the save is read again
	protected Game Relaunch()
	{
		EngineLoop.Quit();
		return Launch();
	}

	protected void Do(params string[] Lines)
	{
		foreach (var Line in Lines) Program.Command(Line);
	}

	// Points GAME_SERVER at the server stand-in, started once for all tests
	protected static void Online()
	{
		if (Server == null)
		{
			var Probe = new TcpListener(IPAddress.Loopback, 0);
			Probe.Start();
			int Port = ((IPEndPoint)Probe.LocalEndpoint).Port;
			Probe.Stop();
			Server = new GameServer(Port);
			Server.Start();
			ServerUrl = "http://127.0.0.1:" + Port;
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", ServerUrl);
	}

	// A private field of the game: what a person sees is driven through it where the host has no command
	protected T Field<T>(string Name) { return (T)typeof(Game).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(G); }
	protected void SetField(string Name, object Value) { typeof(Game).GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(G, Value); }

	// Every popup showing (and those queued behind it) answered yes
	protected void Dismiss()
	{
		for (int i = 0; i < 10 && Menus.PopupMenu.activeSelf; i++) Do("press PopupYes");
	}

	// The result screen left as a person leaves it: once its exit is live, the bonus video taken where one is offered
	protected void LeaveResult()
	{
		for (int i = 0; i < 40 && !G.GameOverExitButton.interactable; i++)
		{
			if (G.GameOverBonusMenu.activeSelf) Do("press GameOverBonusVideo");
			Do("wait 0.25");
		}
		Do("press GameOverBonusExit");
	}

	// Every tutorial marked as seen, so none stands in the way
	protected static void SeeTutorials()
	{
		for (int i = 0; i < 30; i++) Saver.Set("SeenTutorial" + i, true);
	}

	protected string Text(string Name) { return Scene.Find(Name).GetComponent<UnityEngine.UI.Text>().text; }

	// A job that throws has failed, even where the engine logs the exception and plays on
	public virtual void Dispose()
	{
		var Standard = new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true };
		Console.SetOut(Standard);
		Console.SetError(new StreamWriter(Console.OpenStandardError()) { AutoFlush = true });
		File.Delete(SavePath);
		Assert.DoesNotContain("Exception", Errors.ToString());
	}
}
