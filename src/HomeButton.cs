/*
 * Sets GameManager.showMenu to true and plays a short transition before loading the MiniGame
 * scene. The transition hides the level, moves the background and the camera, and the scene loads
 * 0.37 s later.
 */
using UnityEngine;

public class HomeButton : Button {
	[SerializeField]
	private CameraControl m_camera;
	
	[SerializeField]
	private Transform m_background;
	
	public override void ClickButton ()
	{
		GameManager.showMenu = true;
		PlayGame();
	}
	
	private GameObject m_level;
	
	protected void Awake ()
	{
		// Needs an active object tagged "Level" at Awake, or PlayGame fails on the null.
		m_level = GameObject.FindGameObjectWithTag("Level");
	}
	
	protected void PlayGame ()
	{
		m_level.SetActive(false);
		m_background.position = new Vector3(0, 10, 0);
		m_camera.MoveTo(8, false, true);
		// Invoke finds the method by its name, so renaming LoadLevel stops the load.
		Invoke("LoadLevel", 0.37f);
	}
	
	protected void LoadLevel()
	{
		Application.LoadLevel("MiniGame");
	}
}
