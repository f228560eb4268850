using System;
using System.IO;
using System.Linq;
using System.Reflection;
using GameNetworking;
using GooglePlayGames;
using GooglePlayGames.Native;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>One test for each job of the game, as a player or the job's caller meets it.</summary>
public class JobTests
{
	static Camera Camera() { return Object.FindObjectOfType<Camera>(); }

	static TextMesh Hint(int number)
	{
		return Object.FindObjectOfType<Tutorial>().transform.Cast<Transform>().Single(t => t.name == "Hint" + number).GetComponent<TextMesh>();
	}

	[Fact]
	public void StartUpKeepsTheManagersAndOpensTheMainMenu()
	{
		Play.Open("EndGameMenu");
		Assert.Equal("MainMenu", Play.firstScene);
		Assert.True(LocalizationManager.GetInstance() && AudioManager.Instance && Object.FindObjectOfType<PersistentData>());
		Assert.True(File.Exists(Path.Combine(Host.dataPath, "Data.txt")));
	}

	[Fact]
	public void PlayZoomsOutShowsTheFirstHintAndHidesTheMainMenu()
	{
		Play.Open("MainMenu");
		Assert.True(Scenes.mainMenu.activeSelf);
		Assert.Contains("[leaderboard] leaderboard_main: 0", Play.startOutput);
		Assert.Contains(AudioManager.Instance.GetComponents<AudioSource>(), s => s.isPlaying && s.loop && s.clip.name == "MusicBG");
		GameManager.Instance.Play();
		Play.Frames(1.5f);
		Assert.Equal(3.79f, Camera().orthographicSize);
		Assert.True(Scenes.spider.GetComponent<PlayerControl>().enabled);
		Assert.InRange(Hint(1).color.a, 0.45f, 0.55f);
		Assert.False(Scenes.mainMenu.activeSelf);
	}

	[Fact]
	public void TheSpiderClimbsAFloorWhenItReachesTheCeilingWhileHeld()
	{
		Play.Open("MainMenu", menu: false);
		Play.Climb();
		Assert.Equal(1, DataManager.m_score);
		Assert.Equal(2f, Scenes.spider.transform.position.y);
	}

	[Fact]
	public void EachClimbAddsALevelAndRemovesTheLowestAndTheViewCleansWhatLeavesIt()
	{
		Play.Open("MainMenu", menu: false);
		DataManager.m_score = 3;
		Play.Climb();
		Transform[] levels = GameObject.FindGameObjectWithTag("Level").transform.Cast<Transform>().Where(t => t.CompareTag("Floor")).ToArray();
		Assert.Equal("1", levels.First().name);
		Assert.Equal("13", levels.Last().name);
		Assert.Equal("13", levels.Last().GetComponent<Level>().level.text);

		Play.Open("MainMenu");
		Transform two = GameObject.FindGameObjectWithTag("Level").transform.Cast<Transform>().Single(t => t.name == "2");
		Assert.Contains(two.Cast<Transform>(), t => t.GetComponent<Rock>());
		Object.FindObjectOfType<CameraControl>().MoveTo(20);
		Play.Frames(3);
		Assert.DoesNotContain(two.Cast<Transform>(), t => t.GetComponent<Rock>());
	}

	[Fact]
	public void DeathShowsTheEndMenuInTheRunsColourCapturesTheScreenAndStopsCleaning()
	{
		Play.Die();
		Assert.False(Scenes.eye.activeSelf);
		Assert.True(Scenes.endMenu.activeSelf);
		Assert.Equal("2", Scenes.scoreText.text);
		Assert.Equal(DataManager.m_bestScore.ToString(), Scenes.bestText.text);
		Assert.Equal(new Color(0.95f, 0.6f, 0.2f), Scenes.scoreText.color);
		Assert.Equal(Camera().backgroundColor, ScreenshotMaker.GetImage().GetPixel(0, 0));
		Assert.True(Camera().transform.position.y < -3);
		Assert.False(Object.FindObjectOfType<Cleaner>().GetComponent<BoxCollider2D>().enabled);
	}

