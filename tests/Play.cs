using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GameNetworking;
using UnityEngine;

/// <summary>Drives the example's scenes as a player would.</summary>
static class Play
{
	public const float FRAME = 1 / 60f;
	static bool started;
	/// <summary>The scene StartUp opened, and what the game printed till its first frame there.</summary>
	public static string firstScene, startOutput;

	/// <summary>StartUp once a run, in a data folder of its own; then the scene, seeded so a run repeats.</summary>
	public static void Open(string scene, bool menu = true)
	{
		if (!started)
		{
			started = true;
			Host.dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid());
			Scenes.Register();
			startOutput = Output(() => {
				Application.LoadLevel("StartUp");
				Frames(FRAME);
				firstScene = Application.loadedLevelName;
				Frames(FRAME);
			});
		}
		Host.touch = false;
		Host.quit = false;
		GameManager.showMenu = menu;
		UnityEngine.Random.seed = 1;
		Application.LoadLevel(scene);
		Frames(FRAME);
	}

	public static void Frames(float seconds)
	{
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FRAME)); i++) Host.Step(FRAME);
	}

	public static void Hold(float seconds)
	{
		Host.touch = true;
		Frames(seconds);
		Host.touch = false;
		Frames(FRAME);
	}

	/// <summary>A jump, a tap in the air to hang, then a held touch that swings up a floor.</summary>
	public static void Climb()
	{
		Hold(FRAME);
		Frames(0.2f);
		Hold(FRAME);
		Frames(0.5f);
		Hold(1);
		Frames(0.5f);
	}

	/// <summary>Play from the menu, climb two floors and die on the third floor's rock.</summary>
	public static void Die()
	{
		Open("MainMenu");
		GameManager.Instance.Play();
		Frames(1);
		Climb();
		Climb();
		Frames(1.5f);
	}

	/// <summary>What the game and the stand-ins printed while the action ran.</summary>
	public static string Output(Action action)
	{
		TextWriter console = Console.Out;
		var output = new StringWriter();
		Console.SetOut(output);
		try { action(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	/// <summary>Takes the game services' unlocked achievements back, so a test can unlock them anew.</summary>
	public static void ClearAchievements()
	{
		var unlocked = (HashSet<string>)typeof(Achievement).GetField("unlocked", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Achievement.Instance);
		unlocked.Clear();
	}

	/// <summary>Raises a game event as the spider or a wasp does.</summary>
	public static void Raise(Type type, string gameEvent)
	{
		var handlers = (Delegate)type.GetField(gameEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		if (handlers != null) handlers.DynamicInvoke();
	}
}
