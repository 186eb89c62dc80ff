// The start: the host's part (a stand-in for the engine's player, with blank placeholder art). It sets the
// screen, builds the scenes as they load (Scenes.cs), opens the first scene, then runs frames and reads the
// host's commands (Host.cs) from standard input until it ends.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Screen.SetResolution(1024, 768, false);
			Scenes.Install();
			SceneManager.LoadScene(args.Length > 0 ? args[0] : "Initializing");
			Player.Step(Player.FrameTime);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				Host.Execute(line);
			}
		}
	}
}