	[Fact]
	public void TheBestScoreLastsIntoTheNextRun()
	{
		Play.Die();
		int best = DataManager.m_bestScore;
		Assert.True(best >= 2);
		string dataPath = Host.dataPath, nextRun = dataPath + "-next";
		Directory.CreateDirectory(nextRun);
		File.Copy(Path.Combine(dataPath, "PlayerPrefs.txt"), Path.Combine(nextRun, "PlayerPrefs.txt"));
		Host.dataPath = nextRun;
		try { Assert.Equal(best, DataManager.m_bestScore); }
		finally { Host.dataPath = dataPath; }
	}

	[Fact]
	public void ReplayPlaysAtOnceHomeShowsTheMenuAndBackOnTheEndMenuGoesHome()
	{
		Play.Die();
		Scenes.replay.OnClickButton();
		Play.Frames(0.5f);
		Assert.Equal("MiniGame", Application.loadedLevelName);
		Assert.False(Scenes.mainMenu.activeSelf);
		Assert.True(Scenes.spider.GetComponent<PlayerControl>().enabled);

		Play.Die();
		GameManager.showMenu = false; // as a replay leaves it
		Scenes.home.OnClickButton();
		Play.Frames(0.5f);
		Assert.True(Scenes.mainMenu.activeSelf);
		Assert.False(Scenes.spider.GetComponent<PlayerControl>().enabled);

		Play.Die();
		Host.PressKey(KeyCode.Escape);
		Play.Frames(0.5f);
		Assert.Equal("MiniGame", Application.loadedLevelName);
		Assert.True(Scenes.mainMenu.activeSelf);
	}

