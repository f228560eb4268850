/*
 * Forward-only tag reader over an XML string: each Read jumps to the next '<', sets tagName and
 * whether the tag opens or closes, and for opening tags takes the trimmed text up to the following
 * '<' as content. Closing tags leave content unchanged.
 */
using UnityEngine;

public class TinyXmlReader
{
	public bool isOpeningTag = false;
	public string tagName = string.Empty;
	public string content = string.Empty;

	private string xmlString = string.Empty;
	private int idx = 0;


	public TinyXmlReader(string newXmlString)
	{
		xmlString = newXmlString;
	}

	private int IndexOf(char _c, int _i)
	{
		for (int i = _i; i < xmlString.Length; i++)
		{
			if (xmlString[i] == _c)
				return i;
		}

		return -1;
	}


	public bool Read()
	{
		if (idx > -1)
			idx = xmlString.IndexOf("<", idx);
		
		if (idx == -1)
			return false;
		
		idx++;
		
		int newIdx1 = IndexOf('>', idx);
		int newIdx2 = IndexOf(' ', idx);
		// The name ends at the first space or '>', whichever comes first; e.g. "<item id=1>" gives
		// "item".
		if (newIdx2 == -1 || newIdx1 < newIdx2)
			newIdx2 = newIdx1;
		if (newIdx1 == -1)
			return false;
		
		tagName = xmlString.Substring(idx, newIdx2 - idx);
		idx = newIdx1;
		
		if (tagName.StartsWith("/"))
		{
			isOpeningTag = false;
			tagName = tagName.Remove(0, 1);
		}else {
			isOpeningTag = true;
		}
		
		if (isOpeningTag)
		{
			int endBracketIdx =  xmlString.IndexOf("<", idx);
			if (endBracketIdx == -1)
				return false;
			
			// Between two opening tags this is only whitespace, which trims to an empty string.
			content = xmlString.Substring(idx + 1, endBracketIdx - idx - 1);
			content = content.Trim();
		}
		
		return true;
	}
	
	/// <summary>
	/// Returns false on the closing tag named endingTag, so a read loop stops at the end of that
	/// element.
	/// </summary>
	public bool Read (string endingTag)
	{
		bool result = Read();
		if (tagName == endingTag && isOpeningTag == false)
			result = false;

		return result;
	}
}
