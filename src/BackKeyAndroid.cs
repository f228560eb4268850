/*
 * Handles the Android back key (Escape) each frame: in the main menu scene it asks through a
 * native alert whether to quit the app, and elsewhere it either forwards the press to a configured
 * script method or loads the main menu scene.
 */
using UnityEngine;

public class BackKeyAndroid : MonoBehaviour
{
	public CommonApp.Scenes mainMenuScene = CommonApp.Scenes.MainMenu;

	public string methodToCallOnBackKey;
	public MonoBehaviour scriptToCallOnBackKey;

	public bool loadAsyncWhenGoingBack = true;
	public bool enableBackKey = true;

	private string textNo;
	
	void Update()
	{
		if (enableBackKey && Input.GetKeyDown(KeyCode.Escape))
		{
			// The loaded scene's name is compared with the enum member's name, so the member must
			// be spelled exactly like the scene.
			if (Application.loadedLevelName == mainMenuScene.ToString ()) {
				AskToExitGame ();
			}else if (scriptToCallOnBackKey != null && !string.IsNullOrEmpty(methodToCallOnBackKey)) {
				scriptToCallOnBackKey.SendMessage(methodToCallOnBackKey);
			}else {
				CommonApp.LoadScene(mainMenuScene, loadAsyncWhenGoingBack);
			}
		}
	}
	
	private void AskToExitGame()
	{
		textNo = LocalizationManager.GetInstance().GetText("No");
		string textYes = LocalizationManager.GetInstance().GetText("Yes");
		string textExitGameTitle = LocalizationManager.GetInstance().GetText("ExitGameTitle");
		string textExitGameMessage = LocalizationManager.GetInstance().GetText("ExitGameMessage");
		
		// Handlers are attached each time the alert is shown; AlertCancelled detaches both, so
		// answering "No" does not leave duplicates for the next press.
		EtceteraAndroidManager.alertButtonClickedEvent += AlertOk;
		EtceteraAndroidManager.alertCancelledEvent += AlertCancelled;
		EtceteraAndroid.showAlert(textExitGameTitle, textExitGameMessage, textYes, textNo);
	}
	
	void AlertOk (string s)
	{
		// The clicked button's text is matched against the localized "No" label stored in textNo;
		// any other button quits.
		if (s.Equals (textNo))
		{
			AlertCancelled();
		}else {
			Application.Quit();
		}
	}
	
	void AlertCancelled ()
	{
		EtceteraAndroidManager.alertButtonClickedEvent -= AlertOk;
		EtceteraAndroidManager.alertCancelledEvent -= AlertCancelled;
	}
}