	[Fact]
	public void ShareSendsTheScoreTextWithTheEndScreensPicture()
	{
		Play.Die();
		string shared = Play.Output(() => Scenes.share.OnClickButton());
		string picture = Path.Combine(Host.dataPath, "screenshot.png");
		Assert.Contains("text: I climbed 2 floors! #climb https://example.com/game | subject: #climb | image: " + picture, shared);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(picture).Take(4));
	}

	[Fact]
	public void BackOnTheMainMenuAsksToQuitElsewhereItGoesToTheMenu()
	{
		Play.Open("MainMenu");
		string dialog = Play.Output(() => { Host.PressKey(KeyCode.Escape); Play.Frames(Play.FRAME); });
		Assert.Contains("[dialog] Exit: Do you want to leave the game? [Yes] [No]", dialog);
		EtceteraAndroidManager.Answer("No");
		Assert.False(Host.quit);
		Host.PressKey(KeyCode.Escape);
		Play.Frames(Play.FRAME);
		EtceteraAndroidManager.Answer("Yes");
		Assert.True(Host.quit);

		Play.Open("MiniGame");
		Host.PressKey(KeyCode.Escape);
		Play.Frames(0.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Play.Open("EndGameMenu");
		var back = new GameObject("Back").AddComponent<BackKeyAndroid>();
		back.scriptToCallOnBackKey = back.gameObject.AddComponent<Disable>();
		back.methodToCallOnBackKey = "DisableObject";
		Host.PressKey(KeyCode.Escape);
		Play.Frames(Play.FRAME);
		Assert.False(back.gameObject.activeSelf);

		Assert.Contains("[dialog] : Saved [OK]", Play.Output(() => CommonUI.Instance.ShowAlert("Saved")));
	}

	[Fact]
	public void TheRunsScoreGoesToTheLeaderboard()
	{
		Assert.Contains("[leaderboard] leaderboard_main: 2", Play.Output(Play.Die));
	}

	[Fact]
	public void TheFiftiethDeathUnlocksItsAchievement()
	{
		Play.ClearAchievements();
		Play.Open("MainMenu");
		PlayerPrefs.SetInt("spyderKills", 49);
		Play.Die();
		Assert.True(Achievement.Instance.GetAchievementUnlocked("achievement_3"));
	}

	[Fact]
	public void TheReviewPromptAndTheStorePage()
	{
		Play.Open("EndGameMenu");
		PlayerPrefs.SetInt("askForReview_lastResponse", 1);
		string prompt = Play.Output(() => new AskForReview().Ask("", "the game"));
		Assert.Contains("[review] Rate the game: If you enjoy playing the game, would you take a moment to rate it? [Later] [No, thanks] [Rate]", prompt);
		EtceteraAndroidManager.Answer("Rate");
		Assert.Equal(0, PlayerPrefs.GetInt("askForReview_lastResponse", 1));
		Assert.DoesNotContain("[review]", Play.Output(() => new AskForReview().Ask()));
		Assert.Contains("[store]", Play.Output(() => Sharing.RateApp()));
	}

	[Fact]
	public void LabelsShowTheirLanguagesTexts()
	{
		Play.Open("MainMenu");
		Play.Frames(0.1f);
		Assert.Equal("Tap to jump, tap in the air to hang", Hint(1).text);
		Scenes.endMenu.SetActive(true);
		Play.Frames(Play.FRAME);
		Assert.Equal("BEST", Scenes.endMenu.transform.Cast<Transform>().Single(t => t.name == "BestLabel").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void MusicLoopsGameSoundsPlayOnceAndObstaclesSound()
	{
		Play.Open("MainMenu");
		GameManager.Instance.Play();
		Play.Frames(1);
		Play.Hold(Play.FRAME);
		AudioSource[] sources = AudioManager.Instance.GetComponents<AudioSource>();
		Assert.Contains(sources, s => s.isPlaying && !s.loop && s.clip.name == "Jump");
		Play.Frames(1);
		Assert.Contains(sources, s => s.isPlaying && s.loop && s.clip.name == "Move");
		Assert.DoesNotContain(sources, s => s.isPlaying && s.clip.name == "Jump");
		Rock rock = Object.FindObjectOfType<Rock>();
		Assert.Equal("Rock", rock.GetComponent<AudioSource>().clip.name);
		Assert.Equal(rock.m_speed / 4.1f, rock.GetComponent<AudioSource>().pitch);
	}

	[Fact]
	public void TheFirstHintGivesWayToTheSecondOnTheFirstCeilingWalk()
	{
		Play.Open("MainMenu");
		GameManager.Instance.Play();
		Play.Frames(1.5f);
		Assert.Equal(0, Hint(2).color.a);
		Play.Hold(Play.FRAME);
		Play.Frames(0.2f);
		Play.Hold(Play.FRAME);
		Play.Frames(1.5f);
		Assert.True(Hint(1).color.a < 0.05f);
		Assert.InRange(Hint(2).color.a, 0.45f, 0.55f);
	}

	[Fact]
	public void TheCameraEasesOnTheMenuAndFollowsTheSpiderInPlay()
	{
		Play.Open("MainMenu");
		Object.FindObjectOfType<CameraControl>().MoveTo(3);
		Play.Frames(2.5f);
		Assert.Equal(3f, Camera().transform.position.y, 3);

		Play.Open("MainMenu", menu: false);
		Assert.Equal(3.79f, Camera().orthographicSize);
		Assert.True(Camera().transform.position.y < -3);
		Play.Climb();
		Play.Frames(3);
		Assert.InRange(Camera().transform.position.y, 3.5f, 4f);
	}

	[Fact]
	public void TheEndGameSceneShowsTheScoresAndBackGoesToTheMenu()
	{
		Play.Open("EndGameMenu");
		DataManager.m_score = 7;
		Play.Open("EndGameMenu");
		Assert.Equal("7", Scenes.scoreText.text);
		Assert.Equal(DataManager.m_bestScore.ToString(), Scenes.bestText.text);
		Host.PressKey(KeyCode.Escape);
		Play.Frames(Play.FRAME);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ScreenshotsOfAnySizeAndSharingAPictureAlone()
	{
		Play.Open("MainMenu");
		Texture2D shot = Object.FindObjectOfType<ScreenshotMaker>().Capture(90, 0, 2);
		Assert.Equal(160, shot.height);
		Assert.Equal(Camera().backgroundColor, shot.GetPixel(89, 159));
		Assert.Equal(2.5f, Camera().orthographicSize);

		string picture = Path.Combine(Host.dataPath, "screenshot.png");
		Assert.Contains("[share] image: " + picture, Play.Output(() => Sharing.ShareImage(shot)));
		File.Delete(picture);
		Assert.Contains("[share] image: " + picture, Play.Output(() => { Sharing.ShareImage(); Play.Frames(Play.FRAME); }));
		Assert.True(File.Exists(picture));
	}

	[Fact]
	public void ScenesLoadAsyncAdditivelyPreloadedAndAfterADelay()
	{
		Play.Open("EndGameMenu");
		CommonApp.LoadScene(CommonApp.Scenes.MainMenu, true);
		Assert.Equal("EndGameMenu", Application.loadedLevelName);
		Play.Frames(Play.FRAME);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		CommonApp.LoadScene(CommonApp.Scenes.EndGameMenu, false, true);
		Assert.True(GameManager.Instance && Object.FindObjectOfType<EndGameMenu>());
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Action activate = CommonApp.LoadSceneAsyncPreloading(CommonApp.Scenes.EndGameMenu);
		Play.Frames(0.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		activate();
		Play.Frames(Play.FRAME);
		Assert.Equal("EndGameMenu", Application.loadedLevelName);

		LoadScene later = new GameObject("Later").AddComponent<LoadScene>();
		later.sceneToLoad = CommonApp.Scenes.MainMenu;
		later.loadAfter = 0.5f;
		Play.Frames(0.3f);
		Assert.Equal("EndGameMenu", Application.loadedLevelName);
		Play.Frames(0.3f);
		Assert.Equal("MainMenu", Application.loadedLevelName);

		CommonApp first = CommonApp.Instance;
		GameObject second = new GameObject("Second");
		second.AddComponent<CommonApp>();
		Play.Frames(Play.FRAME);
		Assert.Same(first, CommonApp.Instance);
		Assert.False(second);

		// With no helper yet, one placed in a scene becomes the instance and outlives that scene.
		typeof(CommonApp).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		Object.Destroy(first.gameObject);
		CommonApp placed = new GameObject("Placed").AddComponent<CommonApp>();
		Play.Open("MainMenu");
		Assert.Same(placed, CommonApp.Instance);
	}

	[Fact]
	public void TheGuiScalesToAVirtualHeight()
	{
		GUI2.ScaleGUI(500);
		Assert.Equal(2.56f, GUI.matrix[0, 0], 4);
		Assert.Equal(2.56f, GUI.matrix[1, 1], 4);
		GUI2.ResetGUI();
		Assert.Equal(1f, GUI.matrix[0, 0]);
	}

	[Fact]
	public void ATouchableAreaCatchesEveryTouch()
	{
		Assert.True(new GameObject("Area").AddComponent<Touchable>().Raycast(new Vector2(-100, 5000), null));
	}

	[Fact]
	public void AppStateOnAnUnsupportedPlatformThrowsWithItsMessage()
	{
		var client = new UnsupportedAppStateClient("not here");
		Assert.Equal("not here", Assert.Throws<NotImplementedException>(() => client.LoadState(0, null)).Message);
		Assert.Throws<NotImplementedException>(() => client.UpdateState(0, new byte[0], null));
		Assert.Throws<ArgumentNullException>(() => new UnsupportedAppStateClient(null));
		Assert.Equal(PluginVersion.VersionKeyU5, PluginVersion.VersionKey);
	}
}
