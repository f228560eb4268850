/*
 * Loads the chosen scene through CommonApp.LoadScene, either in Awake or in Start, and in Start
 * optionally after waiting loadAfter seconds.
 */
using UnityEngine;
using System.Collections;

public class LoadScene : MonoBehaviour
{	
	// Inspector variables
	public bool loadOnAwake = false;
	public bool loadAsync ;
	public bool loadAdditive = false;
	public float loadAfter = 0;
	public CommonApp.Scenes sceneToLoad;
	
	// Unity methods
	void Awake()
	{
		if (loadOnAwake)
		{
			LoadTheScene();
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		if (!loadOnAwake)
		{
			// A loadAfter of zero or less loads at once; a positive value waits in a coroutine.
			if (loadAfter > 0)
			{
				StartCoroutine(LoadSceneLater());
			}else {
				LoadTheScene();
			}	
		}
	}

	// Methods
	private void LoadTheScene() {
		CommonApp.LoadScene(sceneToLoad, loadAsync, loadAdditive);
	}

	private IEnumerator LoadSceneLater()
	{
		yield return new WaitForSeconds (loadAfter);
		LoadTheScene();
	}
}
