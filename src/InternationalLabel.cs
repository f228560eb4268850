/*
 * Fills the Text on this object with the localized text for m_key in the chosen case, using the
 * language font if one is set. A missing key shows "!!!" followed by the key. ChangeCase is also
 * usable from other code.
 */
using UnityEngine;
using UnityEngine.UI;

public class InternationalLabel : MonoBehaviour {
	public string m_key;
	[SerializeField]private caseFormat useCase = caseFormat.Original;
	public enum caseFormat{
		Original,
		Uppercase,
		Lowercase,
		CapitalizeFirst,
		
	};

	void Start () {
		Text textComponent = GetComponent<Text>();
		if(textComponent)
		{

			Font font = LocalizationManager.GetInstance().GetFont();
			if(font != null)
			{
                textComponent.font = font;
			}

			string localizedText = LocalizationManager.GetInstance().GetText(m_key);
			// Missing keys skip the case change, so the marker stays visible.
			if(!localizedText.Equals(LocalizationManager.KeyNotFoundString))
			{
                textComponent.text = ChangeCase(localizedText, useCase);
			}
			else
			{
                textComponent.text = LocalizationManager.KeyNotFoundString+m_key;
			}
		}
	}

	public static string ChangeCase(string text, caseFormat useCase )
	{
		if (useCase == caseFormat.Uppercase)
		{
			text = text.ToUpper();
		}
		else if (useCase == caseFormat.Lowercase)
		{
			text = text.ToLower();
		}
		else if (useCase == caseFormat.CapitalizeFirst)
		{
			// Example: "hELLO" becomes "Hello"; one character is just uppercased, and an empty
			// string stays empty.
			if (text.Length > 1) {
				text = text[0].ToString ().ToUpper () + text.Substring (1, text.Length - 1).ToLower ();
				
			} else {
				text = text.ToUpper();
			}
		}

		return text;
	}
}
