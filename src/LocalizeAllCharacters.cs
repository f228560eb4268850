/*
 * Removes this component from its object as soon as it wakes.
 */
using UnityEngine;

public class LocalizeAllCharacters : MonoBehaviour
{
	void Awake()
	{
		Destroy (this);
	}
}
