using UnityEngine;

/// <summary>
/// Shows the Android review prompt through the Etcetera plugin, with localized titles and buttons.
/// </summary>
public class AskForReview {

	/// <summary>
	/// The playerpref string that registeres an interaction to the prompt. It can be:
	/// 0 = Don't prompt agin
	/// 1 = Prompt again
	/// </summary>
	string lastResponseString="askForReview_lastResponse";
	
	/// <summary>
	/// How many launches until prompting for review.
	/// </summary>
	int launchesUntilPrompt=5;
	
	/// <summary>
	/// How many hours since the first launch until prompting.
	/// </summary>
	int hoursUntilFirstPrompt=1;
	
	/// <summary>
	/// Hours we have to wait between prompts.
	/// </summary>
	int hoursBetweenPrompts=20;
	
	/// <summary>
	/// The instance whose handlers are subscribed, from the last call to Ask.
	/// </summary>
	static AskForReview listening;
	
	public void Ask(string appId="", string gameName=""){
		
		// RateTitle and RateText may contain {0}, filled with the game name.
		string title = string.Format(LocalizationManager.GetInstance().GetText("RateTitle"), gameName);
		string text = string.Format( LocalizationManager.GetInstance().GetText("RateText"), gameName);
		
		// Defaults to 1, so the prompt is allowed until the player declines or goes to the store.
		bool reviewing = (PlayerPrefs.GetInt(lastResponseString, 1)>0);
		
		// Handlers are added on every call and removed when one of the two events fires; those of
		// an earlier call are removed first, so repeated calls don't stack them.
		if(listening != null) listening.UnsetListeners();
		listening = this;
		EtceteraAndroidManager.askForReviewDontAskAgainEvent += SelectedDontAskAgain;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent += SelectedToReview;
		
		EtceteraAndroid.askForReviewSetButtonTitles( 
			LocalizationManager.GetInstance().GetText("Later"),
			LocalizationManager.GetInstance().GetText("NoThx"),
			InternationalLabel.ChangeCase(LocalizationManager.GetInstance().GetText("Rate"), InternationalLabel.caseFormat.CapitalizeFirst) );
		
		//Ask
		
		if (reviewing){
	    	// The plugin decides from launch count and hours whether the dialog actually appears.
	    	EtceteraAndroid.askForReview( launchesUntilPrompt, hoursUntilFirstPrompt, hoursBetweenPrompts, 
				//android only
				title, 
				text, 
				false ); 
		}
	}
	
	void SelectedDontAskAgain(){
		PlayerPrefs.SetInt(lastResponseString, 0);
		UnsetListeners();
	}
	
	void SelectedToReview(){
		// Going to the store also stops future prompts.
		PlayerPrefs.SetInt(lastResponseString, 0);
		UnsetListeners();

	}
	
	public void UnsetListeners(){
		EtceteraAndroidManager.askForReviewDontAskAgainEvent -= SelectedDontAskAgain;
		EtceteraAndroidManager.askForReviewWillOpenMarketEvent -= SelectedToReview;
	}
}
