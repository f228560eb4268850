/*
 * Shows the current and best scores when the scene starts, and sends the current score to the main
 * leaderboard only when the game network is initialized.
 */
using GameNetworking;
using UnityEngine;
using UnityEngine.UI;

public class UpdateScore : MonoBehaviour
{
	public Text m_scoreText;
	public Text m_bestScoreText;

	private void Start ()
	{		
		m_scoreText.text = DataManager.m_score.ToStringLookup();
		m_bestScoreText.text = DataManager.m_bestScore.ToStringLookup();
		if (GameNetwork.Instance.IsInitialized())
		{
			Leaderboard.Instance.SendScore(GameNetworkingBehaviour.Instance.GetMainLeaderboardId(), DataManager.m_score);
		}
    }
}
