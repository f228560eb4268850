using UnityEngine;
using System;
using System.Collections;

/// <summary>
/// Persistent helper that turns Unity's level-loaded callback into a typed Scenes event; only one
/// instance survives.
/// </summary>
public class CommonApp : MonoBehaviour
{
	private static CommonApp _instance;
	
	/// <summary>
	/// Event for every time a scene is loaded. Will return the Scenes enum value.
	/// </summary>
	public Action<Scenes> onSceneLoaded;
	
	/// <summary>
	/// Debug state controlled by Unity Debug. Use this for any debugging handling while developing.
	/// </summary>
	public static bool isDebugEnabled{get{ return Debug.isDebugBuild; }}
	
	/// <summary>
	/// Creates an instance and makes sure it persists when changing scene.
	/// </summary>
	public static CommonApp Instance
	{
		get
		{
			// Touching Instance from any script creates the helper on demand, so no scene has to
			// contain it.
			if(_instance == null)
			{
				CreateInstance();
			}
			return _instance;
		}
	}

	/// <summary>
	/// To parent an object better.
	/// </summary>
	/// <returns>The object.</returns>
	/// <param name="parent">Parent.</param>
	/// <param name="prefab">Prefab.</param>

	public static GameObject CreateObject(GameObject parent, GameObject prefab)
	{
		// Instantiate places the clone in world space; the prefab's local values are copied again
		// after parenting so the clone matches the prefab under the new parent.
		GameObject newObj = Instantiate(prefab) as GameObject;

		//Copy original properties
		Transform t = newObj.transform;
		Transform prefT = prefab.transform;
		t.parent = parent.transform;
		t.localPosition = prefT.localPosition;
		t.localScale = prefT.localScale;
		t.localRotation = prefT.localRotation;
		newObj.layer = prefab.layer;
		newObj.tag = prefab.tag;

		return newObj;
	}

	//Scenes loading
    /// <summary>
	/// Creates the scene loaded event.
	/// Use this when a new scene was loaded or after asynchronous preloading (see method below).
	/// </summary>
	/// <param name="scene">Scene.</param>
    public static void SceneLoaded(Scenes scene)
    {
		// Going through Instance means calling this with no helper yet will create one.
		if (Instance.onSceneLoaded != null) { Instance.onSceneLoaded(scene); }
    }
	
	private void Awake()
	{
		if(_instance == null)
		{
			_instance = this;
			// A helper placed in a scene is kept across scene loads, like one made on demand.
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			// A second copy, e.g. one placed in a scene that is loaded again, destroys itself so
			// the first instance keeps the event listeners.
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Called on every scene change.
	/// </summary>
    private void OnLevelWasLoaded()
    {
        // Only the three named scenes raise the event; StartUp and any other level name are
        // ignored here.
        if(onSceneLoaded != null)
		{
			string name = Application.loadedLevelName;
			if (name.Equals(Scenes.MainMenu.ToString())) { SceneLoaded(Scenes.MainMenu); }
			else if (name.Equals(Scenes.MiniGame.ToString())) { SceneLoaded(Scenes.MiniGame); }
			else if (name.Equals(Scenes.EndGameMenu.ToString())) { SceneLoaded(Scenes.EndGameMenu); }
		}
    }
	
	private void OnDestroy()
	{
		if( _instance == this )
		{
			_instance = null;
			// Once the live instance is destroyed this flag stays set, so Instance returns null
			// from then on instead of creating a new object.
			isQuitting = true;
		}
	}

	private static void CreateInstance()
	{
		//Don't recreate if quitting cause it would stall (OnDestroy issue)
		if( isQuitting )
		{ 
			return;
		}
		
		// The helper is kept across scene loads so onSceneLoaded subscribers are not lost.
		GameObject singleton = new GameObject("CommonPersistentGameObject");
		_instance = singleton.AddComponent<CommonApp>();
		DontDestroyOnLoad(singleton);
	}
	private static bool isQuitting = false;
	
	//Asynchronous loading
	
	/// <summary>
	/// Loads the scene.
	/// </summary>
	/// <param name="scene">Scene.</param>
	/// <param name="async">If set to <c>true</c>, async.</param>
	/// <param name="additive">If set to <c>true</c>, the scene loads additively.</param>
	public static void LoadScene(Scenes scene, bool async, bool additive=false)
	{
		if(async)
		{
			Instance.StartCoroutine(Instance.LoadSceneAsync(scene, additive));
		}
		else
		{
			// An additive load does not trigger OnLevelWasLoaded, so the event is raised by hand;
			// a single load raises it through OnLevelWasLoaded.
			if (additive)
			{
				Application.LoadLevelAdditive(scene.ToString());
				SceneLoaded(scene);
			}
			else
			{
				Application.LoadLevel(scene.ToString());
			}
		}
	}
	
	/// <summary>
	/// Runs on the persistent instance so the coroutine survives the scene it replaces.
	/// </summary>
	private System.Collections.IEnumerator LoadSceneAsync(Scenes scene, bool additive=false)
	{
		if (additive)
		{
			yield return Application.LoadLevelAdditiveAsync(scene.ToString());
			SceneLoaded(scene);
		}
		else
		{
			yield return Application.LoadLevelAsync(scene.ToString());
		}
	}
	
	/// <summary>
	/// Preloads a scene asynchronously in the background.
	/// However, the new scene won't get activated until the callback is invoked.
	/// </summary>
	/// <param name="scene">Scene.</param>
	/// <param name="additive">If set to <c>true</c> the scene loads additively.</param>
	public static Action LoadSceneAsyncPreloading(Scenes scene, bool additive=false)
	{
		AsyncOperation op;

		if (additive)
		{
			op = Application.LoadLevelAdditiveAsync(scene.ToString());
		}
		else
		{
			op = Application.LoadLevelAsync(scene.ToString());
		}
		// The operation stops short of activating the scene until the returned action is invoked.
		op.allowSceneActivation = false;
		
		// The caller must invoke this action exactly once to activate the preloaded scene.
		return () => {
			op.allowSceneActivation = true;
			if (additive)
			{
				SceneLoaded(scene);
			}
		};
	}

	/// <summary>
	/// Names must match the scene names in the build settings, since loading and matching use
	/// ToString().
	/// </summary>
	public enum Scenes
	{
		Other = -1,
		StartUp = 0,
		MainMenu = 1,
		MiniGame = 2,
		EndGameMenu = 3,
	}
}
