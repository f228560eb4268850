/*
 * Keeps the first GameManager created as a static instance and drives a round. Start builds a
 * Generator from the serialized prefabs and palette and generates 13 levels. It then either waits
 * on the main menu or, when showMenu is false, starts play at once. Player events drive the rest:
 * level-ups can replace a floor with a new level, and a death shows the end menu and moves the
 * camera below a floor. Music, a zero leaderboard score and the review prompt run once per
 * process.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{    
    private static GameManager instance;

	public static bool showMenu = true;
    
	[System.Serializable]
	public class Prefabs
	{
		public GameObject level;
		public GameObject rock;
		public GameObject spike;
		public GameObject wasp;		
		public GameObject background;
	}

    [SerializeField]
    private Prefabs prefabs;

    /* El array pot ser public i editable desde el editor
     * s’ha fet privat i editable des de l’editor per treure l’avís
    */

    [SerializeField]
    private Color[] colourPalette;
    [SerializeField]
    private PlayerControl m_player;

    [SerializeField]
    private CameraControl m_camera;

    // Main menu button function should be public so it can be called by Event Trigger    
    public void Play()
    {
        m_camera.SetPlayMode();
        m_player.enabled = true;
        DataManager.m_score = 0;
        HideMainMenu();
        m_tutorial.ShowTutorial(0.5f);
    }

    [SerializeField]
    private GameObject m_mainMenu;

    [SerializeField]
    private Animation m_mainMenuAnimation;

    [SerializeField]
    private GameObject m_endMenu;

    [SerializeField]
    private Tutorial m_tutorial;

    public Generator gameLevels { get; private set; }

    public static GameManager Instance
    {
        get { return instance; }
    }

    private void Awake()
    {
        // Only the first instance is kept, so a later GameManager leaves Instance pointing at the
        // earlier one.
        if (instance == null)
        {
            instance = this;
        }
    }

    /// <summary>
    /// The flag is static, so it outlasts scene reloads; because Start clears it on the first pass,
    /// the once-per-process block runs only in the first GameManager.
    /// </summary>
    private static bool onGameStart = true;

    private void Start()
    {
        // Functions that get called only at game start
        if (onGameStart)
        {
            onGameStart = false;

            // Music
            if (AudioManager.Instance != null)
            {
                AudioManager.Instance.StartBGMusic(AudioManager.UI_Sounds.MusicBG);
                AudioManager.Instance.PlayLoopGame(AudioClips.Clip.Ambient, 0f);
            }

            // Leaderboard
            if (GameNetworking.GameNetwork.Instance.IsInitialized())
            {
                GameNetworking.Leaderboard.Instance.SendScore(
                    GameNetworking.GameNetworkingBehaviour.Instance.GetMainLeaderboardId(), 0);
            }

            // Ask for review
            CacheAskForReview();
        }

		if (!showMenu) 
        {
			m_camera.SetInstantPlayMode();
            m_player.enabled = true;
    		DataManager.m_score = 0;
            m_mainMenu.SetActive(false);
            m_tutorial.ShowTutorial(0);
        }
        else
        {
            CommonApp.SceneLoaded(CommonApp.Scenes.MainMenu);
        }
		
		// Procedural generation stuff
        gameLevels = new Generator(prefabs, colourPalette);
        gameLevels.GenerateLevels(13);
    }

    private void OnEnable()
    {
        PlayerControl.OnPlayerDied += ShowEndMenu;
        PlayerControl.OnLevelUP += CheckLevels;
    }

    private void OnDisable()
    {
        PlayerControl.OnPlayerDied -= ShowEndMenu;
        PlayerControl.OnLevelUP -= CheckLevels;
    }

    private void CheckLevels()
    {
        // Level-ups at score 0 to 2 generate nothing; from score 3 on, each level-up destroys the
        // first Floor-tagged object found and generates one new level.
        if (DataManager.m_score > 2)
        {
            // Remove first wall
            GameObject first = GameObject.FindGameObjectWithTag("Floor");
            Destroy(first);

            gameLevels.GenerateNextLevel();
        }
    }

    private void ShowEndMenu()
    {
		ScreenshotMaker.InstantCapture(null);

        m_endMenu.SetActive(true);
        GameObject floor = GameObject.FindGameObjectWithTag("Floor");
		// The camera target sits 4 units below that floor, so a floor at y 10 sends the camera to
		// 6.
		float position = floor.transform.position.y - 4;
		m_camera.MoveTo(position, true, false);
    }

    private void HideMainMenu()
    {
        m_mainMenuAnimation.Play();
    }

    private void CacheAskForReview()
    {
        // Cache Review State
        int cachedResponse = PlayerPrefs.GetInt("askForReview_lastResponse", 1);
        PlayerPrefs.SetInt("askForReview_lastResponse", 0);

        var ask = new AskForReview();      
        ask.Ask("0", String.Empty);

        // Return to Review State
        PlayerPrefs.SetInt("askForReview_lastResponse", cachedResponse > 0 ? 1 : 0);
    }  
}
