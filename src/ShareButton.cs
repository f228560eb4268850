using UnityEngine;

public class ShareButton : Button {
	
	public string ios_share_url;
	public string android_share_url;
	public string subject=string.Empty;
	public string hashtag=string.Empty;

	private string share_url=string.Empty;

	public static Texture2D image=null;

	public override void ClickButton ()
	{
		string shareText = LocalizationManager.GetInstance().GetText("ShareText");
#if UNITY_IOS
		share_url = ios_share_url;
#else
		share_url = android_share_url;
#endif

		// With no subject the hashtag is used, and it stays once set.
		if(string.IsNullOrEmpty(subject)){
			subject = hashtag;
		}

		
		string text = string.Empty;
		
		// The three-argument form is used whenever the text has a slot for the hashtag, left blank
		// with no hashtag; then the link is {2}, otherwise {1}.
		if(shareText.Contains("{2}")){
			text =  string.Format(shareText, DataManager.m_score, hashtag, share_url);
		}else{
			text =  string.Format(shareText, DataManager.m_score, share_url);
		}
		
		// A preset image wins; otherwise the last instant capture is shared.
		Sharing.ShareTextWithImage(text, subject, image != null ? image : ScreenshotMaker.GetImage(), string.Empty);   
	}
	
}
