/*
 * Loads key–text pairs for a language from XML text assets under Resources/Localization, and picks
 * a matching font entry. Changing the language first selects the font and then reloads the text.
 * The base file clears the table, and a second file with "_ui" added is then merged in. Only the
 * first instance's Awake sets the static instance and loads the system language.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationManager : MonoBehaviour {

	[System.Serializable]
	public class FontData{
		public LangsWithOtherFont name;
		public Font font;
		public Material fontMaterial;
	}
	
	public enum LangsWithOtherFont
	{
		english,
		spanish,
		french,
		german,
		italian,
		korean,
		chinese,
		japanese,
		russian,
		portuguese
	}
	
	/// <summary>
	/// An entry is chosen when its enum name, lowercased, equals the language name.
	/// </summary>
	public FontData[] font;
	
	public const string KeyNotFoundString = "!!!";
	
	
	
	private Dictionary<string, string> m_localization;


	private static LocalizationManager instance = null;
	public static LocalizationManager GetInstance()
	{
		return instance;
	}

	private string currentLanguage;
	private int currentFont=-1;
	

	public string GenerateAllWords(){
		string allWords = string.Empty;
		foreach(KeyValuePair<string, string> pair in m_localization){
			allWords += pair.Value;
		}
		return allWords;
	}
	
	public void ChangeLanguage(string newLanguage){
		currentLanguage = newLanguage;
		SetLanguageFont(newLanguage.ToLowerInvariant());
		LoadLanguage(newLanguage.ToLowerInvariant());
	}
	

	public string GetText(string key)
	{
		string result;
		if(m_localization.TryGetValue(key, out result))
		{
			return result;
		}
		// Callers get the marker string, not null, and InternationalLabel checks for it.
		Debug.Log("Localized key not found: "+key+" for language "+currentLanguage);
		return KeyNotFoundString;
	}

	public Font GetFont()
	{
		// Returns null when no font entry matched the language.
		if(currentFont == -1){
			return null;
		}
		return font[currentFont].font;
	}

	public Material GetFontMaterial()
	{
		if(currentFont == -1){
			return null;
		}
		return font[currentFont].fontMaterial;
	}


	public string GetCurrentLanguage()
	{
		return currentLanguage;
	}

	void Awake () 
	{
		if(instance == null)
		{
			instance = this;
			m_localization = new Dictionary<string, string>();
			ChangeLanguage(Application.systemLanguage.ToString().ToLowerInvariant());
		}
	}
	
	private void SetLanguageFont (string newLanguage)
	{
		// If no entry matches, the index is left at -1.
		currentFont = -1;
		for (int i=0; i<font.Length; i++){
			if(newLanguage.Equals(font[i].name.ToString().ToLowerInvariant())){
				currentFont = i;
				break;
			}
		}
	}
	
	private void LoadLanguage(string newLanguage){
		
		string ui = "_ui";
		
		// The "_ui" pass reuses this method; only the base pass clears the table.
		bool isUIAddition = newLanguage.Contains(ui);
		if(!isUIAddition){
			m_localization.Clear();
		}
		
		TextAsset text = (TextAsset)Resources.Load("Localization/"+newLanguage.ToLowerInvariant(), typeof(TextAsset));
		if(text == null)
		{
			// A missing file falls back to English of the same kind. Example: "french_ui" falls
			// back to "english_ui".
			text = (TextAsset)Resources.Load("Localization/english"+(isUIAddition ? ui : string.Empty), typeof(TextAsset));
		}
		if(text == null)
		{
			return;
		}
		TinyXmlReader reader = new TinyXmlReader(text.text);
		if(reader == null)
		{
			return;
		}
		if(reader.Read())
		{
			if(reader.tagName == "Localization")
			{
				
				while (reader.Read("Localization"))
				{
					if(reader.isOpeningTag == false)
					{
						continue;
					}
					// The first value for a key wins, so base entries are not overwritten by "_ui"
					// entries.
					if(m_localization.ContainsKey(reader.tagName)==false)
					{
						m_localization.Add(reader.tagName, reader.content);
					}
				}
			}
		}
		if(!isUIAddition){
			// The recursion ends because the added name contains "_ui".
			LoadLanguage (newLanguage+ui);
		}
			
		
	}
}
