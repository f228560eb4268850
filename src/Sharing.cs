using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

#if UNITY_ANDROID || UNITY_IOS
public static class Sharing
{
	public static void ShareImage (Texture2D tex = null, string chooserText = "") {
		string imagePath = string.Empty;
		string imageName = "screenshot.png";
		if (tex == null) {
			SharingPluginManager.Instance.StartCoroutine (takeScreenShot (imageName, (string path) => {
				SharingPluginManager.ShareImageWithNativeShareIntent (path, chooserText);
			}));
			return;
		}else {
			imagePath = SaveImageOnPath(tex, imageName);
		}

		SharingPluginManager.ShareImageWithNativeShareIntent (imagePath, chooserText);
	}

	private static string SaveImageOnPath(Texture2D tex, string filename) {
		string filePath = Path.Combine (Application.persistentDataPath, filename);
		File.WriteAllBytes (filePath, tex.EncodeToPNG ());
		return filePath;
	}
	
	public static void ShareTextWithImage (string text, string subject = "", Texture2D tex = null, string chooserText = "") {
		string imagePath = null;
		if (tex != null) {
			imagePath = SaveImageOnPath(tex, "screenshot.png");
		}
		SharingPluginManager.ShareWithNativeShareIntent (text, subject, chooserText, imagePath);
	}
	
	public static void RateApp(string id = "")
	{
		#if UNITY_ANDROID
		EtceteraAndroid.openReviewPageInPlayStore(false);
		#endif
	}

	public static IEnumerator takeScreenShot (string filename, Action<string> completionHandler) {
		yield return SharingPluginManager.Instance.StartCoroutine (getScreenShotTexture ((Texture2D tex) => {
			string filePath = Path.Combine (Application.persistentDataPath, filename);
			File.WriteAllBytes (filePath, tex.EncodeToPNG ());
			if (completionHandler != null) {
				completionHandler(filePath);
			}
		}));
	}

	public static IEnumerator getScreenShotTexture (Action<Texture2D> completionHandler) {
		yield return new WaitForEndOfFrame();
		
		var tex = new Texture2D( Screen.width, Screen.height, TextureFormat.RGB24, false );
		tex.ReadPixels( new Rect(0, 0, Screen.width, Screen.height), 0, 0 );
		tex.Apply();

		completionHandler (tex);
	}
}
#endif
