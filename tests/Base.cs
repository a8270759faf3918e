/*
 * Base class for the game tests. Load sets PLAYER_DATA_PATH to a new temporary folder, or keeps
 * the last one when keepSave is set, sends console output into Log, loads the scene and steps one
 * frame. Dispose restores the console and deletes the folders. Tests run one at a time because the
 * console, the variable and Engine's static lists are shared by the whole process.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	readonly StringWriter log = new StringWriter();
	readonly TextWriter console = Console.Out;
	readonly System.Collections.Generic.List<string> dirs = new System.Collections.Generic.List<string>();
	protected string dir;
	protected static GameHud Hud => GameHud.GetInstance;
	protected static InGameHUD Ui => Hud.inGameHud;
	protected static PlayerController Player => PlayerController.GetInstance;
	protected static InventoryManager Inv => InventoryManager.instance;
	protected string Log => log.ToString();

	protected void Load(string platform = "Google", bool keepSave = false, string chaser = "Default")
	{
		if (!keepSave) dirs.Add(Directory.CreateDirectory(dir = Path.Combine(Path.GetTempPath(), "gt-" + Guid.NewGuid().ToString("N"))).FullName);
		Environment.SetEnvironmentVariable("PLAYER_DATA_PATH", dir);
		Console.SetOut(log);
		Scene.Load(platform, chaser);
		Engine.Step();
	}

	protected void Play(string button = "mainMenuPlayButton")
	{
		Engine.Run(1.1f);
		Assert.True(Scene.Click(button));
		Assert.True(Until(() => Hud.startGame, 30), "run never started");
	}

	protected static bool Until(Func<bool> done, float seconds)
	{
		// Counts frames at 30 per simulated second, so 30 seconds allows 900 steps. The final
		// done() lets a condition met on the last step pass.
		for (int i = 0; i < seconds * 30 && !done(); i++) Engine.Step();
		return done();
	}

	protected static bool Shown(string name) => Scene.Find(name) != null;
	protected static T Get<T>(string name) => Scene.Find(name).GetComponent<T>();
	protected static int Coins => Inv.GetItemCount("Coins");
	protected static bool[] Icons() => new[] { Ui.x1, Ui.x2, Ui.x3, Ui.x4 }.Select(x => x.enabled).ToArray();
	protected static void Gems(int n) { for (int i = 0; i < n; i++) Scene.Find("Player").SendMessage("CollectRing"); }

	public void Dispose()
	{
		Console.SetOut(console);
		dirs.ForEach(d => Directory.Delete(d, true));
	}
}
