/*
 * Tests for the game's rules, each driving a real scene through Play or building its objects
 * directly. A test opens a scene, sets static game state such as DataManager.m_score or
 * PlayerPrefs, raises private game events by reflection or steps frames with Host touch input, and
 * then reads the result. Achievements, localization and audio flags are shared across tests. Each
 * test either resets what it reads first or restores what it changed in a finally block. Language
 * files written beside the game's are deleted once loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using GameNetworking;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>A language file of the test's own, beside the game's; returns its path.</summary>
	static string Language(string name, string entries)
	{
		// The file goes where ChangeLanguage looks for languages, so passing this name loads it.
		// The caller must delete the file so later tests see only the game's languages.
		string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", name + ".xml");
		File.WriteAllText(file, "<Localization>" + entries + "</Localization>");
		return file;
	}

	/// <summary>
	/// Achievement ids are the number with a prefix, so 3 checks "achievement_3".
	/// </summary>
	static bool Unlocked(int achievement) { return Achievement.Instance.GetAchievementUnlocked("achievement_" + achievement); }

	static void Died(int score)
	{
		// The score is set before the event because the death handlers read it when they run.
		DataManager.m_score = score;
		Play.Raise(typeof(PlayerControl), "OnPlayerDied");
	}

	[Fact]
	public void SettingsPickObstaclesByLevel()
	{
		var settings = new Settings();
		settings.Update(0);
		settings.Update(1);
		// Levels 0 and 1 spawn nothing, top or bottom.
		Assert.False(settings.SpawnBottom || settings.SpawnTop);
		settings.Update(2);
		Assert.True(settings.SpawnBottom && settings.BottomMoveable);
		settings.Update(5);
		Assert.False(settings.BottomMoveable);
		settings.Update(6);
		// Anti-streak: each hit lowers the chance by 0.2, so six hits in a row cannot happen.
		Assert.Contains(false, Enumerable.Range(0, 6).Select(i => settings.BottomMoveable).ToArray());
		// Each level from 7 to 49 is stepped in order, and the top speed stays at 3.5 until level
		// 50 lifts it to 5.
		for (int level = 7; level < 50; level++) settings.Update(level);
		Assert.Equal(3.5f, settings.maxSpeed);
		settings.Update(50);
		Assert.Equal(5f, settings.maxSpeed);
	}

	[Fact]
	public void SixAchievementRulesUnlockAtTheirCountsAndNotOneShort()
	{
		Play.Open("EndGameMenu");
		Play.ClearAchievements();
		PlayerPrefs.SetInt("spyderKills", 0);
		// With the kill count at zero, ten deaths leave achievement 0 locked and the eleventh,
		// scoring 10, unlocks it.
		Died(11);
		for (int i = 0; i < 9; i++) Died(0);
		Assert.False(Unlocked(0));
		Died(10);
		Assert.True(Unlocked(0));

		// Hangs: each touch stays on the ceiling a few frames; walking on a floor resets the streak.
		Play.Raise(typeof(PlayerControl), "OnWalk");
		// Hang 1 is cut off by the OnWalk at hang 2, so hangs 2 to 26 make a streak of 25. The
		// achievement must unlock on the last of them and at no earlier step.
		for (int hang = 1; hang <= 26; hang++)
		{
			if (hang == 2) Play.Raise(typeof(PlayerControl), "OnWalk");
			// Three frames of OnWalkTop make one hang, and the 0.2 s gap after it ends that hang
			// before the next.
			for (int frame = 0; frame < 3; frame++)
			{
				Play.Raise(typeof(PlayerControl), "OnWalkTop");
				Play.Frames(Play.FRAME);
			}
			Play.Frames(0.2f);
			Assert.Equal(hang == 26, Unlocked(1));
		}

		// A level-up at score 99 leaves achievement 2 locked, and one at 100 unlocks it.
		DataManager.m_score = 99;
		Play.Raise(typeof(PlayerControl), "OnLevelUP");
		Assert.False(Unlocked(2));
		DataManager.m_score = 100;
		Play.Raise(typeof(PlayerControl), "OnLevelUP");
		Assert.True(Unlocked(2));

		// The stored kill count starts at 46. Scores 29, 37 and 52 unlock nothing, a second 29
		// unlocks achievement 3, and 37 then 53 unlock achievement 4.
		PlayerPrefs.SetInt("spyderKills", 46);
		Died(29);
		Died(37);
		Died(52);
		Assert.False(Unlocked(3) || Unlocked(4));
		Died(29);
		Assert.True(Unlocked(3));
		Died(37);
		Died(53);
		Assert.True(Unlocked(4));

		// From a stored 23, the first wasp kill leaves achievement 5 locked and the second unlocks
		// it.
		PlayerPrefs.SetInt("waspKills", 23);
		Play.Raise(typeof(Wasp), "OnWaspKill");
		Assert.False(Unlocked(5));
		Play.Raise(typeof(Wasp), "OnWaspKill");
		Assert.True(Unlocked(5));
	}

	[Fact]
	public void TheXmlReaderReadsNestedAndEmptyTagsAndStopsAtAnUnclosedOne()
	{
		var reader = new TinyXmlReader("<L> <a>one</a><b></b> </L>");
		Assert.True(reader.Read() && reader.tagName == "L");
		// Read with a parent name steps through the tags inside L, returning each opening tag with
		// its content and then its closing tag.
		Assert.True(reader.Read("L") && reader.isOpeningTag && reader.tagName == "a" && reader.content == "one");
		Assert.True(reader.Read("L") && !reader.isOpeningTag && reader.tagName == "a");
		Assert.True(reader.Read("L") && reader.tagName == "b" && reader.content == "");
		Assert.True(reader.Read("L"));
		// After L's closing tag the read returns false. An unclosed element or an unfinished tag
		// makes the first read fail too.
		Assert.False(reader.Read("L"));
		Assert.False(new TinyXmlReader("<a>text").Read());
		Assert.False(new TinyXmlReader("<a").Read());
	}

	[Fact]
	public void LanguagesFallBackToEnglishTakeTheUiAdditionAndMarkMissingKeys()
	{
		Play.Open("EndGameMenu");
		LocalizationManager localization = LocalizationManager.GetInstance();
		localization.ChangeLanguage("English");
		Assert.Equal("english font", localization.GetFont().name);
		// An unknown language gives each key back as its own text and has no font.
		localization.ChangeLanguage("Klingon");
		Assert.Equal("Yes", localization.GetText("Yes"));
		Assert.Null(localization.GetFont());

		string addition = Language("english_ui", "<Yes>Sure</Yes><Play>Go</Play>");
		// The addition is deleted straight after loading, even if loading throws. Play takes the
		// addition's text, while Yes keeps its base text.
		try { localization.ChangeLanguage("english"); }
		finally { File.Delete(addition); }
		Assert.Equal("Yes", localization.GetText("Yes"));
		Assert.Equal("Go", localization.GetText("Play"));

		var label = new GameObject("Label");
		label.AddComponent<Text>();
		label.AddComponent<InternationalLabel>().m_key = "Nowhere";
		var mesh = new GameObject("Mesh");
		mesh.AddComponent<TextMesh>();
		mesh.AddComponent<InternationalTextMeshLabel>().m_key = "Nowhere";
		// One frame lets both labels look up their key, and the missing key marks them in two
		// ways.
		Play.Frames(Play.FRAME);
		Assert.Equal("!!!Nowhere", label.GetComponent<Text>().text);
		Assert.Equal("!!!", mesh.GetComponent<TextMesh>().text);
	}

	[Fact]
	public void TheSaveFileRoundTripsWithoutThePlainScore()
	{
		Play.Open("EndGameMenu");
		PersistentData data = Object.FindObjectOfType<PersistentData>();
		data.SetBestScore(4242);
		data.SaveData();
		// Latin1 maps every byte to one character, so any save bytes decode. The plain digits must
		// not appear in the file.
		Assert.DoesNotContain("4242", Encoding.Latin1.GetString(File.ReadAllBytes(Path.Combine(Host.dataPath, "Data.txt"))));
		// Zeroing in memory first shows that the 4242 comes back from the file.
		data.SetBestScore(0);
		data.LoadData();
		Assert.Equal(4242, data.GetBestScore());
	}

	[Fact]
	public void SoundsTakeTheirSettingsAndThePoolGoesRound()
	{
		Play.Open("EndGameMenu");
		Assert.Equal(AudioManager.UI_Sounds.MusicBG, AudioManager.Instance.GetMainTheme());
		// The flag is static, so the finally block restores it for later tests.
		AudioManager.alternateMainTheme = true;
		try { Assert.Equal(AudioManager.UI_Sounds.MusicBGExtra, AudioManager.Instance.GetMainTheme()); }
		finally { AudioManager.alternateMainTheme = false; }

		Play.Frames(1.1f); // till earlier one-shots end
		// The scene's volumes: 0.5 for the ambient loop, 0 read as 1 for the rest; no pitches, so all 1.
		AudioManager audio = AudioManager.Instance;
		// SingleOrDefault fails if two sources play the same clip at once.
		AudioSource Playing(string clip) { return audio.GetComponents<AudioSource>().SingleOrDefault(s => s.isPlaying && !s.loop && s.clip.name == clip); }
		audio.PlayOne(AudioClips.Clip.Ambient);
		Assert.Equal((0.5f, 1f), (Playing("Ambient").volume, Playing("Ambient").pitch));
		audio.PlayOne(AudioClips.Clip.Die);
		Assert.Equal((1f, 1f), (Playing("Die").volume, Playing("Die").pitch));
		audio.PlayOne(AudioClips.Clip.Jump, 1, 0.3f);
		Assert.Equal((0.3f, 1f), (Playing("Jump").volume, Playing("Jump").pitch));
		// Ambient survives the nine one-shots after it, and the tenth takes its source as the pool
		// comes round.
		for (int i = 0; i < 7; i++) audio.PlayOne(AudioClips.Clip.Land);
		Assert.NotNull(Playing("Ambient"));
		audio.PlayOne(AudioClips.Clip.Swing);
		Assert.Null(Playing("Ambient"));
	}

	[Fact]
	public void TheShareTextFillsTheHashtagOnlyWhereItHasASlot()
	{
		Play.Open("EndGameMenu");
		DataManager.m_score = 5;
		var share = new GameObject("Share").AddComponent<ShareButton>();
		share.android_share_url = "url";
		share.hashtag = "#tag";
		Assert.Contains("text: I climbed 5 floors! #tag url | subject: #tag", Play.Output(share.ClickButton));
		share.hashtag = "";
		// An empty hashtag leaves two spaces in the text, while the subject still holds the tag.
		Assert.Contains("text: I climbed 5 floors!  url | subject: #tag", Play.Output(share.ClickButton));
		// This template has slots only for score and link, so no hashtag appears in the text.
		string plain = Language("plain", "<ShareText>Score {0}: {1}</ShareText>");
		LocalizationManager.GetInstance().ChangeLanguage("plain");
		try { Assert.Contains("text: Score 5: url | subject: #tag", Play.Output(share.ClickButton)); }
		finally
		{
			File.Delete(plain);
			LocalizationManager.GetInstance().ChangeLanguage("english");
		}
	}

	[Fact]
	public void TheSpiderBouncesOffTheWallsJumpsShortOnATapAndBouncesAwayFromItsKiller()
	{
		// With the menu off the spider runs at once, and its x over 200 frames must reach both
		// walls near ±2.
		Play.Open("MainMenu", menu: false);
		Play.Frames(0.5f);
		var xs = new List<float>();
		for (int i = 0; i < 200; i++)
		{
			Play.Frames(Play.FRAME);
			xs.Add(Scenes.spider.transform.position.x);
		}
		Assert.InRange(xs.Min(), -2.1f, -1.95f);
		Assert.InRange(xs.Max(), 1.95f, 2.1f);

		// Holds the touch for the given time within 0.8 s and returns the highest y reached. A
		// one-frame tap peaks between 0.1 and 0.4, and a 0.3 s hold between 1 and 1.3.
		float Peak(float held)
		{
			float peak = 0;
			Host.touch = true;
			for (float t = 0; t < 0.8f; t += Play.FRAME)
			{
				Host.touch = t < held;
				Play.Frames(Play.FRAME);
				peak = Math.Max(peak, Scenes.spider.transform.position.y);
			}
			return peak;
		}
		Assert.InRange(Peak(Play.FRAME), 0.1f, 0.4f);
		Assert.InRange(Peak(0.3f), 1f, 1.3f);

		// Dying, the spider heads away from the enemy: it turns back if it was heading there.
		foreach (float side in new[] { -0.3f, 0.3f })
		{
			Play.Open("MainMenu", menu: false);
			Play.Frames(0.1f);
			float x = Scenes.spider.transform.position.x;
			var enemy = new GameObject("Enemy") { tag = "Enemy" };
			enemy.AddComponent<BoxCollider2D>();
			// The enemy sits 0.3 to one side of the spider. After its death the spider must have
			// moved to the other side of its start.
			enemy.transform.position = new Vector3(x + side, 0, 0);
			Play.Frames(0.2f);
			Assert.False(Scenes.eye.activeSelf);
			Assert.True(Math.Sign(Scenes.spider.transform.position.x - x) == -Math.Sign(side));
		}
	}

	[Fact]
	public void TheEndMenuTakesTheColourTwoOrThreeBackByScore()
	{
		// A score of 4 gives the orange colour and 5 the blue one.
		foreach ((int score, Color colour) in new[] { (4, new Color(0.95f, 0.6f, 0.2f)), (5, new Color(0.3f, 0.7f, 0.9f)) })
		{
			Play.Open("MainMenu", menu: false);
			DataManager.m_score = score;
			Scenes.endMenu.SetActive(true);
			Play.Frames(Play.FRAME);
			Assert.Equal(colour, Scenes.scoreText.color);
		}
	}
}
