// The example host's scenes, built in code with the game's own components, their serialized
// fields set as a scene file would. There is no art or sound: sprites and clips are blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Register maps scene names to builders, and MainMenu and MiniGame both build Game. The static
/// fields below then point at the objects of the scene built last.
/// </summary>
public static class Scenes
{
	// What the host reports on, from the scene last built.
	public static GameObject spider, eye, mainMenu, endMenu;
	public static Text scoreText, bestText;
	/// <summary>
	/// The end menu's buttons, which Program.Press clicks through their OnClickButton.
	/// </summary>
	public static Button replay, home, share;

	public static void Register()
	{
		Host.scenes["StartUp"] = StartUp;
		Host.scenes["MainMenu"] = Game;
		Host.scenes["MiniGame"] = Game;
		Host.scenes["EndGameMenu"] = EndGameMenu;
	}

	/// <summary>
	/// The parent is set before the position, so y is a height relative to the parent, and with no
	/// parent it is a world height.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, float y = 0)
	{
		var made = new GameObject(name);
		if (parent != null) made.transform.parent = parent.transform;
		made.transform.localPosition = new Vector3(0, y, 0);
		return made;
	}

	/// <summary>
	/// Each (field, value) pair is written into the new component by name through Host.SetField, in
	/// the order given, after AddComponent.
	/// </summary>
	static T Add<T>(GameObject on, params (string field, object value)[] fields) where T : Component
	{
		T component = on.AddComponent<T>();
		foreach (var (field, value) in fields) Host.SetField(component, field, value);
		return component;
	}

	/// <summary>
	/// Makes one blank clip per enum name, in the enum's value order. 44100 samples at 44100 Hz
	/// give each clip a length of 1 s.
	/// </summary>
	static AudioClip[] Clips(Type names)
	{
		return Enum.GetNames(names).Select(n => AudioClip.Create(n, 44100, 1, 44100, false)).ToArray();
	}

	static void StartUp()
	{
		// Cleared so the status stops reporting the previous scene's spider, menus and texts.
		spider = eye = mainMenu = endMenu = null;
		scoreText = bestText = null;
		GameObject managers = Make("Managers");
		Add<DontDestroyOnLoad>(managers);
		// Makes one FontData for each value of LangsWithOtherFont, each with a new font named
		// after that value.
		Add<LocalizationManager>(managers, ("font", Enum.GetValues<LocalizationManager.LangsWithOtherFont>()
			.Select(l => new LocalizationManager.FontData { name = l, font = new Font(l + " font") }).ToArray()));
		Add<PersistentData>(managers);
		Add<GameNetServices>(managers);
		Add<AudioManager>(Make("AudioManager"), ("clips", Clips(typeof(AudioClips.Clip))),
			("clipsUI", Clips(typeof(AudioManager.UI_Sounds))),
			// The ambient loop at half volume; 0 leaves a clip at 1, and no pitches leave all at 1.
			("volumesGame", new float[] { 0.5f, 0, 0, 0, 0, 0, 0, 0, 0, 0 }), ("pitchesGame", new float[0]));
		Add<LoadScene>(Make("LoadScene"), ("sceneToLoad", CommonApp.Scenes.MainMenu));
	}

	/// <summary>
	/// Turns the object into an obstacle in place and returns it: it is tagged Enemy, gets a
	/// trigger collider, gets a Rigidbody2D only when it moves, and is marked as a prefab for
	/// Generator to copy.
	/// </summary>
	static GameObject Obstacle(Collider2D collider, bool moves)
	{
		GameObject obstacle = collider.gameObject;
		obstacle.tag = "Enemy";
		collider.isTrigger = true;
		if (moves) obstacle.AddComponent<Rigidbody2D>();
		Host.MarkPrefab(obstacle);
		return obstacle;
	}

	static SpriteRenderer Sprite(string name, GameObject parent = null, float y = 0)
	{
		return Make(name, parent, y).AddComponent<SpriteRenderer>();
	}

	static TextMesh Hint(GameObject tutorial, string key, float y)
	{
		TextMesh label = Make(key, tutorial, y).AddComponent<TextMesh>();
		// The label starts fully transparent, and its key is both the object's name and the
		// InternationalTextMeshLabel key.
		label.color = new Color(0, 0, 0, 0);
		Add<InternationalTextMeshLabel>(label.gameObject, ("m_key", key));
		return label;
	}

