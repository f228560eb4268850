// The example host: does Unity's part for the game. It loads the scenes, steps frames of 1/60 s
// and passes a player's touches, keys, button presses and dialog answers read from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Every step advances the game by this fixed time, one frame at 60 frames a second, and
	/// commands given in seconds become whole counts of it.
	/// </summary>
	const float FRAME = 1 / 60f;

	public static void Main(string[] args)
	{
		// With the culture set to en-US, Application.systemLanguage reads English, because en-US
		// climbs to its neutral parent, whose English name begins with English.
		CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
		// A fixed seed makes Random give the same sequence each run, so the generated obstacles
		// repeat.
		UnityEngine.Random.seed = 1;
		Scenes.Register();
		// Another scene opens right after StartUp's managers wake, before StartUp loads the menu.
		Application.LoadLevel("StartUp");
		if (args.Length > 0) Application.LoadLevel(args[0]);
		Frames(FRAME);
		Console.WriteLine(Status());
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			// The line splits into at most two parts, so everything after the first word stays one
			// argument, such as an answer label that has spaces.
			string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string argument = words.Length > 1 ? words[1] : null;
			switch (words[0])
			{
				case "tap": Touch(FRAME); break;
				case "hold": Touch(Seconds(argument)); break;
				case "wait": Frames(Seconds(argument)); break;
				case "back":
					Host.PressKey(KeyCode.Escape);
					Frames(FRAME);
					break;
				case "press": Press(argument); break;
				case "answer":
					EtceteraAndroidManager.Answer(argument);
					Frames(FRAME);
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					// The continue skips the status line, so status is printed only after a
					// command that ran.
					continue;
			}
			Console.WriteLine(Status());
		}
	}

	static float Seconds(string text)
	{
		float seconds;
		// Missing or unreadable text gives 0 seconds, and Frames still turns that into one frame.
		return float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) ? seconds : 0;
	}

	static void Frames(float seconds)
	{
		// The frame count is seconds / FRAME rounded, at least 1: 0.5 s gives 30 frames and 0.01 s
		// gives 1. Stepping stops early once the game quits.
		for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FRAME)) && !Host.quit; i++) Host.Step(FRAME);
	}

	/// <summary>
	/// The touch stays down for the time given, and then one frame with it up lets Input report the
	/// release edge.
	/// </summary>
	static void Touch(float seconds)
	{
		Host.touch = true;
		Frames(seconds);
		Host.touch = false;
		Frames(FRAME);
	}

	/// <summary>A UI button as its onClick or Event Trigger calls it.</summary>
	static void Press(string button)
	{
		// A button is pressed only while its component is alive in the current scene, since a
		// missing or destroyed one tests false.
		if (button == "Play" && GameManager.Instance) GameManager.Instance.Play();
		else if (button == "Replay" && Scenes.replay) Scenes.replay.OnClickButton();
		else if (button == "Home" && Scenes.home) Scenes.home.OnClickButton();
		else if (button == "Share" && Scenes.share) Scenes.share.OnClickButton();
		else Console.WriteLine("no such button here: " + button);
		Frames(FRAME);
	}

	static string Shows(GameObject menu) { return menu && menu.activeInHierarchy ? "shows" : "hidden"; }

	public static string Status()
	{
		string status = "[" + Application.loadedLevelName + "] score " + DataManager.m_score + ", best " + DataManager.m_bestScore;
		if (Scenes.spider)
			status += " | spider " + (Vector2)Scenes.spider.transform.position + (Scenes.eye.activeSelf ? " alive" : " dead")
				+ " | main menu " + Shows(Scenes.mainMenu) + " | end menu " + Shows(Scenes.endMenu);
		if (Scenes.scoreText && Scenes.scoreText.gameObject.activeInHierarchy)
			status += " | texts: score \"" + Scenes.scoreText.text + "\", best \"" + Scenes.bestText.text + "\"";
		return status + (Host.quit ? " | quit" : string.Empty);
	}
}
