/*
 * Replays the game with the menu off when clicked. After a one-second delay, Escape instead
 * returns with the menu on.
 */
using UnityEngine;

public class ReplayButton : HomeButton {
	private bool m_keyReady;
	
	public override void ClickButton ()
	{
		GameManager.showMenu = false;
		PlayGame();
	}
	
	private void Start ()
	{
		Invoke("KeyReady", 1);
	}
	
	private void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && m_keyReady)
		{
			// Cleared so one press starts only one transition.
			m_keyReady = false;
			GameManager.showMenu = true;
			PlayGame();
		}
	}
	
	private void KeyReady ()
	{
		m_keyReady = true;
	}
}
