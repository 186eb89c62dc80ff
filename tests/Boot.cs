// The tests' one helper: starts the program as the README's start command does (the example's scenes on
// the engine stand-in), with a save folder of the test's own and the program's log at hand.
using System;
using System.IO;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Boot
{
	public static string SaveFolder;
	public static StringWriter Log;

	public static void Start(string scene = "Initializing", float seconds = 8, bool keepSave = false)
	{
		Player.Reset();
		KidozSDK.Kidoz.Reset();
		AppStore.Billing.Reset();
		if (!keepSave) SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
		Application.persistentDataPath = SaveFolder;
		Log = new StringWriter();
		Console.SetOut(Log);
		UnityEngine.Random.InitState(1);
		Scenes.Install();
		SceneManager.LoadScene(scene);
		Player.Run(seconds);
	}

	// The start's commands, as a player types them.
	public static void Do(params string[] commands)
	{
		foreach (string command in commands) Host.Execute(command);
	}
}