	/// <summary>The game scene: GameManager shows the main menu in it, or starts play at once.</summary>
	static void Game()
	{
		// The world is 4 units wide (the spider bounces at x = -2 and 2) and 2 units a floor.
		GameObject level = Make("Level");
		// Tagged Floor. Its spikes sit at 1.55, the same height as Generator's CEILING, and the
		// Number text sits at 1.
		level.tag = "Floor";
		Add<Level>(level, ("shadow", Sprite("Shadow", level).transform), ("spike01", Sprite("Spike01", level, 1.55f).transform),
			("spike02", Sprite("Spike02", level, 1.55f).transform), ("level", Make("Number", level, 1).AddComponent<TextMesh>()));
		Host.MarkPrefab(level);
		GameObject rock = Make("Rock");
		Add<Rock>(rock);
		GameObject wasp = Make("Wasp");
		Add<Wasp>(wasp, ("sinusoidal", true));
		GameObject background = Sprite("Background").gameObject;
		Host.MarkPrefab(background);
		// Obstacle returns the object its collider is on, so the rock and wasp prefabs keep the
		// Rock and Wasp components added above. The spike has neither and gets no Rigidbody2D.
		var prefabs = new GameManager.Prefabs {
			level = level, background = background,
			rock = Obstacle(Add<CircleCollider2D>(rock, ("radius", 0.25f)), true),
			spike = Obstacle(Add<BoxCollider2D>(Make("Spike"), ("size", new Vector2(0.4f, 0.3f))), false),
			wasp = Obstacle(Add<BoxCollider2D>(wasp, ("size", new Vector2(0.5f, 0.3f))), true) };

		spider = Make("Spider");
		spider.AddComponent<Rigidbody2D>();
		// Status reads this eye: active means the spider is alive.
		eye = Make("Eye1", spider, 0.1f);
		// Bottom is made at the root, not under the spider, so it does not follow the spider's
		// transform.
		Transform bottom = Make("Bottom").transform;
		LineRenderer silk = spider.AddComponent<LineRenderer>();
		silk.enabled = false;
		PlayerControl player = Add<PlayerControl>(spider, ("silk", silk),
			("m_animatior", spider.AddComponent<Animator>()), ("m_collider", Add<CircleCollider2D>(spider, ("radius", 0.2f))),
			("m_spider", Sprite("Body", spider).gameObject), ("eye1", eye), ("eye2", Make("Eye2", spider, 0.1f)), ("m_bottom", bottom));
		player.enabled = false;

		GameObject cameraObject = Make("Main Camera", null, 0.4f);
		// An orthographic size of 2.5 shows 5 units of height, so from y = 0.4 the view spans -2.1
		// to 2.9.
		Add<Camera>(cameraObject, ("orthographicSize", 2.5f), ("backgroundColor", new Color(0.9f, 0.9f, 0.8f)));
		CameraControl cameraControl = Add<CameraControl>(cameraObject, ("player", spider));
		Add<ScreenshotMaker>(cameraObject);
		// The cleaner's box covers the view and moves with the camera.
		cameraObject.AddComponent<Rigidbody2D>();
		Add<Cleaner>(cameraObject, ("m_collider", Add<BoxCollider2D>(cameraObject, ("size", new Vector2(5, 8)), ("isTrigger", true))));

		GameObject tutorial = Make("Tutorial", null, 1);
		Add<Tutorial>(tutorial,
			("m_sprites1", new[] { Add<SpriteRenderer>(Make("Hand1", tutorial), ("color", new Color(0, 0, 0, 0))) }),
			("m_labels1", new[] { Hint(tutorial, "Hint1", 0.5f) }),
			("m_sprites2", new[] { Add<SpriteRenderer>(Make("Hand2", tutorial), ("color", new Color(0, 0, 0, 0))) }),
			("m_labels2", new[] { Hint(tutorial, "Hint2", 0.5f) }));

		mainMenu = Make("MainMenu");
		// A 0.5 s hiding clip whose only event, at its end, calls DisableObject.
		var hide = new AnimationClip { length = 0.5f };
		hide.AddEvent(new AnimationEvent { time = 0.5f, functionName = "DisableObject" });
		Animation animation = Add<Animation>(mainMenu, ("clip", hide));
		mainMenu.AddComponent<Disable>();
		mainMenu.AddComponent<BackKeyAndroid>();

		endMenu = Make("EndMenu");
		// Hidden at first; GameManager gets it as m_endMenu.
		endMenu.SetActive(false);
		Transform endBackground = Sprite("EndBackground", endMenu).transform;
		scoreText = Make("Score", endMenu).AddComponent<Text>();
		bestText = Make("Best", endMenu).AddComponent<Text>();
		Text bestLabel = Make("BestLabel", endMenu).AddComponent<Text>();
		Add<InternationalLabel>(bestLabel.gameObject, ("m_key", "Best"), ("useCase", InternationalLabel.caseFormat.Uppercase));
		Add<UpdateScore>(endMenu, ("m_scoreText", scoreText), ("m_bestScoreText", bestText));
		Add<MenuColor>(endMenu, ("texts", new[] { scoreText, bestText, bestLabel }),
			("sprites", new[] { endBackground.GetComponent<SpriteRenderer>() }));
		// Replay and Home share the camera and the end menu's background.
		replay = Add<ReplayButton>(Make("Replay", endMenu), ("m_camera", cameraControl), ("m_background", endBackground));
		home = Add<HomeButton>(Make("Home", endMenu), ("m_camera", cameraControl), ("m_background", endBackground));
		share = Add<ShareButton>(Make("Share", endMenu), ("android_share_url", "https://example.com/game"), ("hashtag", "#climb"));

		// GameManager is added last, after every object it is given exists. Generator takes
		// palette entries modulo the palette's length, so with four colours level 17 has index (17
		// - 1) / 4 = 4 and wraps to the first colour.
		Add<GameManager>(Make("GameManager"), ("prefabs", prefabs),
			("colourPalette", new[] { new Color(0.95f, 0.6f, 0.2f), new Color(0.3f, 0.7f, 0.9f), new Color(0.5f, 0.8f, 0.3f), new Color(0.8f, 0.4f, 0.7f) }),
			("m_player", player), ("m_camera", cameraControl), ("m_tutorial", tutorial.GetComponent<Tutorial>()),
			("m_mainMenu", mainMenu), ("m_mainMenuAnimation", animation), ("m_endMenu", endMenu));
	}

	/// <summary>
	/// This scene has only the two texts, and clearing spider and the menus makes Status skip the
	/// spider part.
	/// </summary>
	static void EndGameMenu()
	{
		spider = eye = mainMenu = endMenu = null;
		GameObject menu = Make("EndGameMenu");
		scoreText = Make("Score", menu).AddComponent<Text>();
		bestText = Make("Best", menu).AddComponent<Text>();
		Add<EndGameMenu>(menu, ("m_scoreText", scoreText), ("m_bestScoreText", bestText));
	}
}
