using UnityEngine;

/// <summary>
/// Keeps its object alive across scene loads.
/// </summary>
public class DontDestroyOnLoad : MonoBehaviour
{	
	// Unity methods
	void Awake() {
		// Prevent this object from being destroyed when changing scenes
		DontDestroyOnLoad(gameObject);
	}
}
