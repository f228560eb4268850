/*
 * Fades a first set of tutorial sprites and labels in when asked, and the first time the player
 * walks on top it fades that set out and fades a second set in after half a second. Colours are
 * black, with alpha changing by one unit per second between 0 and about 0.5, so each fade takes
 * roughly half a second. The level-up handler is attached while enabled and removes itself after
 * its first run.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;

public class Tutorial : MonoBehaviour
{
	// Inspector variables
	[SerializeField] SpriteRenderer[] m_sprites1 = null;
	[SerializeField] TextMesh[] m_labels1 = null;
	[SerializeField] SpriteRenderer[] m_sprites2 = null;
	[SerializeField] TextMesh[] m_labels2 = null;
	
	public void ShowTutorial(float delay = 0)
	{
		StartCoroutine(AnimateIn(m_sprites1, m_labels1, delay));
	}

	void OnEnable(){
		PlayerControl.OnWalkTop += ShowLevelUpTutorial;
	}

	void OnDisable(){
		PlayerControl.OnWalkTop -= ShowLevelUpTutorial;
	}

	void ShowLevelUpTutorial(){
		StartCoroutine(AnimateOut(m_sprites1, m_labels1));
		StartCoroutine(AnimateIn(m_sprites2, m_labels2, 0.5f));
		// Detaching here makes the swap run only once, even though OnEnable attached it.
		PlayerControl.OnWalkTop -= ShowLevelUpTutorial;
	}
	
	private IEnumerator AnimateIn(SpriteRenderer[] images, TextMesh[] labels, float delay = 0f)
	{
		if (delay > 0)
		{
			yield return new WaitForSeconds(delay);
		}
		
		float alpha = 0;
		// The fade is skipped when the first sprite already has some alpha, so a set already on
		// screen is not faded in again.
		if (images [0].color.a == 0) {
			while (alpha <= 0.5f) {
				alpha += 1 * Time.deltaTime;
				Color newColor = new Color (0, 0, 0, alpha);
				for (int i = 0; i < images.Length; i++){
					images [i].color = newColor;
				}
				for (int i = 0; i < labels.Length; i++){
					labels [i].color = newColor;
				}
				yield return null;
			}
		}

		transform.localScale = Vector3.one;
	}

	private IEnumerator AnimateOut(SpriteRenderer[] images, TextMesh[] labels)
	{
		float alpha = 0.5f;
		// The loop runs until alpha drops below zero, one step per frame.
		while (alpha >= 0) {
			alpha -= 1 * Time.deltaTime;
			Color newColor = new Color (0, 0, 0, alpha);
			for (int i = 0; i < images.Length; i++){
				images [i].color = newColor;
			}
			for (int i = 0; i < labels.Length; i++){
				labels [i].color = newColor;
			}
			yield return null;
		}

		transform.localScale = Vector3.one;
	}
}
