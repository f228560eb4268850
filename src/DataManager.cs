/*
 * Holds the current score in memory and keeps the sound setting and best score in PlayerPrefs;
 * setting a higher score also raises the stored best.
 */
using UnityEngine;

public class DataManager
{
	public static bool m_firstTime = true;
	
	private static int p_score;
	private static string soundActiveName = "enableSound";
	private static string bestScoreName = "bestScore";
	
	public static bool m_isSoundActive
	{
		get
		{
			// With no saved value the default 1 makes sound on.
			return PlayerPrefs.GetInt(soundActiveName, 1) > 0;
		}
		set
		{
			PlayerPrefs.SetInt(soundActiveName, value?1:0);
		}
	}
	
	public static int m_score
	{
		get
		{
			return p_score;
		}
		set
		{
			p_score = value;
			// Example: best 12, score set to 15, best becomes 15; a score of 10 leaves it.
			if (value > m_bestScore)
				m_bestScore = value;
		}
	}
	
	public static int m_bestScore
	{
		get
		{
			return PlayerPrefs.GetInt(bestScoreName, 0);
		}
		private set
		{
			PlayerPrefs.SetInt(bestScoreName, value);
		}
	}
}
