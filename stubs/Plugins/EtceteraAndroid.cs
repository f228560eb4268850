// Stand-in for the Etcetera Android plugin's native dialogs (a device's part, not the plugin):
// dialogs are printed, and the device's answer comes through EtceteraAndroidManager.Answer.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	// Later, don't ask again, rate; and whether the review prompt is the open dialog.
	internal static string[] reviewTitles = new string[3];
	internal static bool reviewOpen;

	public static void showAlert(string title, string message, string positiveButton)
	{
		showAlert(title, message, positiveButton, null);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		reviewOpen = false;
		Debug.Log("[dialog] " + title + ": " + message + " [" + positiveButton + "]" + (negativeButton != null ? " [" + negativeButton + "]" : string.Empty));
	}

	public static void askForReviewSetButtonTitles(string remindMeLaterTitle, string dontAskAgainTitle, string rateItTitle)
	{
		reviewTitles = new[] { remindMeLaterTitle, dontAskAgainTitle, rateItTitle };
	}

	public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isAmazonAppStore)
	{
		reviewOpen = true;
		Debug.Log("[review] " + title + ": " + message + " [" + string.Join("] [", reviewTitles) + "]");
	}

	public static void openReviewPageInPlayStore(bool isAmazonAppStore)
	{
		Debug.Log("[store] the game's review page opens");
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action askForReviewDontAskAgainEvent;
	public static event Action askForReviewWillOpenMarketEvent;

	/// <summary>The device's answer to the open dialog: a button's label, or none when cancelled.</summary>
	public static void Answer(string buttonLabel)
	{
		if (EtceteraAndroid.reviewOpen)
		{
			EtceteraAndroid.reviewOpen = false;
			if (buttonLabel == EtceteraAndroid.reviewTitles[1] && askForReviewDontAskAgainEvent != null) askForReviewDontAskAgainEvent();
			else if (buttonLabel == EtceteraAndroid.reviewTitles[2] && askForReviewWillOpenMarketEvent != null) askForReviewWillOpenMarketEvent();
		}
		else if (string.IsNullOrEmpty(buttonLabel))
		{
			if (alertCancelledEvent != null) alertCancelledEvent();
		}
		else if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(buttonLabel);
		}
	}
}
