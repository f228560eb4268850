/*
 * Shows the last and best scores when the scene starts, and starts loading the main menu when
 * Escape is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndGameMenu : MonoBehaviour {
	public Text m_scoreText;
	public Text m_bestScoreText;
	
	private void Start ()
	{
		m_scoreText.text = DataManager.m_score.ToString();
		m_bestScoreText.text = DataManager.m_bestScore.ToString();
	}
	
	private void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevelAsync("MainMenu");
		}
	}
}
