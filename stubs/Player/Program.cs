// Stand-in for the Unity player: loads the game's scene, runs frames on a simulated clock and takes typed commands.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Load(Option(args, "--platform", "Google"), Option(args, "--chaser", "Default"));
		Engine.Step();
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			Console.WriteLine("> " + line);
			switch (words[0])
			{
				case "wait": Engine.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); break;
				case "click": if (!Scene.Click(words[1])) Console.WriteLine("nothing active named " + words[1]); break;
				case "send":
					GameObject target = Scene.Find(words[1]);
					if (target) target.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
					else Console.WriteLine("nothing active named " + words[1]);
					break;
				case "pause": Engine.Broadcast("OnApplicationPause", true); break;
				case "resume": Engine.Broadcast("OnApplicationPause", false); FLIPCallbacks.RaiseResumeLaunch(); break;
				case "back": FLIPCallbacks.RaiseHwBackButton(); break;
				case "screen": Console.Write(Scene.Screen()); break;
				case "quit": Engine.quit = true; break;
				default: Console.WriteLine("commands: wait S, click NAME, send NAME METHOD [ARG], pause, resume, back, screen, quit"); break;
			}
		}
		Engine.Broadcast("OnApplicationQuit");
		PlayerPrefs.Save();
	}

	static string Option(string[] args, string name, string otherwise)
	{
		int at = Array.IndexOf(args, name);
		return at >= 0 && at + 1 < args.Length ? args[at + 1] : otherwise;
	}
}
