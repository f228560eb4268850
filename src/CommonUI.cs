/*
 * Lazily created singleton that shows a native Android alert with a single confirmation button,
 * labelled "OK" when no label is passed.
 */
using UnityEngine;

public class CommonUI
{
	// Singleton
	private static CommonUI _instance;

	// Constructor
	public CommonUI ()
	{
	}
	
	// Properties
	public static CommonUI Instance
	{
		get
		{
			if(_instance == null)
			{
				CreateInstance();
			}
			return _instance;
		}
	}
	
	// Methods
	private static void CreateInstance()
	{
		_instance = new CommonUI ();
	}

	public void ShowAlert(string message, string title = "", string confirmation = "") {
		if (string.IsNullOrEmpty(confirmation)) {
			confirmation = "OK";
		}
		EtceteraAndroid.showAlert(title, message, confirmation);
	}
}
