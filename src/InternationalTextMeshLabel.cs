/*
 * Fills the TextMesh on this object with the localized text for m_key, upper- or lowercased as
 * set. A missing key is shown as the bare "!!!" marker.
 */
using UnityEngine;

public class InternationalTextMeshLabel : MonoBehaviour {

	public string m_key;
	[SerializeField]private caseFormat useCase = caseFormat.Original;
	private enum caseFormat{
		Original,
		Uppercase,
		Lowercase,
		
	};

	void Start () {
		TextMesh textMesh = GetComponent<TextMesh>();
		if(textMesh)
		{
			Font font = LocalizationManager.GetInstance().GetFont();
			if(font != null)
			{
				textMesh.font = font;
			}

			string text = LocalizationManager.GetInstance().GetText(m_key);
			if(useCase == caseFormat.Uppercase)
			{
				text = text.ToUpper();
			}
			else if (useCase == caseFormat.Lowercase)
			{
				text = text.ToLower();
			}
			
			textMesh.text = text;
		}
	}
}
