// Stand-in for the native share sheet plugin (not the plugin): prints what is shared.
using UnityEngine;

public class SharingPluginManager : MonoBehaviour
{
	private static SharingPluginManager instance;

	/// <summary>Made on first use, on an object kept across scene loads.</summary>
	public static SharingPluginManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject holder = new GameObject("SharingPluginManager");
				DontDestroyOnLoad(holder);
				instance = holder.AddComponent<SharingPluginManager>();
			}
			return instance;
		}
	}

	public static void ShareWithNativeShareIntent(string text, string subject, string chooserText, string imagePath)
	{
		Debug.Log("[share] text: " + text + " | subject: " + subject + " | image: " + imagePath);
	}

	public static void ShareImageWithNativeShareIntent(string imagePath, string chooserText)
	{
		Debug.Log("[share] image: " + imagePath);
	}
}
